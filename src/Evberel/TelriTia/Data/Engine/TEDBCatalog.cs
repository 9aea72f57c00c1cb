/*
 * Holds a database's schema collection, with an Information schema and a Default schema created at
 * construction, and resolves names in parsed query token trees against it. Binding methods such as
 * BindReference and GetVirtualTableForColumn fill tokens in place with type, position and
 * collation taken from columns, functions and collations. For derived tables they create temporary
 * views and announce them through the add and remove handlers. The Returns predicates read fixed
 * argument slots of a query token to classify its result, and ReturnsLiveResult with
 * IndexColumnsMatch decides whether a query can read its source table directly through an index.
 * The Build methods then lay out the result table's columns and hidden indexes, while version,
 * last ID and schemas are saved and loaded in one fixed order, with FModified tracking unsaved
 * changes.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Raised when a catalog takes a temporary view into its schema.
	/// </summary>
	public delegate void TEDBAddTemporaryViewEvent(TEDBView ViewToAdd);

	/// <summary>
	/// Catalog
	/// </summary>
	/// <remarks>
	/// The catalog information is stored in the <see cref="TEDBCatalog.Schemas">Schemas</see> property.
	/// </remarks>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBCatalog : TEDBLockableConfigObject
	{
		/// <summary>
		/// Last ID given out by GetNextID. It starts at 2 because the catalog itself takes ID 1,
		/// and it is saved, loaded and copied by Assign together with the schemas.
		/// </summary>
		internal int FLastID;
		/// <summary>
		/// Written first by Save and passed to CheckEngineVersion on Load. SetVersion marks the
		/// catalog modified only when the value actually changes.
		/// </summary>
		internal Borland.Delphi.Currency FVersion;
		/// <summary>
		/// Set by SetVersion and GetNextID, cleared by Save and Load, and reported through
		/// GetModified.
		/// </summary>
		internal bool FModified;
		[ComVisible(false), CLSCompliant(false)]
		public class em : TEDBLockableConfigObject.ek
		{
			/// <summary>
			/// Single shared instance, created by the static constructor below.
			/// </summary>
			public static TEDBCatalog.em abc;
			
			public em()
			{
				FInstanceTypeHandle = typeof(TEDBCatalog).TypeHandle;
				FClassParent = TEDBLockableConfigObject.ek.aba;
			}
			
			/// <summary>
			/// Creating abc and then forcing TEDBCatalog's class constructor also runs edbconfig's
			/// class constructor, through TEDBCatalog's own static constructor, before the instance
			/// is used.
			/// </summary>
			static em()
			{
				abc = new TEDBCatalog.em();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCatalog).TypeHandle);
			}
			
			/// <summary>
			/// Builds a fully set up catalog: the OwnerConfig constructor creates the schema
			/// collection with its Information and Default schemas.
			/// </summary>
			public override object xg(TEDBConfig OwnerConfig)
			{
				object Result;
				Result = new TEDBCatalog(OwnerConfig);
				return Result;
			}
			
			/// <summary>
			/// Builds a catalog through the parameterless constructor, which creates no schema
			/// collection and leaves FDefaultSchema unset.
			/// </summary>
			public virtual object xg()
			{
				object Result;
				Result = new TEDBCatalog();
				return Result;
			}
		}
		
		
		internal TEDBSchemas FSchemas;
		/// <summary>
		/// Both schema fields point into FSchemas. FDefaultSchema is the one searched for
		/// unqualified names, function and procedure parameters, and lock slots.
		/// </summary>
		internal TEDBSchema FInformationSchema;
		internal TEDBSchema FDefaultSchema;
		/// <summary>
		/// Each event slot holds at most one handler, because the add accessors below replace the
		/// handler rather than combine it.
		/// </summary>
		internal TEDBAddTemporaryViewEvent FOnAddTemporaryView;
		internal TEDBRemoveTemporaryViewEvent FOnRemoveTemporaryView;
		/// <summary>
		/// Adds the Information schema, flagged as a system object, to Schemas. The constructor
		/// calls this before CreateDefaultSchema, so it is added first.
		/// </summary>
		internal void CreateInformationSchema()
		{
			FInformationSchema = Schemas.GetNewObject() as TEDBSchema;
			FInformationSchema.SystemObject = true;
			FInformationSchema.Name = "Information";
			FInformationSchema.Description = "Information Schema";
			Schemas.Add(FInformationSchema);
		}
		
		/// <summary>
		/// Unlike the Information schema, the Default schema is not a system object, and it is the
		/// one that SetTemporary, SetTemporaryForSession and Reset pass down to.
		/// </summary>
		internal void CreateDefaultSchema()
		{
			FDefaultSchema = Schemas.GetNewObject() as TEDBSchema;
			FDefaultSchema.Name = "Default";
			FDefaultSchema.Description = "Default Schema";
			Schemas.Add(FDefaultSchema);
		}
		
		/// <summary>
		/// Yields null when the catalog's Parent is not a database container, because of the as
		/// cast.
		/// </summary>
		internal TEDBDatabaseContainer GetDatabase()
		{
			TEDBDatabaseContainer Result = default;
			Result = Parent as TEDBDatabaseContainer;
			return Result;
		}
		
		internal void SetVersion(Borland.Delphi.Currency Value)
		{
			if (Value != FVersion)
			{
				FVersion = Value;
				FModified = true;
			}
		}
		
		/// <summary>
		/// Tests the token list TokensToUse position by position against IndexToUse: entry n must
		/// name the same column as index column n, with equal collation and direction. Entries
		/// reached through a select-column reference are followed into the select list in argument
		/// 2 of QueryToken. The index may have more columns than there are entries, so a matching
		/// prefix is enough, and an empty list yields true.
		/// </summary>
		internal bool IndexColumnsMatch(TEDBExprToken QueryToken, TEDBColumns ColumnsToUse, TEDBIndex IndexToUse, TEDBExprToken TokensToUse)
		{
			bool Result = false;
			TEDBExprToken LExpr = null;
			int Counter = 0;
			string ColumnNameToUse;
			TEDBColumn ColumnToUse;
			bool CollationFound;
			TEDBExprToken LTable;
			TEDBExprToken Tokens;
			int tmp0;
			// Result starts true and can only turn false. A mismatch leaves the loop at once,
			// except an ASC or DESC clash, which leaves right after the direction check.
			Result = true;
			tmp0 = TokensToUse.NumArguments - 1;
			Counter = 0;
			if (tmp0 >= Counter) {
				tmp0++;
				do
				{
					// Argument 2 of the query is its select list. LTable is used only to follow
					// select-column references.
					LTable = QueryToken.ArgumentTokens[2];
					ColumnNameToUse = "";
					// A select column carries its expression in argument 0, and only a plain
					// column reference sets ColumnNameToUse.
					if (TokensToUse.ArgumentTokens[Counter].TokenType == TEDBTokenType.ttSELECTCOLUMN)
					{
						LExpr = TokensToUse.ArgumentTokens[Counter].ArgumentTokens[0];
						if (LExpr.TokenType == TEDBTokenType.ttCOLUMNREF)
							ColumnNameToUse = LExpr.Name;
					}
					else
						if (TokensToUse.ArgumentTokens[Counter].ArgumentTokens[0].TokenType == TEDBTokenType.ttSELECTCOLUMNREF)
						{
							// The reference's SourceToken.Position picks an entry of the select
							// list, and that entry's expression then supplies the name in the same
							// way.
							LExpr = LTable.ArgumentTokens[TokensToUse.ArgumentTokens[Counter].ArgumentTokens[0].SourceToken.Position].ArgumentTokens[0];
							if (LExpr.TokenType == TEDBTokenType.ttCOLUMNREF)
								ColumnNameToUse = LExpr.Name;
						}
					
					// Counter must also stay below the index's column count, so a list longer than
					// the index never matches. Names are compared with SameString.
					if ((Borland.Delphi.Units.System.asp(ColumnNameToUse, "") != 0) && (Counter < IndexToUse.IndexColumns.Count) && Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(IndexToUse.IndexColumns[Counter].SourceColumn.Name, ColumnNameToUse))
					{
						CollationFound = false;
						Tokens = TokensToUse.ArgumentTokens[Counter];
						// Argument 1 of an entry is an explicit collation clause, and its
						// collation must equal the index column's exactly.
						if (Tokens.ArgumentTokens[1] != null)
						{
							CollationFound = true;
							if (IndexToUse.IndexColumns[Counter].Collation != Tokens.ArgumentTokens[1].ArgumentTokens[0].Collation)
							{
								Result = false;
								break;
							}
						}
						
						// Argument 2 is the direction: DESC needs a descending index column, while
						// ASC, or no direction at all, needs an ascending one. Example: Name DESC
						// matches an index on Name descending but not one on Name ascending.
						if (Tokens.ArgumentTokens[2] != null)
						{
							switch (Tokens.ArgumentTokens[2].TokenOperator)
							{
								case TEDBTokenOperator.toASC: 
									if (IndexToUse.IndexColumns[Counter].Descending)
									{
										Result = false;
									}
									break;
								case TEDBTokenOperator.toDESC: 
									if (!IndexToUse.IndexColumns[Counter].Descending)
									{
										Result = false;
									}
									break;
							}
						}
						else
						{
							if (IndexToUse.IndexColumns[Counter].Descending)
							{
								Result = false;
							}
						}
						
						if (!Result)
							break;
						
						// Without an explicit collation, the column's own collation, found by name
						// in ColumnsToUse, must equal the index column's.
						if (Result && !CollationFound)
						{
							ColumnToUse = ColumnsToUse.FindByName(ColumnNameToUse, true) as TEDBColumn;
							if (IndexToUse.IndexColumns[Counter].Collation != ColumnToUse.Collation)
								Result = false;
						}
					}
					else
					{
						Result = false;
						break;
					}
					
					Counter = Counter + 1;
				}
				while (Counter != tmp0) ;
			}
			
			return Result;
		}
		/// <summary>
		/// Reports FVersion, the same value the Version property returns.
		/// </summary>
		protected internal override Borland.Delphi.Currency GetConfigVersion()
		{
			Borland.Delphi.Currency Result = default(Borland.Delphi.Currency);
			Result = FVersion;
			return Result;
		}

		protected internal override bool GetModified()
		{
			bool Result = false;
			Result = FModified;
			return Result;
		}

		protected internal override void SetModified(bool Value)
		{
			FModified = Value;
		}

		/// <summary>
		/// Only the Default schema follows the catalog into the temporary state; the Information
		/// schema is left as it is. The same holds for SetTemporaryForSession below.
		/// </summary>
		protected internal override void SetTemporary(bool Value)
		{
			base.SetTemporary(Value);
			FDefaultSchema.SetTemporary(Value);
		}

		protected internal override void SetTemporaryForSession(bool Value)
		{
			base.SetTemporaryForSession(Value);
			FDefaultSchema.SetTemporaryForSession(Value);
		}

		protected internal override string GetTypeName()
		{
			string Result = default(string);
			Result = "catalog";
			return Result;
		}

		protected internal override bool GetNameRequired()
		{
			bool Result = false;
			Result = false;
			return Result;
		}

		/// <summary>
		/// Looks the function up only in the Default schema and returns a new, unbound token
		/// carrying the parameter's position and type details. It returns null when the function is
		/// not found or ParamNumber lies outside 0 to Params.Count - 1. Example: with three params,
		/// ParamNumber 3 yields null.
		/// </summary>
		protected internal TEDBExprToken GetFunctionParamToken(string FunctionName, int ParamNumber)
		{
			TEDBExprToken Result = default;
			TEDBFunction LFunction = default;
			TEDBRoutineParam LParam = default;
			Result = null;
			LFunction = FDefaultSchema.Functions.FindByName(FunctionName, false) as TEDBFunction;
			if ((LFunction != null) && (ParamNumber >= 0) && (ParamNumber < LFunction.Params.Count))
			{
				LParam = LFunction.Params[ParamNumber];
				Result = new TEDBExprToken();
				Result.Position = LParam.Position;
				Result.DataType = LParam.DataType;
				Result.SubType = LParam.SubType;
				Result.Length = LParam.Length;
				Result.Scale = LParam.Scale;
				Result.Collation = LParam.Collation;
			}
			else
			{
				Result = null;
			}
			
			return Result;
		}
		/// <summary>
		/// Works like GetFunctionParamToken, but over the Default schema's procedures.
		/// </summary>
		protected internal TEDBExprToken GetProcedureParamToken(string ProcedureName, int ParamNumber)
		{
			TEDBExprToken Result = default;
			TEDBProcedure LProcedure = default;
			TEDBRoutineParam LParam = default;
			Result = null;
			LProcedure = FDefaultSchema.Procedures.FindByName(ProcedureName, false) as TEDBProcedure;
			if ((LProcedure != null) && (ParamNumber >= 0) && (ParamNumber < LProcedure.Params.Count))
			{
				LParam = LProcedure.Params[ParamNumber];
				Result = new TEDBExprToken();
				Result.Position = LParam.Position;
				Result.DataType = LParam.DataType;
				Result.SubType = LParam.SubType;
				Result.Length = LParam.Length;
				Result.Scale = LParam.Scale;
				Result.Collation = LParam.Collation;
			}
			else
			{
				Result = null;
			}
			
			return Result;
		}
		/// <summary>
		/// Resolves the schema that qualifies Token. The asp test on SourceName chooses between a
		/// lookup by that name, which honours RaiseException, and FDefaultSchema.
		/// </summary>
		protected internal TEDBSchema GetTokenSchema(TEDBExprToken Token, [DefaultParameterValue(true)] bool RaiseException)
		{
			TEDBSchema Result = default;
			if (Borland.Delphi.Units.System.asp(Token.SourceName, "") != 0)
				Result = FSchemas.FindByName(Token.SourceName, null, RaiseException) as TEDBSchema;
			else
				Result = FDefaultSchema;
			
			return Result;
		}
		/// <summary>
		/// Answers whether Token, a column reference, names a column of the table that ParentToken
		/// names. Schema and table are looked up without raising and with temporary tables and
		/// views included. Any other token type gives false.
		/// </summary>
		protected internal bool ColumnExists(TEDBExprToken ParentToken, TEDBExprToken Token, TEDBUser EffectiveUser)
		{
			TEDBSchema LSchema;
			bool Result = false;
			TEDBVirtualTable LVirtualTable;
			TEDBTokenType tmp0;
			tmp0 = Token.TokenType;
			if (tmp0 == TEDBTokenType.ttCOLUMNREF)
			{
				LSchema = GetTokenSchema(ParentToken, false);
				if (LSchema != null)
				{
					LVirtualTable = FindVirtualTable(LSchema, ParentToken.Name, EffectiveUser, false, true);
					if ((LVirtualTable != null) && (LVirtualTable.Columns.FindByName(Token.Name, false) != null))
						Result = true;
				}
			}
			
			return Result;
		}
		/// <summary>
		/// Picks the table a column token belongs to, in one of three ways. A column reference
		/// bound to a source table token resolves through that token's schema and name. Otherwise,
		/// as the asp test on SourceName decides, the column uses DefaultTable when one is given.
		/// Failing that, the schema comes from DefaultSchemaName or the Default schema and the
		/// table from SourceName. The table lookups raise when nothing is found.
		/// </summary>
		protected internal TEDBVirtualTable GetVirtualTableForColumn(TEDBExprToken ColumnToken, TEDBUser EffectiveUser, [DefaultParameterValue(null)] TEDBVirtualTable DefaultTable, [DefaultParameterValue("")] string DefaultSchemaName, [DefaultParameterValue("")] string DefaultTableName, [DefaultParameterValue(true)] bool IncludeTemporary)
		{
			TEDBSchema LSchema;
			TEDBVirtualTable Result;
			string LName;
			if ((ColumnToken.TokenType == TEDBTokenType.ttCOLUMNREF) && (ColumnToken.SourceToken != null))
			{
				LSchema = GetTokenSchema(ColumnToken.SourceToken, true);
				LName = ColumnToken.SourceToken.Name;
				Result = FindVirtualTable(LSchema, LName, EffectiveUser, true, IncludeTemporary);
			}
			else if ((Borland.Delphi.Units.System.asp(ColumnToken.SourceName, "") == 0) && (DefaultTable != null))
			{
				Result = DefaultTable;
			}
			else
			{
				if (Borland.Delphi.Units.System.asp(DefaultSchemaName, "") != 0)
					LSchema = FSchemas.FindByName(DefaultSchemaName, true) as TEDBSchema;
				else
					LSchema = FDefaultSchema;
				
				// OldRow and NewRow are not table names, so a column qualified by either is looked
				// up in DefaultTableName. Example: NewRow.Amount with DefaultTableName Orders
				// resolves in Orders.
				if ((Borland.Delphi.Units.System.asp(ColumnToken.SourceName, "") != 0) && !Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(ColumnToken.SourceName, "OldRow") && !Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(ColumnToken.SourceName, "NewRow"))
					LName = ColumnToken.SourceName;
				else
					LName = DefaultTableName;
				
				Result = FindVirtualTable(LSchema, LName, EffectiveUser, true, IncludeTemporary);
			}
			
			return Result;
		}
		/// <summary>
		/// Fills Token in place according to Expected. Name lookups here are told to raise, and
		/// EffectiveUser is passed to the permanent-object lookups.
		/// </summary>
		protected internal void BindReference(TEDBExprToken Token, TEDBTokenType Expected, TEDBUser EffectiveUser, [DefaultParameterValue(null)] TEDBVirtualTable DefaultTable, [DefaultParameterValue("")] string DefaultSchemaName, [DefaultParameterValue("")] string DefaultTableName)
		{
			TEDBFunction LFunction;
			TEDBVirtualTable LVirtualTable;
			TEDBColumn LColumn;
			TEDBSchema LSchema;
			string LCollationName = null;
			bool LIgnoreCase = false, LIgnoreAccent = false, LIgnoreKana = false, LIgnoreWidth = false;
			TEDBCollation LCollation;
			switch (Expected)
			{
				// A function reference takes its data type details from the function's result
				// parameter and its position from the function itself.
				case TEDBTokenType.ttFUNCREF: 
					LSchema = GetTokenSchema(Token, true);
					LFunction = LSchema.Functions.FindByName(Token.Name, EffectiveUser, true) as TEDBFunction;
					Token.DataType = LFunction.ResultParam.DataType;
					Token.SubType = LFunction.ResultParam.SubType;
					Token.Length = LFunction.ResultParam.Length;
					Token.Scale = LFunction.ResultParam.Scale;
					Token.Collation = LFunction.ResultParam.Collation;
					Token.Position = LFunction.Position;
					break;
				case TEDBTokenType.ttCOLUMNREF: 
					LVirtualTable = GetVirtualTableForColumn(Token, EffectiveUser, DefaultTable, DefaultSchemaName, DefaultTableName, true);
					// For an updateable view, the definition is compiled first and the token binds
					// to the view column's BaseColumn. Position, type and Description then come
					// from the underlying column, and OriginName records its name.
					if ((LVirtualTable is TEDBView) && (LVirtualTable as TEDBView).Updateable)
					{
						(LVirtualTable as TEDBView).Definition.Compile();
						LColumn = (LVirtualTable.Columns.FindByName(Token.Name, true) as TEDBColumn).BaseColumn;
						Token.OriginName = LColumn.Name;
					}
					else
						LColumn = LVirtualTable.Columns.FindByName(Token.Name, true) as TEDBColumn;
					
					// OriginPosition, which AssignViewOriginPositions gives to computed view
					// columns, wins over Position when it is nonzero.
					if (LColumn.OriginPosition != 0)
						Token.Position = LColumn.OriginPosition;
					else
						Token.Position = LColumn.Position;
					
					Token.CorrelationDescription = LColumn.Description;
					Token.DataType = LColumn.DataType;
					Token.SubType = LColumn.SubType;
					Token.Length = LColumn.Length;
					Token.Scale = LColumn.Scale;
					Token.Collation = LColumn.Collation;
					break;
				case TEDBTokenType.ttROWCOLUMNREF: 
					// With a DefaultTable, temporary tables and views are searched only when that
					// table is itself temporary for the session.
					if (DefaultTable != null)
						LVirtualTable = GetVirtualTableForColumn(Token, EffectiveUser, DefaultTable, DefaultSchemaName, DefaultTableName, DefaultTable.TemporaryForSession);
					else
						LVirtualTable = GetVirtualTableForColumn(Token, EffectiveUser, DefaultTable, DefaultSchemaName, DefaultTableName, true);
					
					LColumn = LVirtualTable.Columns.FindByName(Token.Name, true) as TEDBColumn;
					Token.Position = LColumn.Position;
					Token.DataType = LColumn.DataType;
					Token.SubType = LColumn.SubType;
					Token.Length = LColumn.Length;
					Token.Scale = LColumn.Scale;
					Token.Collation = LColumn.Collation;
					break;
				case TEDBTokenType.ttCOLLATIONREF: 
					// ParseCollation splits the name into the collation name and four ignore
					// flags. Only the collation's ID is kept, found through Config's collations.
					Evberel.TelriTia.Data.Engine.Units.edbstring.ParseCollation(Token.Name, ref LCollationName, ref LIgnoreCase, ref LIgnoreAccent, ref LIgnoreKana, ref LIgnoreWidth);
					LCollation = Config.Collations.FindByName(LCollationName, true) as TEDBCollation;
					Token.Collation = LCollation.ID;
					Token.IgnoreCase = LIgnoreCase;
					Token.IgnoreAccent = LIgnoreAccent;
					Token.IgnoreKana = LIgnoreKana;
					Token.IgnoreWidth = LIgnoreWidth;
					break;
				case TEDBTokenType.ttPROCREF: 
					LSchema = GetTokenSchema(Token, true);
					// Only checks that the procedure exists for EffectiveUser; the lookup result
					// is discarded.
					LSchema.Procedures.FindByName(Token.Name, EffectiveUser, true);
					break;
				case TEDBTokenType.ttTABLEREF: 
					LSchema = GetTokenSchema(Token, true);
					// A plain table reference is only checked for existence through
					// FindVirtualTable, with temporary objects included.
					if (Token.TokenOperator == TEDBTokenOperator.toDERIVED)
					{
						//
						// we need to create a derived view for this token
						//
						if (Token.ID == 0)
						{
							// The view gets a unique name derived from Token.Name and is compiled
							// from argument 0 of the token before it is added to TemporaryViews.
							// The token then takes the view's ID and unique name, which
							// UnbindReference later uses to find it.
							TEDBView LView = LSchema.TemporaryViews.GetNewObject(EffectiveUser) as TEDBView;
							try
							{
								LView.Temporary = true;
								LView.Name = LSchema.TemporaryViews.GetUniqueName(Token.Name);
								LView.InternalName = Token.Name;
								LView.Parent = LSchema.TemporaryViews;
								LView.GrantOwnerPrivileges();
								LView.Definition.Tokens = Token.ArgumentTokens[0];
								LView.Compile();
								LSchema.TemporaryViews.Add(LView);
								Token.ID = LView.ID;
								Token.Name = LView.Name;
								DoAddTemporaryView(LView);
							}
							catch (Exception e)
							{
								// The exception is recorded in aps, the view is freed, and the
								// exception is rethrown.
								Borland.Delphi.Units.System.aps = e is RuntimeWrappedException ? (e as RuntimeWrappedException).WrappedException : e;
								object LFreeObject = LView;
								Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref LFreeObject);
								LView = LFreeObject as TEDBView;
								throw;
							}
						}
					}
					else
						FindVirtualTable(LSchema, Token.Name, EffectiveUser, true, true);

					break;
			}
		}
		/// <summary>
		/// Undoes the derived-table case of BindReference. For a derived TABLEREF with a nonzero
		/// ID, it finds the temporary view by the unique name stored in Token.Name and hands it to
		/// the remove handler by reference. Without a handler nothing happens, and Token.ID is left
		/// as it is.
		/// </summary>
		protected internal void UnbindReference(TEDBExprToken Token, TEDBUser EffectiveUser)
		{
			TEDBSchema LSchema;
			TEDBView LView;
			TEDBTokenType tmp0;
			tmp0 = Token.TokenType;
			if (tmp0 == TEDBTokenType.ttTABLEREF)
			{
				LSchema = GetTokenSchema(Token, true);
				if ((Token.TokenOperator == TEDBTokenOperator.toDERIVED) && (Token.ID != 0))
				{
					LView = LSchema.TemporaryViews.FindByName(Token.Name, EffectiveUser, false) as TEDBView;
					DoRemoveTemporaryView(ref LView);
				}
			}
			
		}
		/// <summary>
		/// Reports whether the column named by Token has a text index on the table that physically
		/// holds it: the base column of an updateable view, or the column of a base table. Any
		/// other kind of virtual table gives false.
		/// </summary>
		protected internal bool TextIndexExists(TEDBExprToken Token, TEDBUser EffectiveUser, [DefaultParameterValue(null)] TEDBVirtualTable DefaultTable, [DefaultParameterValue("")] string DefaultSchemaName, [DefaultParameterValue("")] string DefaultTableName)
		{
			TEDBVirtualTable LVirtualTable;
			bool Result = default;
			TEDBColumn LColumn;
			TEDBVirtualTable LBaseVirtualTable;
			LVirtualTable = GetVirtualTableForColumn(Token, EffectiveUser, DefaultTable, DefaultSchemaName, DefaultTableName, true);
			LColumn = null;
			if ((LVirtualTable is TEDBView) && (LVirtualTable as TEDBView).Updateable)
				LColumn = (LVirtualTable.Columns.FindByName(Token.Name, true) as TEDBColumn).BaseColumn;
			else
				if (LVirtualTable is TEDBBaseTable)
					LColumn = LVirtualTable.Columns.FindByName(Token.Name, true) as TEDBColumn;
				
			
			Result = false;
			if (LColumn != null)
			{
				// Column.Parent is the column list and its Parent is the owning table, so the
				// index search runs on the base table even when Token named a view.
				LBaseVirtualTable = LColumn.Parent.Parent as TEDBVirtualTable;
				if (LBaseVirtualTable.Indexes.GetTextIndexNumberForToken(Token) != -1)
					Result = true;
			}
			
			return Result;
		}
		/// <summary>
		/// Expands the select entry Token into one copy per visible column of VirtualTable,
		/// inserted into Token's parent list from InsertPos on. InsertPos moves past each insert,
		/// so the caller can keep inserting after the last one. Example: columns A, hidden B and C
		/// with InsertPos 3 give entries at 3 and 4 and leave InsertPos at 5.
		/// </summary>
		protected internal void ExpandSelectColumnsForTable(TEDBVirtualTable VirtualTable, TEDBExprToken QueryToken, TEDBExprToken TableToken, TEDBExprToken Token, ref int InsertPos)
		{
			TEDBExprToken VIndexToken;
			TEDBExprToken LToken;
			int Counter = 0;
			int tmp0;
			tmp0 = VirtualTable.Columns.Count - 1;
			Counter = 0;
			if (tmp0 >= Counter) {
				tmp0++;
				do
				{
					if (!VirtualTable.Columns[Counter].Hidden)
					{
						LToken = new TEDBExprToken();
						// The copy is inserted before Assign, and its Position is then set to its
						// own slot, because Assign copied Token's position.
						Token.UpperToken.InsertArgument(InsertPos, LToken);
						LToken.Assign(Token, true);
						LToken.Position = InsertPos;
						InsertPos = InsertPos + 1;
						VIndexToken = new TEDBExprToken();
						// The new column reference replaces the argument 0 taken over from Token
						// and is named after the table column. It is qualified by TableToken's
						// CorrelationName or Name, as the asp test decides.
						LToken.SetArgument(0, VIndexToken);
						VIndexToken.Assign(Token.ArgumentTokens[0], true);
						VIndexToken.Name = VirtualTable.Columns[Counter].Name;
						if (Borland.Delphi.Units.System.asp(TableToken.CorrelationName, "") != 0)
							VIndexToken.SourceName = TableToken.CorrelationName;
						else
							VIndexToken.SourceName = TableToken.Name;
						
						VIndexToken.SourceToken = TableToken;
						// Binding against VirtualTable as the default table fills in type and
						// position right away.
						BindReference(VIndexToken, TEDBTokenType.ttCOLUMNREF, null, VirtualTable, "", "");
					}
					Counter = Counter + 1;
				}
				while (Counter != tmp0) ;
			}
		}
		/// <summary>
		/// Appends a bound column reference to SetToken for each visible column of VirtualTable, in
		/// column order. Each reference gets two empty argument slots before binding.
		/// </summary>
		protected internal void ExpandInsertColumnsForTable(TEDBVirtualTable VirtualTable, TEDBExprToken TableToken, TEDBExprToken SetToken)
		{
			TEDBExprToken VIndexToken;
			int Counter = 0;
			int tmp0;
			tmp0 = VirtualTable.Columns.Count - 1;
			Counter = 0;
			if (tmp0 >= Counter) {
				tmp0++;
				do
				{
					if (!VirtualTable.Columns[Counter].Hidden)
					{
						VIndexToken = new TEDBExprToken();
						SetToken.AddArgument(VIndexToken);
						VIndexToken.TokenType = TEDBTokenType.ttCOLUMNREF;
						VIndexToken.Name = VirtualTable.Columns[Counter].Name;
						VIndexToken.SourceToken = TableToken;
						VIndexToken.AddArgument(null);
						VIndexToken.AddArgument(null);
						BindReference(VIndexToken, TEDBTokenType.ttCOLUMNREF, null, VirtualTable, "", "");
					}
					Counter = Counter + 1;
				}
				while (Counter != tmp0) ;
			}
		}
		/// <summary>
		/// Follows the first FROM source in argument 6 down to the table the query reads. With
		/// Recurse, an updateable view is replaced by its own source, repeatedly, so a view on an
		/// updateable view on table T yields T. A non-updateable view stops the descent and is
		/// returned itself. A source in another database hands the whole query to that database's
		/// catalog, and a query with no FROM gives null.
		/// </summary>
		protected internal TEDBVirtualTable GetLiveSourceTable(TEDBExprToken QueryToken, [DefaultParameterValue(true)] bool Recurse)
		{
			TEDBExprToken LDerivedToken;
			TEDBCatalog LCatalog;
			TEDBSchema LSchema;
			TEDBVirtualTable LVirtualTable;
			TEDBDatabaseContainer LDatabase;
			TEDBView LViewToUse;
			if (QueryToken.ArgumentTokens[6] != null)
			{
				LDerivedToken = QueryToken.ArgumentTokens[6];
				if (Borland.Delphi.Units.System.asp(LDerivedToken.ArgumentTokens[0].DatabaseName, "") != 0)
				{
					LDatabase = Config.Databases.FindByName(LDerivedToken.ArgumentTokens[0].DatabaseName, true) as TEDBDatabaseContainer;
					// CatalogReadError is called when the database has no catalog loaded.
					if (LDatabase.Catalog == null)
						LDatabase.CatalogReadError();
					
					// Both branches take the database's catalog; the comparison that follows
					// decides between local lookup and delegation.
					if (!object.Equals(LDatabase.Catalog, this))
						LCatalog = LDatabase.Catalog;
					else
						LCatalog = LDatabase.Catalog;
				}
				else
					LCatalog = this;

				if (object.Equals(LCatalog, this))
				{
					LSchema = GetTokenSchema(LDerivedToken.ArgumentTokens[0], true);
					LVirtualTable = FindVirtualTable(LSchema, LDerivedToken.ArgumentTokens[0].Name, null, true, true);
					if (Recurse && (LVirtualTable is TEDBView))
					{
						LViewToUse = LVirtualTable as TEDBView;
						LViewToUse.Definition.Compile();
						if (LViewToUse.Updateable)
							LVirtualTable = GetLiveSourceTable(LViewToUse.Definition.Tokens, Recurse);
					}
				}
				else
					LVirtualTable = LCatalog.GetLiveSourceTable(QueryToken, Recurse);
			}
			else
				LVirtualTable = null;
			
			return LVirtualTable;
		}
		/// <summary>
		/// Numbers the computed columns of an updateable view so that they follow the columns of
		/// the table it is built on. An updateable base view is handled first through recursion, so
		/// the count continues along the whole chain; otherwise counting starts at the base's
		/// column count. Example: a base table with 5 columns and a view selecting A, B+1 and C*2
		/// give B+1 origin 5 and C*2 origin 6, leaving CurrentOriginPosition at 7.
		/// </summary>
		protected internal void AssignViewOriginPositions(TEDBVirtualTable CurrentTable, ref int CurrentOriginPosition)
		{
			TEDBExprToken Tokens;
			int Counter, tmp0;
			TEDBExprToken ColumnTokens;
			TEDBExprToken LDerivedToken;
			TEDBCatalog LCatalog;
			TEDBSchema LSchema;
			TEDBVirtualTable LBaseVirtualTable;
			TEDBDatabaseContainer LDatabase;
			TEDBView LViewToUse;
			TEDBView LBaseView;
			if (CurrentTable is TEDBView)
			{
				LViewToUse = CurrentTable as TEDBView;
				if (LViewToUse.Updateable && (LViewToUse.Definition.Tokens.ArgumentTokens[6] != null))
				{
					LDerivedToken = LViewToUse.Definition.Tokens.ArgumentTokens[6];
					if (Borland.Delphi.Units.System.asp(LDerivedToken.ArgumentTokens[0].DatabaseName, "") != 0)
					{
						LDatabase = LViewToUse.Config.Databases.FindByName(LDerivedToken.ArgumentTokens[0].DatabaseName, true) as TEDBDatabaseContainer;
						if (LDatabase.Catalog == null)
							LDatabase.CatalogReadError();
						
						LCatalog = LDatabase.Catalog;
					}
					else
						LCatalog = this;

					if (object.Equals(LCatalog, this))
					{
						LSchema = GetTokenSchema(LDerivedToken.ArgumentTokens[0], true);
						LBaseVirtualTable = FindVirtualTable(LSchema, LDerivedToken.ArgumentTokens[0].Name, null, true, true);
						if (LBaseVirtualTable is TEDBView)
						{
							LBaseView = LBaseVirtualTable as TEDBView;
							LBaseView.Definition.Compile();
							if (LBaseView.Updateable)
								AssignViewOriginPositions(LBaseVirtualTable, ref CurrentOriginPosition);
							else
								CurrentOriginPosition = LBaseVirtualTable.Columns.Count;
							
						}
						else
							CurrentOriginPosition = LBaseVirtualTable.Columns.Count;
						
						// Only visible select entries that are not plain column references get a
						// number, and Columns[Counter + 1] pairs with select entry Counter.
						Tokens = LViewToUse.Definition.Tokens.ArgumentTokens[2];
						Counter = 0;
						tmp0 = Tokens.NumArguments - 1;
						Counter = 0;
						if (tmp0 >= Counter) {
							tmp0++;
							do
							{
								ColumnTokens = Tokens.ArgumentTokens[Counter];
								if (!ColumnTokens.Hidden && (ColumnTokens.ArgumentTokens[0].TokenType != TEDBTokenType.ttCOLUMNREF))
								{
									CurrentTable.Columns[Counter + 1].OriginPosition = CurrentOriginPosition;
									CurrentOriginPosition = CurrentOriginPosition + 1;
								}
								Counter = Counter + 1;
							}
							while (Counter != tmp0) ;
						}
					}
					else
						LCatalog.AssignViewOriginPositions(CurrentTable, ref CurrentOriginPosition);
					
				}
			}
			
		}
		/// <summary>
		/// BindReference calls this after the new view has been added to TemporaryViews and the
		/// token updated.
		/// </summary>
		protected internal void DoAddTemporaryView(TEDBView ViewToAdd)
		{
			if (FOnAddTemporaryView != null)
				FOnAddTemporaryView(ViewToAdd);
		}
		/// <summary>
		/// The view is passed by reference, so the handler can replace or clear the caller's
		/// variable.
		/// </summary>
		protected internal void DoRemoveTemporaryView(ref TEDBView ViewToRemove)
		{
			if (FOnRemoveTemporaryView != null)
				FOnRemoveTemporaryView(ref ViewToRemove);
		}
		/// <summary>
		/// Adds the schemas' memory size to the inherited figure; GetMemoryCount does the same for
		/// counts.
		/// </summary>
		protected internal override int GetMemorySize()
		{
			int Result = default(int);
			Result = base.GetMemorySize();
			Result = Result + FSchemas.MemorySize;
			return Result;
		}
		protected internal override int GetMemoryCount()
		{
			int Result = default(int);
			Result = base.GetMemoryCount();
			Result = Result + FSchemas.MemoryCount;
			return Result;
		}
		/// <summary>
		/// The catalog takes ID 1 and FLastID starts at 2, so GetNextID hands out IDs that follow
		/// 2. The schema collection must exist before the two built-in schemas are created in it.
		/// </summary>
		public TEDBCatalog(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
			FID = 1;
			FLastID = 2;
			FSchemas = new TEDBSchemas(OwnerConfig, this);
			CreateInformationSchema();
			CreateDefaultSchema();
		}

		/// <summary>
		/// Leaves FSchemas and both schema fields unset; em.xg() uses this constructor.
		/// </summary>
		public TEDBCatalog()
		{
		}
		public override void Dispose()
		{
			object LFreeObject;
			if (!Disposed_)
			{
				FSchemas.Decompile();
				LFreeObject = FSchemas;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref LFreeObject);
				FSchemas = LFreeObject as TEDBSchemas;
				base.Dispose();
				Disposed_ = true;
			}
		}
		
		[Browsable(false)]
		public Borland.Delphi.Currency Version
		{
			get
			{
				Borland.Delphi.Currency Result = default(Borland.Delphi.Currency);
				Result = FVersion;
				return Result;
			}
			set
			{
				SetVersion(value);
			}
		}
		[Browsable(false)]
		public TEDBDatabaseContainer Database
		{
			get
			{
				TEDBDatabaseContainer Result = default(TEDBDatabaseContainer);
				Result = GetDatabase();
				return Result;
			}
		}
		[Browsable(false)]
		public TEDBSchemas Schemas
		{
			get
			{
				TEDBSchemas Result = default(TEDBSchemas);
				Result = FSchemas;
				return Result;
			}
		}
		[Browsable(false)]
		public TEDBSchema InformationSchema
		{
			get
			{
				TEDBSchema Result = default(TEDBSchema);
				Result = FInformationSchema;
				return Result;
			}
		}
		
		[Browsable(false)]
		public TEDBSchema DefaultSchema
		{
			get
			{
				TEDBSchema Result = default(TEDBSchema);
				Result = FDefaultSchema;
				return Result;
			}
		}

		/// <summary>
		/// The accessors are synchronized on the instance, so reads and writes of the handler field
		/// do not interleave across threads.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBAddTemporaryViewEvent get_OnAddTemporaryView()
		{
			TEDBAddTemporaryViewEvent Result = default(TEDBAddTemporaryViewEvent);
			Result = FOnAddTemporaryView;
			return Result;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnAddTemporaryView(TEDBAddTemporaryViewEvent Value)
		{
			FOnAddTemporaryView = Value;
		}

		/// <summary>
		/// add replaces whatever handler was set, so only the last one added is called. remove
		/// clears the slot only when the given handler is the current one.
		/// </summary>
		[Browsable(false)]
		public event TEDBAddTemporaryViewEvent OnAddTemporaryView
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnAddTemporaryView(value);
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if (FOnAddTemporaryView == value)
					set_OnAddTemporaryView(null);
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBRemoveTemporaryViewEvent get_OnRemoveTemporaryView()
		{
			TEDBRemoveTemporaryViewEvent Result = default(TEDBRemoveTemporaryViewEvent);
			Result = FOnRemoveTemporaryView;
			return Result;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnRemoveTemporaryView(TEDBRemoveTemporaryViewEvent Value)
		{
			FOnRemoveTemporaryView = Value;
		}

		/// <summary>
		/// Follows the same single-handler rule as OnAddTemporaryView.
		/// </summary>
		[Browsable(false)]
		public event TEDBRemoveTemporaryViewEvent OnRemoveTemporaryView
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnRemoveTemporaryView(value);
			}
			
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if (FOnRemoveTemporaryView == value)
					set_OnRemoveTemporaryView(null);
			}
		}
		
		/// <summary>
		/// Validates the inherited state first, then every schema.
		/// </summary>
		public override void Validate()
		{
			base.Validate();
			FSchemas.Validate();
		}
		/// <summary>
		/// Only the Default schema is reset; the Information schema is left untouched.
		/// </summary>
		public override void Reset()
		{
			base.Reset();
			FDefaultSchema.Reset();
		}
		/// <summary>
		/// Copies version, last ID and schemas from another catalog, but not FModified. For an
		/// object of another type, only the inherited part is assigned.
		/// </summary>
		public override void Assign(TEDBConfigObject FromObject, [DefaultParameterValue(true)] bool CopyReferences)
		{
			base.Assign(FromObject, CopyReferences);
			if (FromObject is TEDBCatalog)
			{
				FVersion = (FromObject as TEDBCatalog).FVersion;
				FLastID = (FromObject as TEDBCatalog).FLastID;
				FSchemas.Assign((FromObject as TEDBCatalog).FSchemas, CopyReferences);
			}
		}
		
		/// <summary>
		/// FLastID is not compared, so catalogs that differ only there compare equal.
		/// </summary>
		public override bool Compare(TEDBConfigObject ObjectToCompare, [DefaultParameterValue(true)] bool CompareID)
		{
			bool Result = false;
			Result = base.Compare(ObjectToCompare, CompareID);
			if (Result && (ObjectToCompare is TEDBCatalog))
			{
				if ((FVersion != (ObjectToCompare as TEDBCatalog).FVersion) || !FSchemas.Compare((ObjectToCompare as TEDBCatalog).FSchemas, CompareID))
					Result = false;
			}
			
			return Result;
		}
		/// <summary>
		/// Writes version, last ID and then the schemas, the same order Load reads them in.
		/// FModified is cleared even when CRCOnly is set.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream, [DefaultParameterValue(false)] bool CRCOnly)
		{
			Stream.WriteCurrency(FVersion);
			Stream.WriteInteger(FLastID);
			((TEDBConfigObjects)FSchemas).Save(Stream, CRCOnly);
			FModified = false;
		}
		
		/// <summary>
		/// CheckEngineVersion checks the version before anything else is read.
		/// </summary>
		public override void Load(TEDBMemoryStream Stream)
		{
			FVersion = Stream.ReadCurrency();
			CheckEngineVersion(FVersion);
			FLastID = Stream.ReadInteger();
			((TEDBConfigObjects)FSchemas).Load(Stream);
			FModified = false;
		}
		
		/// <summary>
		/// Advances FLastID through WrapIncInteger with step 1 and marks the catalog modified, so
		/// the new counter is saved.
		/// </summary>
		public int GetNextID()
		{
			int Result = default(int);
			FLastID = Evberel.TelriTia.Data.Engine.Units.edbmath.WrapIncInteger(FLastID, 1);
			Result = FLastID;
			FModified = true;
			return Result;
		}

		/// <summary>
		/// Read and write locks share a 4096-slot range that starts at 8193. The transaction
		/// lock is the single slot just below it, at 8192.
		/// </summary>
		public override int GetLockOffset(TEDBLockType LockType)
		{
			// Any other lock type gets offset 0, and GetLockRange likewise gives it range 0.
			int Result = 0;
			Result = 0;
			switch (LockType)
			{
				case TEDBLockType.ltRead: 
				case TEDBLockType.ltWrite: 
					Result = 8193;
					break;
				case TEDBLockType.ltTransaction: 
					Result = 8192;
					break;
			}
			
			return Result;
		}
		/// <summary>
		/// Read and write slots therefore run from 8193 through 12288, which is 8193 + 4096 - 1.
		/// </summary>
		public override int GetLockRange(TEDBLockType LockType)
		{
			int Result = 0;
			Result = 0;
			switch (LockType)
			{
				case TEDBLockType.ltRead: 
				case TEDBLockType.ltWrite: 
					Result = 4096;
					break;
				case TEDBLockType.ltTransaction: 
					Result = 1;
					break;
			}
			
			return Result;
		}
		/// <summary>
		/// Finds the smallest positive lock slot not taken by any routine of the Default schema.
		/// Each hit bumps the candidate and restarts the scan. Example: slots 1, 2 and 4 in use
		/// give 3, and no routines at all give 1.
		/// </summary>
		public int GetNewRoutineLockSlot()
		{
			int Result = default(int);
			int Counter;
			TEDBRoutine LRoutine;
			Result = 1;
			Counter = 0;
			while (Counter < FDefaultSchema.Routines.Count)
			{
				LRoutine = FDefaultSchema.Routines[Counter];
				if (Result == LRoutine.LockSlot)
				{
					Result = Result + 1;
					Counter = 0;
				}
				else
					Counter = Counter + 1;
			}
			
			return Result;
		}
		/// <summary>
		/// Runs the same search over the Default schema's virtual tables; no other schema is looked
		/// at.
		/// </summary>
		public int GetNewVirtualTableLockSlot()
		{
			int Result = default(int);
			int Counter;
			TEDBVirtualTable LVirtualTable;
			Result = 1;
			Counter = 0;
			while (Counter < FDefaultSchema.VirtualTables.Count)
			{
				LVirtualTable = FDefaultSchema.VirtualTables[Counter];
				if (Result == LVirtualTable.LockSlot)
				{
					Result = Result + 1;
					Counter = 0;
				}
				else
					Counter = Counter + 1;
			}
			
			return Result;
		}
		/// <summary>
		/// Tries temporary tables first, then temporary views, then the permanent virtual tables,
		/// so a temporary object hides a permanent one of the same name. The temporary lookups
		/// ignore EffectiveUser and never raise; only the last lookup honours RaiseException.
		/// </summary>
		public TEDBVirtualTable FindVirtualTable(TEDBSchema Schema, string TableName, TEDBUser EffectiveUser, [DefaultParameterValue(true)] bool RaiseException, [DefaultParameterValue(true)] bool IncludeTemporary)
		{
			TEDBVirtualTable Result = default;
			if (IncludeTemporary)
			{
				Result = Schema.TemporaryTables.FindByName(TableName, null, false) as TEDBVirtualTable;
				if (Result == null)
					Result = Schema.TemporaryViews.FindByName(TableName, null, false) as TEDBVirtualTable;
				
			}
			else
				Result = null;
			
			if (Result == null)
				Result = Schema.VirtualTables.FindByName(TableName, EffectiveUser, RaiseException) as TEDBVirtualTable;
			
			return Result;
		}
		/// <summary>
		/// Uses the same order as FindVirtualTable, but over tables only: temporary tables, then
		/// Tables.
		/// </summary>
		public TEDBBaseTable FindTable(TEDBSchema Schema, string TableName, TEDBUser EffectiveUser, [DefaultParameterValue(true)] bool RaiseException, [DefaultParameterValue(true)] bool IncludeTemporary)
		{
			TEDBBaseTable Result = default;
			if (IncludeTemporary)
				Result = Schema.TemporaryTables.FindByName(TableName, null, false) as TEDBBaseTable;
			else
				Result = null;
			
			if (Result == null)
				Result = Schema.Tables.FindByName(TableName, EffectiveUser, RaiseException) as TEDBBaseTable;
			
			return Result;
		}
		/// <summary>
		/// Decides whether the query can be served straight from its source table and, if so, which
		/// index of that table to read through, returned in LiveIndex. LiveIndex starts at -1, and
		/// the checks below can only turn Result false. A null from GetLiveSourceTable gives false
		/// at once.
		/// </summary>
		public bool ReturnsLiveResult(TEDBExprToken QueryToken, ref int LiveIndex)
		{
			bool Result;
			TEDBVirtualTable LOriginTable;
			TEDBExprToken LExpr;
			TEDBExprToken LExpr2;
			int tmp1;
			int Counter = 0;
			int tmp2;
			int tmp7;
			LiveIndex = -1;
			LOriginTable = GetLiveSourceTable(QueryToken, true);
			if (LOriginTable != null)
			{
				// Argument 1 holds the set operation (toSELECT on a query of its own, toNONE on a
				// subquery), 6 the FROM sources, 8 the GROUP BY and 10 the merge clause. The query
				// stays live only when it is no input of a set operation and has exactly one
				// source, no grouping and no merge.
				if (((QueryToken.ArgumentTokens[1].TokenOperator == TEDBTokenOperator.toNONE) || (QueryToken.ArgumentTokens[1].TokenOperator == TEDBTokenOperator.toSELECT)) && (QueryToken.ArgumentTokens[6].NumArguments == 1) && (QueryToken.ArgumentTokens[8] == null) && (QueryToken.ArgumentTokens[10] == null))
					Result = true;
				else
					Result = false;
				
				if (Result)
				{
					switch (QueryToken.TokenOperator)
					{
						case TEDBTokenOperator.toCORRELATED: 
						case TEDBTokenOperator.toUNCORRELATED: 
							// A subquery under IN or NOT IN must select plain columns. A computed
							// column would leave nothing to read back from the source table.
							switch (QueryToken.UpperToken.TokenOperator)
							{
								case TEDBTokenOperator.toIN: 
								case TEDBTokenOperator.toNOTIN: 
									for (Counter = 0; Counter <= QueryToken.ArgumentTokens[2].NumArguments - 1; Counter++)
										if (QueryToken.ArgumentTokens[2].ArgumentTokens[Counter].ArgumentTokens[0].TokenType != TEDBTokenType.ttCOLUMNREF)
											Result = false;
									
									break;
							}
							break;
					}
				}
				
				// DISTINCT stays live only through a primary key with as many columns as the
				// select list, matched in order by IndexColumnsMatch.
				if (Result && (QueryToken.ArgumentTokens[2].TokenOperator == TEDBTokenOperator.toDISTINCT))
				{
					Counter = 0;
					tmp1 = LOriginTable.Indexes.Count - 1;
					Counter = 0;
					if (tmp1 >= Counter) {
						tmp1++;
						do
						{
							if ((LOriginTable.Indexes[Counter].IndexType == TEDBIndexType.itPrimaryKey) && (LOriginTable.Indexes[Counter].IndexColumns.Count == QueryToken.ArgumentTokens[2].NumArguments) && IndexColumnsMatch(QueryToken, LOriginTable.Columns, LOriginTable.Indexes[Counter], QueryToken.ArgumentTokens[2]))
							{
								LiveIndex = Counter;
								break;
							}
							Counter = Counter + 1;
						}
						while (Counter != tmp1) ;
					}
					
					if (LiveIndex == -1)
						Result = false;
				}
				
				if (Result)
				{
					LExpr2 = QueryToken.ArgumentTokens[2];
					Counter = 0;
					tmp2 = LExpr2.NumArguments - 1;
					Counter = 0;
					if (tmp2 >= Counter) {
						tmp2++;
						do
						{
							LExpr = LExpr2.ArgumentTokens[Counter];
							// Aggregates, correlated columns and correlated subqueries produce
							// values that do not map to a single source row.
							if (Evberel.TelriTia.Data.Engine.Units.edbexpr.ContainsAggregates(LExpr.ArgumentTokens[0]) || Evberel.TelriTia.Data.Engine.Units.edbexpr.ContainsCorrelatedColumns(LExpr.ArgumentTokens[0]) || Evberel.TelriTia.Data.Engine.Units.edbexpr.ContainsCorrelatedQueries(LExpr.ArgumentTokens[0]))
							{
								Result = false;
								break;
							}
							
							Counter = Counter + 1;
						}
						while (Counter != tmp2) ;
					}
					
				}
				
				// Argument 7, the WHERE, may not contain correlated subqueries.
				if (Result && (QueryToken.ArgumentTokens[7] != null))
				{
					LExpr2 = QueryToken.ArgumentTokens[7];
					// The loop counts down over argument 7 and tests each of its arguments.
					Counter = LExpr2.NumArguments - 1;
					while (Counter >= 0)
					{
						if (Evberel.TelriTia.Data.Engine.Units.edbexpr.ContainsCorrelatedQueries(LExpr2.ArgumentTokens[Counter]))
						{
							Result = false;
							break;
						}
						
						Counter = Counter - 1;
					}
					
				}
				
				if (Result)
				{
					// An ORDER BY can stay live only if some non-text index on the origin table
					// matches it column by column. A match replaces any index chosen for DISTINCT.
					if (QueryToken.ArgumentTokens[11] != null)
					{
						LiveIndex = -1;
						Counter = 0;
						tmp7 = LOriginTable.Indexes.Count - 1;
						Counter = 0;
						if (tmp7 >= Counter) {
							tmp7++;
							do
							{
								if ((LOriginTable.Indexes[Counter].IndexType != TEDBIndexType.itText) && IndexColumnsMatch(QueryToken, LOriginTable.Columns, LOriginTable.Indexes[Counter], QueryToken.ArgumentTokens[11]))
								{
									LiveIndex = Counter;
									break;
								}
								Counter = Counter + 1;
							}
							while (Counter != tmp7) ;
						}
						
						if (LiveIndex == -1)
							Result = false;
						
					}
					else
					{
						// Without ORDER BY, an index already chosen for DISTINCT is kept;
						// otherwise the primary key is used, or index 0 when the table has none.
						if (LiveIndex == -1)
						{
							LiveIndex = LOriginTable.Indexes.GetIndexNumberForType(TEDBIndexType.itPrimaryKey);
							if (LiveIndex == -1)
								LiveIndex = 0;
							
						}
					}
					
				}
			}
			else
				Result = false;
			
			return Result;
		}
		/// <summary>
		/// True when argument 6 holds no FROM sources, meaning the query reads no table.
		/// </summary>
		public bool ReturnsNoTableResult(TEDBExprToken QueryToken)
		{
			bool Result = default(bool);
			Result = QueryToken.ArgumentTokens[6] == null;
			return Result;
		}
		public bool ReturnsParamsResult(TEDBExprToken QueryToken)
		{
			bool Result = default(bool);
			Result = QueryToken.ArgumentTokens[5] != null;
			return Result;
		}
		public bool ReturnsGroupedResult(TEDBExprToken QueryToken)
		{
			bool Result = default(bool);
			Result = QueryToken.ArgumentTokens[8] != null;
			return Result;
		}
		/// <summary>
		/// Argument 11 is the ORDER BY list, the same list ReturnsLiveResult passes to
		/// IndexColumnsMatch.
		/// </summary>
		public bool ReturnsOrderedResult(TEDBExprToken QueryToken)
		{
			bool Result = default(bool);
			Result = QueryToken.ArgumentTokens[11] != null;
			return Result;
		}
		/// <summary>
		/// True for an explicit DISTINCT, or when the query, or the query merged with it in
		/// argument 10, is a UNION, EXCEPT or INTERSECT without ALL. The ALL forms do not count
		/// here, whereas BuildResultTable also builds a distinct index for EXCEPT ALL and INTERSECT
		/// ALL.
		/// </summary>
		public bool ReturnsDistinctResult(TEDBExprToken QueryToken)
		{
			bool Result = default(bool);
			if (QueryToken.ArgumentTokens[2].TokenOperator != TEDBTokenOperator.toDISTINCT)
			{
				switch (QueryToken.ArgumentTokens[1].TokenOperator)
				{
					case TEDBTokenOperator.toEXCEPT: 
					case TEDBTokenOperator.toINTERSECT: 
					case TEDBTokenOperator.toUNION: 
						Result = true;
						break;
					default: 
						if (QueryToken.ArgumentTokens[10] != null)
						{
							switch (QueryToken.ArgumentTokens[10].ArgumentTokens[1].TokenOperator)
							{
								case TEDBTokenOperator.toEXCEPT: 
								case TEDBTokenOperator.toINTERSECT: 
								case TEDBTokenOperator.toUNION: 
									Result = true;
									break;
							}
						}
						break;
				}
			}
			else
				Result = true;
			
			return Result;
		}
		public bool ReturnsMergedResult(TEDBExprToken QueryToken)
		{
			bool Result = default(bool);
			Result = QueryToken.ArgumentTokens[10] != null;
			return Result;
		}
		public bool ReturnsMergedInputResult(TEDBExprToken QueryToken)
		{
			bool Result = default(bool);
			TEDBTokenOperator tmp0;
			tmp0 = QueryToken.ArgumentTokens[1].TokenOperator;
			// True when the query is one input of a UNION, EXCEPT or INTERSECT, with or without ALL.
			if ((tmp0 == TEDBTokenOperator.toUNION) || (tmp0 == TEDBTokenOperator.toUNIONALL) || (tmp0 == TEDBTokenOperator.toEXCEPT) || (tmp0 == TEDBTokenOperator.toEXCEPTALL) || (tmp0 == TEDBTokenOperator.toINTERSECT) || (tmp0 == TEDBTokenOperator.toINTERSECTALL))
				Result = true;
			else
				Result = false;
			
			return Result;
		}
		/// <summary>
		/// True when at least one select expression contains an aggregate and no other contains a
		/// column; an expression with both counts as aggregate only. Example: COUNT(*), MAX(Price)
		/// gives true, COUNT(*), Name gives false, and a list with no aggregate gives false.
		/// </summary>
		public bool ReturnsSingleRowResult(TEDBExprToken QueryToken)
		{
			bool Result = default(bool);
			TEDBExprToken LExpr;
			int Counter = 0;
			int tmp0;
			bool FoundAggregate = false;
			bool FoundColumns = false;
			TEDBExprToken LColumnTokens;
			LColumnTokens = QueryToken.ArgumentTokens[2];
			FoundAggregate = false;
			FoundColumns = false;
			tmp0 = LColumnTokens.NumArguments - 1;
			Counter = 0;
			if (tmp0 >= Counter) {
				tmp0++;
				do
				{
					LExpr = LColumnTokens.ArgumentTokens[Counter];
					if (Evberel.TelriTia.Data.Engine.Units.edbexpr.ContainsAggregates(LExpr.ArgumentTokens[0]))
						FoundAggregate = true;
					else if (Evberel.TelriTia.Data.Engine.Units.edbexpr.ContainsColumns(LExpr.ArgumentTokens[0]))
							FoundColumns = true;
					
					Counter = Counter + 1;
				}
				while (Counter != tmp0) ;
			}
			
			if (FoundAggregate && !FoundColumns)
				Result = true;
			else
				Result = false;
			
			return Result;
		}
		/// <summary>
		/// True for COUNT(*), or MIN/MAX over an indexed column, on a single source whose WHERE
		/// conditions are all filters. Such a result can be answered without scanning.
		/// </summary>
		public bool ReturnsFunctionResult(TEDBExprToken QueryToken)
		{
			bool Result = default(bool);
			TEDBExprToken LSelection;
			TEDBVirtualTable LOriginTable;
			Result = false;
			// The origin table is needed only for MIN and MAX, which need an index usable for
			// their column.
			LOriginTable = GetLiveSourceTable(QueryToken, true);
			if ((QueryToken.ArgumentTokens[2].NumArguments == 1) && (QueryToken.ArgumentTokens[6] != null) && (QueryToken.ArgumentTokens[6].NumArguments == 1))
			{
				LSelection = QueryToken.ArgumentTokens[2].ArgumentTokens[0].ArgumentTokens[0];
				if ((LSelection.TokenType == TEDBTokenType.ttFUNCREF) && (LSelection.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMNREF))
				{
					switch (LSelection.TokenOperator)
					{
						case TEDBTokenOperator.toCOUNT: 
							if (Borland.Delphi.Units.System.asp(LSelection.ArgumentTokens[0].Name, "*") == 0)
								Result = true;
							
							break;
						case TEDBTokenOperator.toMAX: 
						case TEDBTokenOperator.toMIN: 
							if ((LOriginTable != null) && (LOriginTable.Indexes.GetIndexNumberForToken(LSelection.ArgumentTokens[0]) != -1))
								Result = true;
							
							break;
					}
				}
				
				// A condition left in the WHERE (argument 7) is tested row by row, so the filtered
				// cursor alone does not give the result.
				if (Result && (QueryToken.ArgumentTokens[7] != null) && (QueryToken.ArgumentTokens[7].NumArguments > 0))
					Result = false;
			}
			
			return Result;
		}
		/// <summary>
		/// Scans arguments from 12 onward for a RANGE operator. A query token with at most 12
		/// arguments gives false.
		/// </summary>
		public bool ReturnsRangedResult(TEDBExprToken QueryToken)
		{
			bool Result = default(bool);
			int Counter = 0;
			int tmp0;
			TEDBExprToken LExpr;
			tmp0 = QueryToken.NumArguments - 1;
			Counter = 12;
			if (tmp0 >= Counter) {
				tmp0++;
				do
				{
					LExpr = QueryToken.ArgumentTokens[Counter];
					if (LExpr.TokenOperator == TEDBTokenOperator.toRANGE)
					{
						Result = true;
						break;
					}
					Counter = Counter + 1;
				}
				while (Counter != tmp0) ;
			}
			
			return Result;
		}
		/// <summary>
		/// Adds one index column per visible token among the first MaxColumns tokens, and hidden
		/// tokens still count against the limit. A select column maps to result column Counter + 1,
		/// and a select-column reference maps to its source position + 1. An explicit collation is
		/// copied, and only DESC changes the direction. Example: 300 GROUP BY entries with
		/// MaxColumns 256 leave the last 44 out.
		/// </summary>
		public void BuildResultIndex(TEDBColumns ColumnsToUse, TEDBIndex IndexToUse, TEDBExprToken TokensToUse, int MaxColumns)
		{
			int tmp0, Counter;
			TEDBExprToken VTokenToUse;
			TEDBIndexColumn VIndexColumn;
			tmp0 = Evberel.TelriTia.Data.Engine.Units.edbmath.Min(TokensToUse.NumArguments, MaxColumns) - 1;
			Counter = 0;
			if (tmp0 >= Counter) {
				tmp0++;
				do
				{
					VTokenToUse = TokensToUse.ArgumentTokens[Counter];
					if (!VTokenToUse.Hidden)
					{
						VIndexColumn = IndexToUse.IndexColumns.GetNewObject() as TEDBIndexColumn;
						if (VTokenToUse.TokenType == TEDBTokenType.ttSELECTCOLUMN)
						{
							VIndexColumn.SourceColumn = ColumnsToUse[Counter + 1];
						}
						else if (VTokenToUse.ArgumentTokens[0].TokenType == TEDBTokenType.ttSELECTCOLUMNREF)
						{
							VIndexColumn.SourceColumn = ColumnsToUse[VTokenToUse.ArgumentTokens[0].SourceToken.Position + 1];
						}
						
						if (VTokenToUse.ArgumentTokens[1] != null)
						{
							VIndexColumn.Collation = VTokenToUse.ArgumentTokens[1].ArgumentTokens[0].Collation;
						}
						
						if (VTokenToUse.ArgumentTokens[2] != null)
						{
							switch (VTokenToUse.ArgumentTokens[2].TokenOperator)
							{
								case TEDBTokenOperator.toDESC: 
									VIndexColumn.Descending = true;
									break;
							}
						}
						
						IndexToUse.IndexColumns.Add(VIndexColumn);
					}
					Counter = Counter + 1;
				}
				while (Counter != tmp0) ;
			}
		}
		/// <summary>
		/// Builds the default ordering for a query without ORDER BY. For each visible select column
		/// that plainly references the first FROM source, it looks for a column of the same name in
		/// the origin table's primary key, or in index 0 when there is none. On a match it adds an
		/// index column on that result column with the key column's direction, so the order follows
		/// the select list, not the key.
		/// </summary>
		public void BuildDefaultResultIndex(TEDBExprToken QueryToken, TEDBColumns ColumnsToUse, TEDBIndex IndexToUse, TEDBExprToken TokensToUse)
		{
			TEDBExprToken VSourceTokenToUse;
			int tmp0, Counter;
			TEDBVirtualTable LOriginTable;
			TEDBIndex LIndexToUse;
			TEDBIndexColumn VIndexColumn;
			int tmp1, Counter3;
			LOriginTable = GetLiveSourceTable(QueryToken, true);
			if (LOriginTable != null)
			{
				tmp0 = TokensToUse.NumArguments - 1;
				Counter = 0;
				if (tmp0 >= Counter) {
					tmp0++;
					do
					{
						VSourceTokenToUse = TokensToUse.ArgumentTokens[Counter];
						if (!VSourceTokenToUse.Hidden && (VSourceTokenToUse.ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMNREF))
						{
							Counter3 = LOriginTable.Indexes.GetIndexNumberForType(TEDBIndexType.itPrimaryKey);
							if (Counter3 == -1)
								Counter3 = 0;
							
							LIndexToUse = LOriginTable.Indexes[Counter3];
							tmp1 = LIndexToUse.IndexColumns.Count - 1;
							Counter3 = 0;
							if (tmp1 >= Counter3) {
								tmp1++;
								do
								{
									if (object.Equals(VSourceTokenToUse.ArgumentTokens[0].SourceToken, QueryToken.ArgumentTokens[6].ArgumentTokens[0]) && Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(LIndexToUse.IndexColumns[Counter3].SourceColumn.Name, VSourceTokenToUse.ArgumentTokens[0].Name))
									{
										VIndexColumn = IndexToUse.IndexColumns.GetNewObject() as TEDBIndexColumn;
										VIndexColumn.SourceColumn = ColumnsToUse[Counter + 1];
										VIndexColumn.Descending = LIndexToUse.IndexColumns[Counter3].Descending;
										IndexToUse.IndexColumns.Add(VIndexColumn);
										break;
									}
									Counter3 = Counter3 + 1;
								}
								while (Counter3 != tmp1) ;
							}
							
						}
						
						Counter = Counter + 1;
					}
					while (Counter != tmp0) ;
				}
				
			}
			
			// When nothing matched, or there is no live source table, the index falls back to
			// result column 0 alone.
			if (IndexToUse.IndexColumns.Count == 0)
			{
				VIndexColumn = IndexToUse.IndexColumns.GetNewObject() as TEDBIndexColumn;
				VIndexColumn.SourceColumn = ColumnsToUse[0];
				IndexToUse.IndexColumns.Add(VIndexColumn);
			}
		}
		/// <summary>
		/// Creates the result table's columns from the select list, then its hidden indexes:
		/// __GroupBy and __OrderBy from the GROUP BY and ORDER BY lists, and __Distinct when
		/// needed. For base tables each index is checked against the page size before it is added.
		/// The table is validated last, after an optional primary key check.
		/// </summary>
		public void BuildResultTable(TEDBExprToken QueryToken, TEDBVirtualTable TableToUse, [DefaultParameterValue(false)] bool IncludePrimaryKey, [DefaultParameterValue(true)] bool IncludeColumnOrigins)
		{
			TEDBColumn VColumnToUse;
			int tmp0;
			int Counter = 0;
			TEDBExprToken LColumnTokens;
			TEDBIndex VIndexToUse;
			TEDBExprToken LExpr;
			TEDBExprToken tmp1;
			TEDBExprToken tmp2;
			TEDBExprToken tmp3;
			TEDBExprToken LSources;
			TEDBTokenOperator tmp4;
			bool LNeedDistinct;
			object LFreeObject;
			TableToUse.CreateSystemColumns();
			LColumnTokens = QueryToken.ArgumentTokens[2];
			Counter = 0;
			tmp0 = LColumnTokens.NumArguments - 1;
			Counter = 0;
			if (tmp0 >= Counter) {
				tmp0++;
				do
				{
					// Result columns follow the system columns in select-list order, including
					// hidden entries, which keep their Hidden flag. BuildResultIndex relies on
					// this order when it maps select entry n to Columns[n + 1].
					VColumnToUse = TableToUse.Columns.GetNewObject() as TEDBColumn;
					VColumnToUse.Name = LColumnTokens.ArgumentTokens[Counter].CorrelationName;
					// Only a plain column reference passes its CorrelationDescription on as
					// Description.
					if (LColumnTokens.ArgumentTokens[Counter].ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMNREF)
					{
						VColumnToUse.Description = LColumnTokens.ArgumentTokens[Counter].ArgumentTokens[0].CorrelationDescription;
					}
					
					VColumnToUse.DataType = LColumnTokens.ArgumentTokens[Counter].DataType;
					VColumnToUse.SubType = LColumnTokens.ArgumentTokens[Counter].SubType;
					VColumnToUse.Length = LColumnTokens.ArgumentTokens[Counter].Length;
					VColumnToUse.Scale = LColumnTokens.ArgumentTokens[Counter].Scale;
					VColumnToUse.Collation = LColumnTokens.ArgumentTokens[Counter].Collation;
					VColumnToUse.Hidden = LColumnTokens.ArgumentTokens[Counter].Hidden;
					// BuildOrigin receives the source table token's database, schema and table
					// names together with the column name.
					if (IncludeColumnOrigins && (LColumnTokens.ArgumentTokens[Counter].ArgumentTokens[0].TokenType == TEDBTokenType.ttCOLUMNREF))
					{
						if (LColumnTokens.ArgumentTokens[Counter].ArgumentTokens[0].SourceToken != null)
						{
							LExpr = LColumnTokens.ArgumentTokens[Counter].ArgumentTokens[0];
							VColumnToUse.Origin = Evberel.TelriTia.Data.Engine.Units.edbstring.BuildOrigin(LExpr.SourceToken.DatabaseName, LExpr.SourceToken.SourceName, LExpr.SourceToken.Name, LExpr.Name, "Default");
						}
						else
						{
							// A column with no source token takes its table from the first FROM
							// source.
							LSources = QueryToken.ArgumentTokens[6].ArgumentTokens[0];
							VColumnToUse.Origin = Evberel.TelriTia.Data.Engine.Units.edbstring.BuildOrigin(LSources.DatabaseName, LSources.SourceName, LSources.Name, LColumnTokens.ArgumentTokens[Counter].ArgumentTokens[0].Name, "Default");
						}
						
						VColumnToUse.SetOriginConstraintInfo(TableToUse);
					}
					
					TableToUse.Columns.Add(VColumnToUse);
					Counter = Counter + 1;
				}
				while (Counter != tmp0) ;
			}
			// With GROUP BY, the distinct index comes only from a set operation; an explicit
			// DISTINCT does not add it in this branch.
			if (QueryToken.ArgumentTokens[8] != null)
			{
				VIndexToUse = TableToUse.Indexes.GetNewObject() as TEDBIndex;
				VIndexToUse.Hidden = true;
				VIndexToUse.Name = "__GroupBy";
				VIndexToUse.IndexType = TEDBIndexType.itNormal;
				// GROUP BY and ORDER BY indexes take up to 256 columns, and the distinct index up
				// to 128.
				BuildResultIndex(TableToUse.Columns, VIndexToUse, QueryToken.ArgumentTokens[8], 256);
				if (TableToUse is TEDBBaseTable)
					(TableToUse as TEDBBaseTable).CheckPageSize(VIndexToUse);
				
				TableToUse.Indexes.Add(VIndexToUse);
				if (QueryToken.ArgumentTokens[11] != null)
				{
					VIndexToUse = TableToUse.Indexes.GetNewObject() as TEDBIndex;
					VIndexToUse.Hidden = true;
					VIndexToUse.Name = "__OrderBy";
					VIndexToUse.IndexType = TEDBIndexType.itNormal;
					BuildResultIndex(TableToUse.Columns, VIndexToUse, QueryToken.ArgumentTokens[11], 256);
					if (TableToUse is TEDBBaseTable)
						(TableToUse as TEDBBaseTable).CheckPageSize(VIndexToUse);
					
					TableToUse.Indexes.Add(VIndexToUse);
				}
				
				//
				// when the query or the query merged with it is a UNION,
				// EXCEPT or INTERSECT, or an EXCEPT or INTERSECT with ALL,
				// then we need the distinct index even if distinct is not
				// specified
				//
				tmp4 = QueryToken.ArgumentTokens[1].TokenOperator;
				LNeedDistinct = (tmp4 == TEDBTokenOperator.toUNION) || (tmp4 == TEDBTokenOperator.toEXCEPT) || (tmp4 == TEDBTokenOperator.toINTERSECT) || (tmp4 == TEDBTokenOperator.toEXCEPTALL) || (tmp4 == TEDBTokenOperator.toINTERSECTALL);
				if (!LNeedDistinct && (QueryToken.ArgumentTokens[10] != null))
				{
					tmp1 = QueryToken.ArgumentTokens[10].ArgumentTokens[1];
					LNeedDistinct = (tmp1.TokenOperator == TEDBTokenOperator.toUNION) || (tmp1.TokenOperator == TEDBTokenOperator.toEXCEPT) || (tmp1.TokenOperator == TEDBTokenOperator.toINTERSECT) || (tmp1.TokenOperator == TEDBTokenOperator.toEXCEPTALL) || (tmp1.TokenOperator == TEDBTokenOperator.toINTERSECTALL);
				}
				
				if (LNeedDistinct)
				{
					VIndexToUse = TableToUse.Indexes.GetNewObject() as TEDBIndex;
					VIndexToUse.Hidden = true;
					VIndexToUse.Name = "__Distinct";
					VIndexToUse.IndexType = TEDBIndexType.itNormal;
					// If every select entry is hidden, the distinct index ends up empty and is
					// freed instead of added.
					BuildResultIndex(TableToUse.Columns, VIndexToUse, QueryToken.ArgumentTokens[2], 128);
					if (VIndexToUse.IndexColumns.Count == 0)
					{
						LFreeObject = VIndexToUse;
						Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref LFreeObject);
						VIndexToUse = LFreeObject as TEDBIndex;
					}
					else
					{
						if (TableToUse is TEDBBaseTable)
							(TableToUse as TEDBBaseTable).CheckPageSize(VIndexToUse);
						
						TableToUse.Indexes.Add(VIndexToUse);
					}
				}
			}
			else
			{
				//
				// when we are doing a group by then we don't need the distinct
				// index
				//
				LNeedDistinct = QueryToken.ArgumentTokens[2].TokenOperator == TEDBTokenOperator.toDISTINCT;
				if (!LNeedDistinct)
				{
					tmp2 = QueryToken.ArgumentTokens[1];
					LNeedDistinct = (tmp2.TokenOperator == TEDBTokenOperator.toUNION) || (tmp2.TokenOperator == TEDBTokenOperator.toEXCEPT) || (tmp2.TokenOperator == TEDBTokenOperator.toINTERSECT) || (tmp2.TokenOperator == TEDBTokenOperator.toEXCEPTALL) || (tmp2.TokenOperator == TEDBTokenOperator.toINTERSECTALL);
				}
				
				if (!LNeedDistinct && (QueryToken.ArgumentTokens[10] != null))
				{
					tmp3 = QueryToken.ArgumentTokens[10].ArgumentTokens[1];
					LNeedDistinct = (tmp3.TokenOperator == TEDBTokenOperator.toUNION) || (tmp3.TokenOperator == TEDBTokenOperator.toEXCEPT) || (tmp3.TokenOperator == TEDBTokenOperator.toINTERSECT) || (tmp3.TokenOperator == TEDBTokenOperator.toEXCEPTALL) || (tmp3.TokenOperator == TEDBTokenOperator.toINTERSECTALL);
				}
				
				if (LNeedDistinct)
				{
					VIndexToUse = TableToUse.Indexes.GetNewObject() as TEDBIndex;
					VIndexToUse.Hidden = true;
					VIndexToUse.Name = "__Distinct";
					VIndexToUse.IndexType = TEDBIndexType.itNormal;
					BuildResultIndex(TableToUse.Columns, VIndexToUse, QueryToken.ArgumentTokens[2], 128);
					if (VIndexToUse.IndexColumns.Count == 0)
					{
						LFreeObject = VIndexToUse;
						Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref LFreeObject);
						VIndexToUse = LFreeObject as TEDBIndex;
					}
					else
					{
						if (TableToUse is TEDBBaseTable)
							(TableToUse as TEDBBaseTable).CheckPageSize(VIndexToUse);
						
						TableToUse.Indexes.Add(VIndexToUse);
					}
				}
				
				//
				// when we don't specify an order by then the default is to
				// use the whole result.
				//
				if (QueryToken.ArgumentTokens[11] == null)
				{
					VIndexToUse = TableToUse.Indexes.GetNewObject() as TEDBIndex;
					VIndexToUse.Hidden = true;
					VIndexToUse.Name = "__OrderBy";
					VIndexToUse.IndexType = TEDBIndexType.itNormal;
					BuildDefaultResultIndex(QueryToken, TableToUse.Columns, VIndexToUse, QueryToken.ArgumentTokens[2]);
					if (VIndexToUse.IndexColumns.Count == 0)
					{
						LFreeObject = VIndexToUse;
						Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref LFreeObject);
						VIndexToUse = LFreeObject as TEDBIndex;
					}
					else
					{
						if (TableToUse is TEDBBaseTable)
							(TableToUse as TEDBBaseTable).CheckPageSize(VIndexToUse);
						
						TableToUse.Indexes.Add(VIndexToUse);
					}
				}
				else
				{
					VIndexToUse = TableToUse.Indexes.GetNewObject() as TEDBIndex;
					VIndexToUse.Hidden = true;
					VIndexToUse.Name = "__OrderBy";
					VIndexToUse.IndexType = TEDBIndexType.itNormal;
					BuildResultIndex(TableToUse.Columns, VIndexToUse, QueryToken.ArgumentTokens[11], 256);
					if (TableToUse is TEDBBaseTable)
						(TableToUse as TEDBBaseTable).CheckPageSize(VIndexToUse);
					
					TableToUse.Indexes.Add(VIndexToUse);
				}
			}
			
			// The primary key check runs only for base tables, and only when the caller asks for
			// it.
			if (TableToUse is TEDBBaseTable)
			{
				if (IncludePrimaryKey)
					(TableToUse as TEDBBaseTable).CheckForPrimaryKeyConstraint();
				
			}
			
			TableToUse.Validate();
		}
		/// <summary>
		/// Builds the columns of a live result, one per select entry. The source is looked up
		/// without recursion, so an updateable view is used as it stands. Computed entries take
		/// their types from the token, column references copy from the source column, and hidden
		/// source columns are left out. No indexes are built here.
		/// </summary>
		public void BuildLiveResultTable(TEDBExprToken QueryToken, TEDBVirtualTable TableToUse)
		{
			TEDBColumn VColumnToUse;
			int Counter, tmp0;
			TEDBVirtualTable LOriginTable;
			TEDBExprToken LColumnTokens;
			TEDBColumn LOriginColumn;
			TableToUse.CreateSystemColumns();
			LOriginTable = GetLiveSourceTable(QueryToken, false);
			LColumnTokens = QueryToken.ArgumentTokens[2];
			Counter = 0;
			tmp0 = LColumnTokens.NumArguments - 1;
			Counter = 0;
			if (tmp0 >= Counter) {
				tmp0++;
				do
				{
					if (LColumnTokens.ArgumentTokens[Counter].ArgumentTokens[0].TokenType != TEDBTokenType.ttCOLUMNREF)
					{
						VColumnToUse = TableToUse.Columns.GetNewObject() as TEDBColumn;
						VColumnToUse.Name = LColumnTokens.ArgumentTokens[Counter].CorrelationName;
						VColumnToUse.DataType = LColumnTokens.ArgumentTokens[Counter].DataType;
						VColumnToUse.SubType = LColumnTokens.ArgumentTokens[Counter].SubType;
						VColumnToUse.Length = LColumnTokens.ArgumentTokens[Counter].Length;
						VColumnToUse.Scale = LColumnTokens.ArgumentTokens[Counter].Scale;
						VColumnToUse.Collation = LColumnTokens.ArgumentTokens[Counter].Collation;
						TableToUse.Columns.Add(VColumnToUse);
					}
					else
					{
						// A referenced column that is missing from the source raises, since
						// FindByName is told to.
						LOriginColumn = LOriginTable.Columns.FindByName(LColumnTokens.ArgumentTokens[Counter].ArgumentTokens[0].Name, true) as TEDBColumn;
						if (!LOriginColumn.Hidden)
						{
							VColumnToUse = TableToUse.Columns.GetNewObject() as TEDBColumn;
							VColumnToUse.Name = LColumnTokens.ArgumentTokens[Counter].CorrelationName;
							VColumnToUse.Description = LOriginColumn.Description;
							VColumnToUse.DataType = LOriginColumn.DataType;
							VColumnToUse.SubType = LOriginColumn.SubType;
							VColumnToUse.Length = LOriginColumn.Length;
							VColumnToUse.Scale = LOriginColumn.Scale;
							VColumnToUse.Collation = LOriginColumn.Collation;
							// Origin is table.column for a source in the Default schema and
							// schema.table.column otherwise. Example: column Total of Orders gives
							// Orders.Total, or Sales.Orders.Total when Orders is in schema Sales.
							if (!object.Equals(LOriginTable.Schema, VColumnToUse.Catalog.DefaultSchema))
							{
								VColumnToUse.Origin = LOriginTable.Schema.Name + "." + LOriginTable.Name + "." + LOriginColumn.Name;
							}
							else
							{
								VColumnToUse.Origin = LOriginTable.Name + "." + LOriginColumn.Name;
							}
							
							VColumnToUse.SetOriginConstraintInfo(TableToUse);
							TableToUse.Columns.Add(VColumnToUse);
						}
					}
					
					Counter = Counter + 1;
				}
				while (Counter != tmp0) ;
			}
			TableToUse.Validate();
		}
		/// <summary>
		/// Lays out a fixed table of six columns, with indexes on TableName, UpdateType and
		/// UpdateTimeStamp. The cast requires TableToUse to be a base table.
		/// </summary>
		public void BuildUpdatesTable(TEDBVirtualTable TableToUse)
		{
			TEDBColumn VColumnToUse;
			TEDBIndex LIndexToUse;
			TEDBIndexColumn LIndexColumn;
			TableToUse.CreateSystemColumns();
			(TableToUse as TEDBBaseTable).CreateSystemConstraint(false);
			VColumnToUse = TableToUse.Columns.GetNewObject() as TEDBColumn;
			VColumnToUse.Name = "TableName";
			VColumnToUse.DataType = EDBDataType.dtString;
			VColumnToUse.Length = 40;
			VColumnToUse.IgnoreCase = true;
			TableToUse.Columns.Add(VColumnToUse);
			VColumnToUse = TableToUse.Columns.GetNewObject() as TEDBColumn;
			VColumnToUse.Name = "UpdateType";
			VColumnToUse.DataType = EDBDataType.dtString;
			VColumnToUse.Length = 15;
			VColumnToUse.IgnoreCase = true;
			TableToUse.Columns.Add(VColumnToUse);
			VColumnToUse = TableToUse.Columns.GetNewObject() as TEDBColumn;
			VColumnToUse.Name = "UpdateTimeStamp";
			VColumnToUse.DataType = EDBDataType.dtDateTime;
			TableToUse.Columns.Add(VColumnToUse);
			VColumnToUse = TableToUse.Columns.GetNewObject() as TEDBColumn;
			VColumnToUse.Name = "Manifest";
			VColumnToUse.DataType = EDBDataType.dtBlob;
			VColumnToUse.SubType = 150;
			VColumnToUse.IgnoreCase = true;
			TableToUse.Columns.Add(VColumnToUse);
			VColumnToUse = TableToUse.Columns.GetNewObject() as TEDBColumn;
			VColumnToUse.Name = "KeyData";
			VColumnToUse.DataType = EDBDataType.dtBlob;
			VColumnToUse.SubType = 150;
			VColumnToUse.IgnoreCase = true;
			TableToUse.Columns.Add(VColumnToUse);
			VColumnToUse = TableToUse.Columns.GetNewObject() as TEDBColumn;
			VColumnToUse.Name = "RowData";
			VColumnToUse.DataType = EDBDataType.dtBlob;
			VColumnToUse.SubType = 150;
			VColumnToUse.IgnoreCase = true;
			TableToUse.Columns.Add(VColumnToUse);
			LIndexToUse = TableToUse.Indexes.GetNewObject() as TEDBIndex;
			LIndexToUse.Name = "TableName";
			LIndexToUse.IndexType = TEDBIndexType.itNormal;
			LIndexColumn = LIndexToUse.IndexColumns.GetNewObject() as TEDBIndexColumn;
			// Columns[1] to [3] are taken to be the first three columns added above; adding a
			// column before TableName would point these indexes at the wrong columns.
			LIndexColumn.SourceColumn = TableToUse.Columns[1];
			LIndexToUse.IndexColumns.Add(LIndexColumn);
			TableToUse.Indexes.Add(LIndexToUse);
			LIndexToUse = TableToUse.Indexes.GetNewObject() as TEDBIndex;
			LIndexToUse.Name = "UpdateType";
			LIndexToUse.IndexType = TEDBIndexType.itNormal;
			LIndexColumn = LIndexToUse.IndexColumns.GetNewObject() as TEDBIndexColumn;
			LIndexColumn.SourceColumn = TableToUse.Columns[2];
			LIndexToUse.IndexColumns.Add(LIndexColumn);
			TableToUse.Indexes.Add(LIndexToUse);
			LIndexToUse = TableToUse.Indexes.GetNewObject() as TEDBIndex;
			LIndexToUse.Name = "UpdateTimeStamp";
			LIndexToUse.IndexType = TEDBIndexType.itNormal;
			LIndexColumn = LIndexToUse.IndexColumns.GetNewObject() as TEDBIndexColumn;
			LIndexColumn.SourceColumn = TableToUse.Columns[3];
			LIndexToUse.IndexColumns.Add(LIndexColumn);
			TableToUse.Indexes.Add(LIndexToUse);
		}

		/// <summary>
		/// Runs edbconfig's class constructor before this class is used.
		/// </summary>
		static TEDBCatalog()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbconfig).TypeHandle);
		}
	}
}
