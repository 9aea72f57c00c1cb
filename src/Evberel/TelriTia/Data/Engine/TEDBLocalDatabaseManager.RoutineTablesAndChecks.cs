/*
 * Fills the information table held by FInformationTableManager with rows for the default schema's
 * procedure and function parameters, their privileges, and its functions. Each loader reuses one
 * row buffer and frees it in a finally block. The file also clears the loaded flag on information
 * tables after a catalog change and builds session-only maintenance copies of tables. It keeps the
 * default schema's transaction and batch table lists, locks the transaction tables, and raises the
 * numbered state errors. SetupTransactionTables fills the list that LockTransactionTables and
 * UnlockTransactionTables walk, so it has to run before them.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Members of TEDBLocalDatabaseManager that the other pieces call: the remaining information
	/// table loaders, the catalog notifications, the transaction and batch table lists, and the
	/// state checks with their errors.
	/// </summary>
	public partial class TEDBLocalDatabaseManager
	{
		/// <summary>
		/// Writes one row for each parameter of each procedure the current user may see. Columns 1
		/// to 5 take the procedure name, the parameter name, the description, the direction text
		/// and the type name. Columns 6 to 9 depend on the data type, and column 10 holds the
		/// parameter's position.
		/// </summary>
		internal void LoadProcedureParamsTable()
		{
			TEDBRoutineParam Param;
			int Cp, Cle, Cpp;
			TEDBLocalSessionManager SessionManager = FSessionManager;
			TEDBRowsetRow NewRow;
			// Insert adds to these counts through ref; the loader does not read them back.
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default;
			TEDBTableManager TableManager = FInformationTableManager;
			// One row and one value set are built before the try and reused for every parameter;
			// the finally block frees both even when an insert throws.
			NewRow = TableManager.CreateNewRow();
			TEDBRowsetRowValues RowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, TableManager.Table.Columns, true);
			RowValues.Row = NewRow;
			TEDBCatalog Cat;
			int ForEndA__8_10;
			TEDBProcedure Proc;
			object TempObject;
			try
			{
				Cat = FCatalog;
				int ForEndA__8_10S1D = 0;
				// The count-minus-one bound is tested first and then raised by one, so the
				// do-while stops when Cp reaches it. For 3 procedures the bound goes from 2 to 3
				// and Cp runs 0, 1, 2. With no procedures the if skips the loop entirely.
				ForEndA__8_10 = Cat.DefaultSchema.Procedures.Count - 1;
				Cp = ForEndA__8_10S1D;
				if (ForEndA__8_10 >= Cp)
				{
					ForEndA__8_10++;
					do
					{
						// Administrators see every procedure; other users see only those for which
						// ObjectVisible holds for the last current user. A hidden procedure adds
						// no parameter rows.
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Procedures[Cp].ObjectVisible(SessionManager.LastCurrentUser))
						{
							Proc = Cat.DefaultSchema.Procedures[Cp];
							int ForEndB__8H1O_23 = 0;
							Cle = Proc.Params.Count - 1;
							Cpp = ForEndB__8H1O_23;
							if (Cle >= Cpp)
							{
								Cle++;
								do
								{
									Param = Proc.Params[Cpp];
									// Resetting the row and clearing the values before each
									// parameter keeps the previous parameter's fields, such as a
									// description or collation, out of rows that leave them unset.
									NewRow.Initialize();
									((TEDBRowValues)RowValues).Clear();
									RowValues.Items[1].AsString = Cat.DefaultSchema.Procedures[Cp].Name;
									RowValues.Items[2].AsString = Param.Name;
									if (!string.IsNullOrEmpty(Param.Description))
									{
										RowValues.Items[3].AsString = Param.Description;
									}
									// A ParamType outside 0 to 3 matches no case and leaves column
									// 4 empty.
									switch (Param.ParamType)
									{
										case 0:
											RowValues.Items[4].AsString = "Unknown";
											break;
										case 1:
											RowValues.Items[4].AsString = "In";
											break;
										case 2:
											RowValues.Items[4].AsString = "Out";
											break;
										case 3:
											RowValues.Items[4].AsString = "InOut";
											break;
									}
									RowValues.Items[5].AsString = edbtypefunc.DataTypeToString(Param.DataType, Param.SubType);
									// Data types 1 and 2 get a length in column 7, and only type 1
									// also gets a collation name. Type 3 with subtype 150 gets
									// only a collation, and types 5 to 7 get a scale in column 9.
									// Type 8 puts 16 and type 9 puts 19 into column 8, and type 9
									// also gets a scale. Any other type leaves columns 6 to 9
									// empty.
									if (Param.DataType >= 1 && Param.DataType < 3)
									{
										if (Param.DataType == 1)
										{
											RowValues.Items[6].AsString = SessionManager.GetCollationName(Param.Collation);
										}
										RowValues.Items[7].AsInteger = Param.Length;
									}
									else if (Param.DataType == 3 && Param.SubType == 150)
									{
										RowValues.Items[6].AsString = SessionManager.GetCollationName(Param.Collation);
									}
									else if (Param.DataType >= 5 && Param.DataType < 8)
									{
										RowValues.Items[9].AsInteger = Param.Scale;
									}
									else if (Param.DataType == 8)
									{
										RowValues.Items[8].AsInteger = 16;
									}
									else if (Param.DataType == 9)
									{
										RowValues.Items[8].AsInteger = 19;
										RowValues.Items[9].AsInteger = Param.Scale;
									}
									// Cpp is the parameter's zero-based index in Params, so the
									// first parameter is stored as 0.
									RowValues.Items[10].AsInteger = Cpp;
									TableManager.Insert(RowValues, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
									Cpp++;
								}
								while (!(Cpp == Cle));
							}
						}
						Cp++;
					}
					while (!(Cp == ForEndA__8_10));
				}
			}
			finally
			{
				// FreeAndNil takes a ref variable, so each object passes through TempObject and
				// the cleared reference is copied back. The values are freed before the row they
				// were attached to.
				TempObject = RowValues;
				edbcommon.FreeAndNil(ref TempObject);
				RowValues = TempObject as TEDBRowsetRowValues;
				TempObject = NewRow;
				edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Writes one row for each privilege on each visible procedure, with the procedure name,
		/// privilege name, grantee name and grantor name in columns 1 to 4.
		/// </summary>
		internal void LoadProcedurePrivilegesTable()
		{
			TEDBLocalSessionManager SessionManager = FSessionManager;
			int Pp, Cp;
			TEDBProcedure Proc;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default, ForEndA__2;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			TEDBRowsetRowValues RowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, TableManager.Table.Columns, true);
			RowValues.Row = NewRow;
			try
			{
				TEDBCatalog Cat = FCatalog;
				int ForEndA__2I24_10 = 0;
				ForEndA__2 = Cat.DefaultSchema.Procedures.Count - 1;
				Cp = ForEndA__2I24_10;
				if (ForEndA__2 >= Cp)
				{
					ForEndA__2++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Procedures[Cp].ObjectVisible(SessionManager.LastCurrentUser))
						{
							Proc = Cat.DefaultSchema.Procedures[Cp];
							int ForEndB__2M23_23 = 0;
							int ForEndB = Proc.Privileges.Count - 1;
							Pp = ForEndB__2M23_23;
							if (ForEndB >= Pp)
							{
								ForEndB++;
								do
								{
									// A privilege with no grantee is skipped for everyone,
									// administrators included.
									if (Proc.Privileges[Pp].GrantedTo != null)
									{
										// && binds tighter than ||, so the row is shown to an
										// administrator, to the user the privilege was granted to,
										// or to a user holding the role it was granted to. A
										// privilege granted to another user, or to a role the user
										// lacks, stays hidden.
										if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || object.Equals(Proc.Privileges[Pp].GrantedTo, SessionManager.LastCurrentUser) || Proc.Privileges[Pp].GrantedTo is TEDBRole && SessionManager.LastCurrentUser.HasBeenGrantedRole(Proc.Privileges[Pp].GrantedTo as TEDBRole))
										{
											TEDBPrivilege Privilege = Proc.Privileges[Pp];
											NewRow.Initialize();
											((TEDBRowValues)RowValues).Clear();
											RowValues.Items[1].AsString = Cat.DefaultSchema.Procedures[Cp].Name;
											RowValues.Items[2].AsString = Privilege.Name;
											RowValues.Items[3].AsString = Privilege.GrantedTo.Name;
											RowValues.Items[4].AsString = Privilege.GrantedBy.Name;
											TableManager.Insert(RowValues, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
										}
									}
									Pp++;
								}
								while (!(Pp == ForEndB));
							}
						}
						Cp++;
					}
					while (!(Cp == ForEndA__2));
				}
			}
			finally
			{
				object TempObject;
				TempObject = RowValues;
				edbcommon.FreeAndNil(ref TempObject);
				RowValues = TempObject as TEDBRowsetRowValues;
				TempObject = NewRow;
				edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Loads the functions table with functions from the database, in the same layout as the
		/// procedures table followed by the result type, collation, length, precision and scale.
		/// </summary>
		internal void LoadFunctionsTable()
		{
			// Counters that Insert updates through ref; nothing here reads them.
			int stamp1 = 0;
			int stamp2 = 0;
			int stamp3 = 0;
			TEDBLocalSessionManager localSessionManager = FSessionManager;
			TEDBTableManager tableManager = FInformationTableManager;
			TEDBRowsetRow row = tableManager.CreateNewRow();
			TEDBRowsetRowValues rowValues = new TEDBRowsetRowValues(localSessionManager.Settings.CharacterSet, tableManager.Table.Columns, true);
			rowValues.Row = row;
			try
			{
				TEDBCatalog catalog = FCatalog;
				for(int i = 0;i <= catalog.DefaultSchema.Functions.Count -1 ; i++)
				{
					// Same visibility rule as the procedure loaders: administrators get every
					// function, others only the visible ones.
					if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (catalog.DefaultSchema.Functions[i].ObjectVisible(localSessionManager.LastCurrentUser)))
					{
						TEDBFunction function = catalog.DefaultSchema.Functions[i];
						row.Initialize();
						((TEDBRowValues)rowValues).Clear();
						rowValues.Items[1].AsString = function.Name;
						if(!string.IsNullOrEmpty(function.Description))
						{
							rowValues.Items[2].AsString = function.Description;
						}
						if(!string.IsNullOrEmpty(function.Attributes))
						{
							rowValues.Items[3].AsString = function.Attributes;
						}
						rowValues.Items[4].AsCurrency = function.UserVersion;
						// Column 5 names the implementation kind. The body in column 6 is filled
						// only for administrators or the function's owner, and external functions
						// also get their module name in column 7. Any other implementation type
						// leaves columns 5 to 7 empty.
						switch(function.ImplementationType)
						{
							case TEDBRoutineImplType.rtEDBImpl:
							{
								rowValues.Items[5].AsString = "SQL";
								if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (object.Equals(function.Owner, localSessionManager.LastCurrentUser)))
								{
									rowValues.Items[6].AsString = function.Definition.Expression;
								}
								break;
							}
							case TEDBRoutineImplType.rtEXTImpl:
							{
								rowValues.Items[5].AsString = "External";
								if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (object.Equals(function.Owner, localSessionManager.LastCurrentUser)))
								{
									rowValues.Items[6].AsString = function.Definition.Expression;
								}
								rowValues.Items[7].AsString = function.ModuleName;
								break;
							}
						}
						// Column 8 counts the entries in Params; the result type comes separately
						// from ResultParam.
						rowValues.Items[8].AsInteger = function.Params.Count;
						rowValues.Items[9].AsString = edbtypefunc.DataTypeToString(function.ResultParam.DataType, function.ResultParam.SubType);
						// For the result type, types 1 and 2 and type 3 with subtype 150 follow
						// the parameter loaders' rule, with collation in column 10 and length in
						// column 11. Type 9 writes its scale to column 13, and other types leave
						// these columns empty.
						if (function.ResultParam.DataType >= 1 && function.ResultParam.DataType < 3)
						{
							if (function.ResultParam.DataType == 1)
							{
								rowValues.Items[10].AsString = localSessionManager.GetCollationName(function.ResultParam.Collation);
							}
							rowValues.Items[11].AsInteger = function.ResultParam.Length;
						}
						else if (function.ResultParam.DataType == 3 && function.ResultParam.SubType == 150)
						{
							rowValues.Items[10].AsString = localSessionManager.GetCollationName(function.ResultParam.Collation);
						}
						else if (function.ResultParam.DataType == 9)
						{
							rowValues.Items[13].AsInteger = function.ResultParam.Scale;
						}
						// Like the body, the generated CREATE and DROP statements are filled only
						// for administrators or the owner; other users get those two columns
						// empty.
						if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (object.Equals(function.Owner, localSessionManager.LastCurrentUser)))
						{
							rowValues.Items[14].AsString = ((TEDBRoutine)function).GetCreateSQL(true, false, false);
							rowValues.Items[15].AsString = function.GetDropSQL(true, false);
						}
						tableManager.Insert(rowValues, ref stamp1, ref stamp2, ref stamp3, false);
					}
				}
			}
			finally
			{
				object rowValuesObject = rowValues;
				edbcommon.FreeAndNil(ref rowValuesObject);
				rowValues = rowValuesObject as TEDBRowsetRowValues;
				object rowObject = row;
				edbcommon.FreeAndNil(ref rowObject);
				row = rowObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Works like LoadProcedureParamsTable, but over the default schema's functions. Each
		/// parameter in Params of each visible function gives one row, with the function name in
		/// column 1 and the zero-based index in column 10.
		/// </summary>
		internal void LoadFunctionParamsTable()
		{
			TEDBRoutineParam Param;
			int Cf, Cle, Cpp;
			TEDBLocalSessionManager SessionManager = FSessionManager;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			TEDBRowsetRowValues RowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, TableManager.Table.Columns, true);
			RowValues.Row = NewRow;
			TEDBCatalog Cat;
			int ForEndA__A_10;
			TEDBFunction Func;
			object TempObject;
			try
			{
				Cat = FCatalog;
				int ForEndA__A_10SDD = 0;
				ForEndA__A_10 = Cat.DefaultSchema.Functions.Count - 1;
				Cf = ForEndA__A_10SDD;
				if (ForEndA__A_10 >= Cf)
				{
					ForEndA__A_10++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Functions[Cf].ObjectVisible(SessionManager.LastCurrentUser))
						{
							Func = Cat.DefaultSchema.Functions[Cf];
							int ForEndB__AI1E_23 = 0;
							Cle = Func.Params.Count - 1;
							Cpp = ForEndB__AI1E_23;
							if (Cle >= Cpp)
							{
								Cle++;
								do
								{
									Param = Func.Params[Cpp];
									NewRow.Initialize();
									((TEDBRowValues)RowValues).Clear();
									RowValues.Items[1].AsString = Cat.DefaultSchema.Functions[Cf].Name;
									RowValues.Items[2].AsString = Param.Name;
									if (!string.IsNullOrEmpty(Param.Description))
									{
										RowValues.Items[3].AsString = Param.Description;
									}
									switch (Param.ParamType)
									{
										case 0:
											RowValues.Items[4].AsString = "Unknown";
											break;
										case 1:
											RowValues.Items[4].AsString = "In";
											break;
										case 2:
											RowValues.Items[4].AsString = "Out";
											break;
										case 3:
											RowValues.Items[4].AsString = "InOut";
											break;
									}
									RowValues.Items[5].AsString = edbtypefunc.DataTypeToString(Param.DataType, Param.SubType);
									// Data types 1 and 2 get a length, and type 1 and type 3 with
									// subtype 150 get a collation name. Types 5 to 7 and 9 get a
									// scale, and types 8 and 9 get the fixed column-8 values 16
									// and 19. Any other type leaves columns 6 to 9 empty.
									if (Param.DataType >= 1 && Param.DataType < 3)
									{
										if (Param.DataType == 1)
										{
											RowValues.Items[6].AsString = SessionManager.GetCollationName(Param.Collation);
										}
										RowValues.Items[7].AsInteger = Param.Length;
									}
									else if (Param.DataType == 3 && Param.SubType == 150)
									{
										RowValues.Items[6].AsString = SessionManager.GetCollationName(Param.Collation);
									}
									else if (Param.DataType >= 5 && Param.DataType < 8)
									{
										RowValues.Items[9].AsInteger = Param.Scale;
									}
									else if (Param.DataType == 8)
									{
										RowValues.Items[8].AsInteger = 16;
									}
									else if (Param.DataType == 9)
									{
										RowValues.Items[8].AsInteger = 19;
										RowValues.Items[9].AsInteger = Param.Scale;
									}
									RowValues.Items[10].AsInteger = Cpp;
									TableManager.Insert(RowValues, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
									Cpp++;
								}
								while (!(Cpp == Cle));
							}
						}
						Cf++;
					}
					while (!(Cf == ForEndA__A_10));
				}
			}
			finally
			{
				TempObject = RowValues;
				edbcommon.FreeAndNil(ref TempObject);
				RowValues = TempObject as TEDBRowsetRowValues;
				TempObject = NewRow;
				edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Writes privilege rows for visible functions, filtered as in
		/// LoadProcedurePrivilegesTable. Privileges with no grantee are skipped, and
		/// non-administrators see only those granted to them or to a role they hold.
		/// </summary>
		internal void LoadFunctionPrivilegesTable()
		{
			TEDBLocalSessionManager SessionManager = FSessionManager;
			int Pf, Cf;
			TEDBFunction Func;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default, ForEndA__2;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			TEDBRowsetRowValues RowValues = new TEDBRowsetRowValues(SessionManager.Settings.CharacterSet, TableManager.Table.Columns, true);
			RowValues.Row = NewRow;
			try
			{
				TEDBCatalog Cat = FCatalog;
				int ForEndA__2ERE_10 = 0;
				ForEndA__2 = Cat.DefaultSchema.Functions.Count - 1;
				Cf = ForEndA__2ERE_10;
				if (ForEndA__2 >= Cf)
				{
					ForEndA__2++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Functions[Cf].ObjectVisible(SessionManager.LastCurrentUser))
						{
							Func = Cat.DefaultSchema.Functions[Cf];
							int ForEndB__2FRE_23 = 0;
							int ForEndB = Func.Privileges.Count - 1;
							Pf = ForEndB__2FRE_23;
							if (ForEndB >= Pf)
							{
								ForEndB++;
								do
								{
									if (Func.Privileges[Pf].GrantedTo != null)
									{
										if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || object.Equals(Func.Privileges[Pf].GrantedTo, SessionManager.LastCurrentUser) || Func.Privileges[Pf].GrantedTo is TEDBRole && SessionManager.LastCurrentUser.HasBeenGrantedRole(Func.Privileges[Pf].GrantedTo as TEDBRole))
										{
											TEDBPrivilege Privilege = Func.Privileges[Pf];
											NewRow.Initialize();
											((TEDBRowValues)RowValues).Clear();
											RowValues.Items[1].AsString = Cat.DefaultSchema.Functions[Cf].Name;
											RowValues.Items[2].AsString = Privilege.Name;
											RowValues.Items[3].AsString = Privilege.GrantedTo.Name;
											RowValues.Items[4].AsString = Privilege.GrantedBy.Name;
											TableManager.Insert(RowValues, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
										}
									}
									Pf++;
								}
								while (!(Pf == ForEndB));
							}
						}
						Cf++;
					}
					while (!(Cf == ForEndA__2));
				}
			}
			finally
			{
				object TempObject;
				TempObject = RowValues;
				edbcommon.FreeAndNil(ref TempObject);
				RowValues = TempObject as TEDBRowsetRowValues;
				TempObject = NewRow;
				edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Clears TableLoaded on every table of the information schema, so after a catalog change
		/// none of them counts as loaded. With 12 tables the loop visits indexes 0 to 11, and with
		/// none it does nothing.
		/// </summary>
		internal void CatalogChanged(TEDBConfigObject ConfigObject)
		{
			int ForEndA__3, Cs;
			TEDBSchema Schema = this.Catalog.InformationSchema;
			int ForEndA__3B_2 = 0;
			ForEndA__3 = Schema.Tables.Count - 1;
			Cs = ForEndA__3B_2;
			if (ForEndA__3 >= Cs)
			{
				ForEndA__3++;
				do
				{
					Schema.Tables[Cs].TableLoaded = false;
					Cs++;
				}
				while (!(Cs == ForEndA__3));
			}
		}

		/// <summary>
		/// Stamps the in-memory catalog with the engine's catalog version; no other field changes
		/// here.
		/// </summary>
		internal void SaveCatalog(TEDBConfigObject ConfigObject)
		{
			FCatalog.Version = FSessionManager.EngineManager.CatalogVersion;
		}
		/// <summary>
		/// A null or empty name selects the default schema, and any other name is looked up among
		/// the catalog's schemas. A found object that is not a TEDBSchema comes back as null
		/// through the as cast.
		/// </summary>
		internal TEDBSchema GetSchema([In] string SchemaName)
		{
			TEDBSchema Result;
			if (!string.IsNullOrEmpty(SchemaName))
			{
				Result = this.FCatalog.Schemas.FindByName(SchemaName, true) as TEDBSchema;
			}
			else
			{
				Result = this.FCatalog.DefaultSchema;
			}
			return Result;
		}

		/// <summary>
		/// Builds a session-only temporary copy of ExistingTable in the default schema, flagged as
		/// a maintenance table. It is returned already added to TemporaryTables under a generated
		/// name.
		/// </summary>
		internal TEDBBaseTable CreateMaintenanceTable(TEDBBaseTable ExistingTable, bool AddRowIDConstraint = false)
		{
			TEDBBaseTable Result;
			TEDBColumn Col;
			int ForEndA__4, Cs;
			TEDBConstraint Cons;
			TEDBConstraintColumn ConsCol;
			TEDBIndex Ind;
			TEDBIndexColumn IndCol;
			TEDBLocalSessionManager SessionManager = FSessionManager;
			// GetNewObject creates the table for the session's current user; the two flags are set
			// before Assign copies ExistingTable's definition.
			Result = this.FCatalog.DefaultSchema.TemporaryTables.GetNewObject(SessionManager.CurrentUser) as TEDBBaseTable;
			Result.TemporaryForSession = true;
			Result.Maintenance = true;
			Result.Assign(ExistingTable);
			int ForEndA__E2I_1 = 0;
			ForEndA__4 = Result.Columns.Count - 1;
			Cs = ForEndA__E2I_1;
			if (ForEndA__4 >= Cs)
			{
				ForEndA__4++;
				// Each copied column records its current Position as OldPosition and has
				// AlterRestartIdentity cleared, so every column starts with OldPosition equal to
				// Position.
				do
				{
					Col = Result.Columns[Cs];
					Col.OldPosition = Col.Position;
					Col.AlterRestartIdentity = false;
					Cs++;
				}
				while (!(Cs == ForEndA__4));
			}

			// Adds an optional row-ID key: a type 3 constraint named __RowID on the first column,
			// enforced by a new type 3 index on the same column. The constraint and the index
			// point at each other through OwnerConstraint and EnforcingIndex. The copied table
			// must have at least one column, because Columns[0] is read.
			if (AddRowIDConstraint)
			{
				Cons = Result.Constraints.GetNewObject() as TEDBConstraint;
				Cons.ConstraintType = 3;
				Cons.Name = "__RowID";
				ConsCol = Cons.ConstraintColumns.GetNewObject() as TEDBConstraintColumn;
				ConsCol.Column = Result.Columns[0];
				Cons.ConstraintColumns.Add(ConsCol);
				Result.Constraints.Add(Cons);
				Ind = new TEDBIndex(Result.Config, this.FCatalog);
				Ind.Name = "UniqueKey___RowID";
				Ind.IndexType = 3;
				Ind.OwnerConstraint = Cons;
				IndCol = Ind.IndexColumns.GetNewObject() as TEDBIndexColumn;
				IndCol.SourceColumn = Result.Columns[0];
				Ind.IndexColumns.Add(IndCol);
				Result.Indexes.Add(Ind);
				Cons.EnforcingIndex = Ind;
			}
			TEDBSchema Schema = FCatalog.DefaultSchema;
			// The name seed joins the computer name, process ID, thread ID and database name. With
			// decimal IDs, computer HOST, process 1200, thread 7 and database Sales give
			// HOST12007Sales. GetUniqueInternalName's result from that seed becomes both
			// InternalName and Name.
			Result.InternalName = Schema.TemporaryTables.GetUniqueInternalName(SessionManager.EngineManager.Environment.ComputerName + edbstring.IntToString(SessionManager.EngineManager.Environment.ProcessID) + edbstring.IntToString(SessionManager.EngineManager.Environment.ThreadID) + Database.Name);
			Result.Name = Result.InternalName;
			Result.Parent = Schema.TemporaryTables;
			Schema.TemporaryTables.Add(Result);
			return Result;
		}

		/// <summary>
		/// Rebuilds the default schema's transaction table list from the given names, or from every
		/// table when the array is null or empty.
		/// </summary>
		internal void SetupTransactionTables([In] string[] TableNames)
		{
			int ForEndA__6, Ct;
			TEDBSchema Schema = FCatalog.DefaultSchema;
			Schema.TransactionTables.Clear();
			if ((TableNames != null ? TableNames.Length : 0) > 0)
			{
				int ForEndA__11E_4 = 0;
				ForEndA__6 = (TableNames != null ? TableNames.Length : 0) - 1;
				Ct = ForEndA__11E_4;
				if (ForEndA__6 >= Ct)
				{
					ForEndA__6++;
					do
					{
						// Each name is looked up for the current user. A repeated name adds the
						// same table again until RemoveDuplicates runs.
						Schema.TransactionTables.Add(Schema.Tables.FindByName(TableNames[Ct], FSessionManager.CurrentUser, true));
						Ct++;
					}
					while (!(Ct == ForEndA__6));
				}
			}
			else
			{
				Schema.TransactionTables.Assign(Schema.Tables, true);
			}
			// Sorting by lock slot fixes the order in which LockTransactionTables takes the locks,
			// and UnlockTransactionTables releases them in reverse. Repeated names are then
			// dropped, so names A, B, A leave two tables.
			Schema.TransactionTables.SortByLockSlot();
			Schema.TransactionTables.RemoveDuplicates();
		}

		/// <summary>
		/// Empties the list without releasing any locks. A per-table unlock therefore has to happen
		/// before this, or UnlockTransactionTables finds nothing to walk.
		/// </summary>
		internal void ClearTransactionTables()
		{
			TEDBSchema Schema = FCatalog.DefaultSchema;
			Schema.TransactionTables.Clear();
		}

		/// <summary>
		/// Locks the whole database when every table takes part in the transaction, otherwise each
		/// transaction table in turn; a failure releases the tables already locked. LockTimeout is
		/// passed to the lock manager (-1 waits as long as the manager's default).
		/// </summary>
		internal void LockTransactionTables(TEDBLockType LockType, int LockTimeout)
		{
			int Ct = default;
			TEDBSchema Schema = FCatalog.DefaultSchema;
			// A list as long as the schema's table list counts as the whole database. Since
			// duplicates were removed, this happens when every table was named or when no names
			// were given.
			if (Schema.TransactionTables.Count == Schema.Tables.Count)
			{
				LockDatabase(LockType, LockTimeout);
			}
			else
			{
				Ct = 0;
				try
				{
					for (; Ct < Schema.TransactionTables.Count; Ct++)
					{
						FLockManager.LockObject(Schema.TransactionTables[Ct], LockType, LockTimeout);
					}
				}
				catch (System.Exception)
				{
					// When the lock at index Ct throws, that table holds no lock, so the release
					// starts one below it and runs down to 0. With 4 tables and a failure at index
					// 2, tables 1 and 0 are unlocked and the exception is rethrown. A failure at
					// index 0 unlocks nothing.
					Ct--;
					if (Ct >= 0)
					{
						do
						{
							FLockManager.UnlockObject(Schema.TransactionTables[Ct], LockType);
							Ct--;
						}
						while (!(Ct == -1));
					}
					throw;
				}
			}
		}

		internal void UnlockTransactionTables(TEDBLockType LockType)
		{
			int ForEndA__7;
			TEDBSchema Schema = FCatalog.DefaultSchema;
			// A database-wide transaction lock, marked by lsTransactionLocked, is released as a
			// whole. Otherwise each table is unlocked from the last list entry to the first, the
			// reverse of the locking order.
			if ((FDatabase.LockState & TEDBLockStates.lsTransactionLocked) != 0)
			{
				UnlockDatabase(LockType);
			}
			else
			{
				ForEndA__7 = Schema.TransactionTables.Count - 1;
				if (ForEndA__7 >= 0)
				{
					do
					{
						FLockManager.UnlockObject(Schema.TransactionTables[ForEndA__7], LockType);
						ForEndA__7--;
					}
					while (!(ForEndA__7 == -1));
				}
			}
		}

		internal void ExecuteMigrateStatement([In] string Statement)
		{
			// The statement manager is freed in the finally block whether Execute succeeds or
			// throws, and any exception still reaches the caller.
			TEDBLocalStatementManager StmtMgr = PrepareStatement(Statement) as TEDBLocalStatementManager;
			try
			{
				StmtMgr.Execute();
			}
			finally
			{
				object TempObject;
				TempObject = StmtMgr;
				edbcommon.FreeAndNil(ref TempObject);
				StmtMgr = TempObject as TEDBLocalStatementManager;
			}
		}
		protected internal TEDBTableManagers TableManagers
		{
			get
			{
				TEDBTableManagers Result = FTableManagers;
				return Result;
			}
		}

		protected internal TEDBViewManagers ViewManagers
		{
			get
			{
				TEDBViewManagers Result = FViewManagers;
				return Result;
			}
		}

		protected internal TEDBRoutineManagers RoutineManagers
		{
			get
			{
				TEDBRoutineManagers Result = FRoutineManagers;
				return Result;
			}
		}

		protected internal virtual void NotOpenError([In] string OperationName)
		{
			// Error 402 names the database's type, its name and the operation that needed it open.
			throw new EEDBException(402, edbstring.FormatString("The %s %s must be open in order to perform this operation (%s)", new[] {Database.TypeName, Database.Name, OperationName}));
		}

		/// <summary>
		/// Raises error 402 through the overridable NotOpenError unless the database is open;
		/// otherwise it returns normally.
		/// </summary>
		protected internal void CheckOpened([In] string OperationName)
		{
			if (Opened == false)
			{
				NotOpenError(OperationName);
			}
		}

		protected internal virtual void ReadOnlyError([In] string OperationName)
		{
			// Error 403 uses the same layout as 402, naming the type, the name and the refused
			// operation.
			throw new EEDBException(403, edbstring.FormatString("The %s %s is read-only and this operation cannot be performed (%s)", new[] {Database.TypeName, Database.Name, OperationName}));
		}

		protected internal void CheckNotReadOnly([In] string OperationName)
		{
			if (FDatabase.ReadOnly)
			{
				ReadOnlyError(OperationName);
			}
		}

		/// <summary>
		/// Error 404. The two methods below send their messages through it, so an override here
		/// changes both.
		/// </summary>
		protected internal virtual void TransactionError([In] string ErrorMsg)
		{
			throw new EEDBException(404, edbstring.FormatString("Transaction error: %s", new[] {ErrorMsg}));
		}

		protected internal virtual void InTransactionError([In] string OperationName)
		{
			TransactionError(edbstring.FormatString("This operation cannot be performed while the %s %s has an active transaction (%s)", new[] {Database.TypeName, Database.Name, OperationName}));
		}

		protected internal virtual void NotInTransactionError([In] string OperationName)
		{
			TransactionError(edbstring.FormatString("This operation cannot be performed without an active transaction on the %s %s (%s)", new[] {Database.TypeName, Database.Name, OperationName}));
		}

		/// <summary>
		/// Tests the osInTransaction bit of the database's object state; CheckInTransaction below
		/// raises on the opposite case.
		/// </summary>
		protected internal void CheckNotInTransaction([In] string OperationName)
		{
			if ((FDatabase.ObjectState & TEDBObjectStates.osInTransaction) != 0)
			{
				InTransactionError(OperationName);
			}
		}

		protected internal void CheckInTransaction([In] string OperationName)
		{
			if ((FDatabase.ObjectState & TEDBObjectStates.osInTransaction) == 0)
			{
				NotInTransactionError(OperationName);
			}
		}

		/// <summary>
		/// An empty name or Default, compared with SameString, maps to this database's own file
		/// manager. Information maps to the configuration database's file manager, fetched from the
		/// engine with false as its flag. Any other name returns null.
		/// </summary>
		protected internal TEDBFileManager GetFileManagerForSchema([In] string SchemaName)
		{
			TEDBFileManager Result = null;
			if (string.IsNullOrEmpty(SchemaName) || edbstring.SameString(SchemaName, "Default"))
			{
				Result = FFileManager;
			}
			else if (edbstring.SameString(SchemaName, "Information"))
			{
				TEDBLocalSessionManager SessionManager = FSessionManager;
				Result = SessionManager.EngineManager.GetFileManagerForDatabase(SessionManager.Config.ConfigDatabase, false);
			}
			return Result;
		}

		/// <summary>
		/// Error 401, as for stores: the database path could not be found or created.
		/// </summary>
		protected internal virtual void PathError([In] string Path)
		{
			throw new EEDBException(401, edbstring.FormatString("The path specified for the %s %s does not exist (%s)", new[] {FDatabase.TypeName, FDatabase.Name, Path}));
		}

		internal Currency GetCatalogVersion()
		{
			Currency Result = FCatalog.Version;
			return Result;
		}

		internal int GetCatalogCharacterSet()
		{
			int Result = FCatalog.ConfigCharacterSet;
			return Result;
		}

		/// <summary>
		/// Errors 1300, 1301 and 1302 share one message layout: the operation, the database type
		/// and name, then the detail text.
		/// </summary>
		protected internal virtual void BackupError([In] string ErrorMsg)
		{
			throw new EEDBException(1300, edbstring.FormatString("Error backing up the %s %s (%s)", new[] {FDatabase.TypeName, FDatabase.Name, ErrorMsg}));
		}

		protected internal virtual void RestoreError([In] string ErrorMsg)
		{
			throw new EEDBException(1301, edbstring.FormatString("Error restoring the %s %s (%s)", new[] {FDatabase.TypeName, FDatabase.Name, ErrorMsg}));
		}

		protected internal void PublishError([In] string ErrorMsg)
		{
			throw new EEDBException(1302, edbstring.FormatString("Error publishing the %s %s (%s)", new[] {FDatabase.TypeName, FDatabase.Name, ErrorMsg}));
		}

		/// <summary>
		/// Fills the default schema's batch tables with the named tables, or with every table when
		/// no names are given, in ID order and without duplicates. Each one starts with no batch
		/// offset or size, so a table that a restore does not find keeps a size of 0. The tables
		/// are locked separately, through the transaction tables.
		/// </summary>
		internal void SetupBatchTables([In] string[] TableNames)
		{
			int ForEndA__9, Ct;
			TEDBSchema Schema = FCatalog.DefaultSchema;
			Schema.BatchTables.Clear();
			if ((TableNames != null ? TableNames.Length : 0) > 0)
			{
				ForEndA__9 = (TableNames != null ? TableNames.Length : 0) - 1;
				for (Ct = 0; Ct <= ForEndA__9; Ct++)
				{
					Schema.BatchTables.Add(Schema.Tables.FindByName(TableNames[Ct], FSessionManager.CurrentUser, true));
				}
			}
			else
			{
				Schema.BatchTables.Assign(Schema.Tables, true);
			}
			Schema.BatchTables.SortByID();
			Schema.BatchTables.RemoveDuplicates();
			// The reset runs after duplicates are removed, so each listed table is reset exactly
			// once whichever way the list was filled.
			for (Ct = 0; Ct < Schema.BatchTables.Count; Ct++)
			{
				Schema.BatchTables[Ct].BatchOperation = false;
				Schema.BatchTables[Ct].BatchOffset = 0;
				Schema.BatchTables[Ct].BatchSize = 0;
			}
		}

		/// <summary>
		/// Ends the batch operation that backups, restores and publishing start on each batch
		/// table, and empties the list.
		/// </summary>
		internal void ClearBatchTables()
		{
			// BatchOperation is cleared on each table before the list is emptied, since after
			// Clear the tables can no longer be reached through it.
			TEDBSchema Schema = FCatalog.DefaultSchema;
			for (int Ct = 0; Ct < Schema.BatchTables.Count; Ct++)
			{
				Schema.BatchTables[Ct].BatchOperation = false;
			}
			Schema.BatchTables.Clear();
		}
	}
}
