/*
 * Manages one local database: opening and closing it under a use count, locking it, holding its
 * catalog, and running table, view, index, trigger, function and procedure changes, privilege
 * changes, backup, restore, migration, repair, optimize, import and export against it. Most
 * catalog changes follow a Begin, End or Cancel sequence: Begin starts an update on the catalog
 * manager, End commits it with EndUpdate and Cancel undoes it with CancelUpdate. The session
 * manager hears of each stage through status calls, sent with 0 at the start, 2 on success and 1
 * on failure or cancel. Table, view and routine managers come from per-database collections and
 * are closed or removed after use. On first open a set of read-only information-schema tables is
 * registered; each is filled on demand by LoadInformationTable, which points
 * FInformationTableManager at the target table before running the loader stored on that table.
 */
using Borland.Delphi;
using Borland.VCL;
using edbcommon;
using edbconfig;
using edberror;
using edbscriptmgr;
using edbexpr;
using edbfilemgr;
using edblockmgr;
using edbobjmgr;
using edbparam;
using edbprocmgr;
using edbstmtmgr;
using edbstring;
using edbdatetime;
using edbdbmgr;
using edbtypefunc;
using edbcursor;

namespace edblocal
{
	[Borland.Delphi.TUnitName("edblocal")]
	public class TEDBLocalDatabaseManager : edbdbmgr.TEDBDatabaseManager
	{
		/// <summary>
		/// Session that owns this manager. It supplies the current user, settings, privilege and
		/// administrator checks, and the status callbacks that every change reports to.
		/// </summary>
		internal TEDBLocalSessionManager FSessionManager;
		/// <summary>
		/// Database object this manager serves. The constructor links it to FCatalog in both
		/// directions, and Dispose clears that link before freeing the catalog.
		/// </summary>
		internal edbconfig.TEDBDatabaseContainer FDatabase;
		internal int FDatabaseID;
		internal edbconfig.TEDBCatalog FCatalog;
		/// <summary>
		/// Count of successful Open calls not yet matched by a Close. Close decrements it and tears
		/// the database down only when it reaches zero or a forced close is asked for.
		/// </summary>
		internal int FUseCount;
		/// <summary>
		/// Set while Close runs, so a Close call made during teardown returns at once instead of
		/// starting a second teardown.
		/// </summary>
		internal bool FClosing;
		/// <summary>
		/// Owns the in-memory catalog and its file. BeginUpdate/EndUpdate/CancelUpdate bracket
		/// every catalog change, and BeginRead/EndRead bracket lookups that change nothing.
		/// </summary>
		internal TEDBCatalogManager FCatalogManager;
		internal TEDBDatabaseLockManager FLockManager;
		internal edbfilemgr.TEDBFileManager FFileManager;
		internal TEDBTableManagers FTableManagers;
		internal TEDBViewManagers FViewManagers;
		internal TEDBRoutineManagers FRoutineManagers;
		/// <summary>
		/// Set after CreateInformationSchema runs, so the information tables are registered once
		/// per manager even though Open runs many times.
		/// </summary>
		internal bool FInformationSchemaCreated;
		/// <summary>
		/// Target of the current information-table load. LoadInformationTable sets it before
		/// running a loader, and every Load*Table method inserts its rows through it.
		/// </summary>
		internal TEDBTableManager FInformationTableManager;
		internal TEDBDatabaseEvaluator FEvaluator;
		/// <summary>
		/// Table last completed by EndCreateTable and cleared by CancelCreateTable. Migrate reads
		/// it after executing a CREATE statement to find the table that statement produced.
		/// </summary>
		internal edbconfig.TEDBBaseTable FLastCreatedTable;
		/// <summary>
		/// Registers one information-schema table as a temporary, read-only system table with
		/// system columns, a system constraint, default privileges and a grant to the public role.
		/// LoadTableClass.BuildTable defines the remaining columns. No rows are loaded here:
		/// LoadTableMethod and LoadTableClass are stored on the table for LoadInformationTable to
		/// run later, and AlwaysLoad is stored as AlwaysLoadTable. Every call in
		/// CreateInformationSchema passes false for AlwaysLoad.
		/// </summary>
		internal void CreateInformationTable(edbconfig.TEDBConfigObjects.dv LoadTableClass, edbconfig.TEDBLoadTableMethod LoadTableMethod, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool AlwaysLoad)
		{
			edbconfig.TEDBBaseTable TempTable;
			TempTable = this.Catalog.InformationSchema.Tables.GetNewObject() as edbconfig.TEDBBaseTable;
			TempTable.SystemObject = true;
			TempTable.Temporary = true;
			TempTable.ReadOnly = true;
			TempTable.Name = LoadTableClass.GetTableName();
			// The internal name is the same as the display name, which BuildTable's class
			// supplies.
			TempTable.InternalName = TempTable.Name;
			TempTable.CreateSystemColumns();
			TempTable.CreateSystemConstraint();
			TempTable.GrantDefaultPrivileges();
			// The public role is granted privilege 0 on top of the default privileges, with the
			// configured system user as grantor.
			TempTable.GrantPrivilege(FSessionManager.Config.SystemUser, FSessionManager.Config.PublicRole, 0);
			LoadTableClass.BuildTable(this.Catalog, TempTable);
			TempTable.TableLoadMethod = LoadTableMethod;
			TempTable.TableLoadClass = LoadTableClass;
			TempTable.AlwaysLoadTable = AlwaysLoad;
			// The table is added to the information schema only after all of its columns,
			// privileges and loader settings have been set.
			this.FCatalog.InformationSchema.Tables.Add(TempTable);
		}

		/// <summary>
		/// Registers eighteen information-schema tables, one per kind of catalog object or object
		/// detail, each paired with the method that fills it. Open calls this once per manager,
		/// guarded by FInformationSchemaCreated.
		/// </summary>
		internal void CreateInformationSchema()
		{
			CreateInformationTable(edbconfig.TEDBBaseTables.ey.xk, LoadTablesTable, false);
			CreateInformationTable(edbconfig.TEDBTablePrivileges.kc.acl, LoadTablePrivilegesTable, false);
			CreateInformationTable(edbconfig.TEDBColumns.dt.wf, LoadTableColumnsTable, false);
			CreateInformationTable(edbconfig.TEDBConstraints.gh.yt, LoadConstraintsTable, false);
			CreateInformationTable(edbconfig.TEDBConstraintColumns.fe.xq, LoadConstraintColumnsTable, false);
			CreateInformationTable(edbconfig.TEDBIndexes.fc.xo, LoadIndexesTable, false);
			CreateInformationTable(edbconfig.TEDBIndexColumns.fa.xm, LoadIndexColumnsTable, false);
			CreateInformationTable(edbconfig.TEDBTriggers.fm.xy, LoadTriggersTable, false);
			CreateInformationTable(edbconfig.TEDBTriggerColumns.fp.yb, LoadTriggerColumnsTable, false);
			CreateInformationTable(edbconfig.TEDBViews.gj.yv, LoadViewsTable, false);
			CreateInformationTable(edbconfig.TEDBViewPrivileges.kf.aco, LoadViewPrivilegesTable, false);
			CreateInformationTable(edbconfig.TEDBViewColumns.ke.acn, LoadViewColumnsTable, false);
			CreateInformationTable(edbconfig.TEDBProcedures.gu.zg, LoadProceduresTable, false);
			CreateInformationTable(edbconfig.TEDBProcedurePrivileges.kj.acs, LoadProcedurePrivilegesTable, false);
			CreateInformationTable(edbconfig.TEDBProcedureParams.ki.acr, LoadProcedureParamsTable, false);
			CreateInformationTable(edbconfig.TEDBFunctions.gx.zj, LoadFunctionsTable, false);
			CreateInformationTable(edbconfig.TEDBFunctionPrivileges.kl.acu, LoadFunctionPrivilegesTable, false);
			CreateInformationTable(edbconfig.TEDBFunctionParams.kk.act, LoadFunctionParamsTable, false);
		}

		/// <summary>
		/// Rebuilds the contents of one information table. It switches to the system user, empties
		/// the table inside a batch update, runs the table's stored loader, and ends the batch. A
		/// failure aborts the batch and rethrows. The loaders filter rows by
		/// SessionManager.LastCurrentUser rather than the current user, which during the load is
		/// the system user.
		/// </summary>
		internal void LoadInformationTable(TEDBTableManager TableManagerToUse)
		{
			// The caller's user is pushed before switching, and the finally block pops it back, so
			// the switch lasts only for this load even when it fails.
			FSessionManager.PushCurrentUser();
			FSessionManager.SetCurrentUser(FSessionManager.Config.SystemUser);
			try
			{
				// Loaders take their target from this field, so it has to be set before
				// TableLoadMethod runs.
				FInformationTableManager = TableManagerToUse;
				TEDBTableManager InformationTableManager = FInformationTableManager;
				try
				{
					InformationTableManager.BeginBatchUpdate();
					try
					{
						// Rows from any previous load are removed first, so each load reflects the
						// catalog as it stands now instead of adding to the last result.
						InformationTableManager.Empty();
						InformationTableManager.Table.TableLoadMethod();
						InformationTableManager.EndBatchUpdate();
						// TableLoaded is set only after EndBatchUpdate returns. If emptying,
						// loading or ending the batch throws, the flag stays unset and the batch
						// is aborted.
						InformationTableManager.Table.TableLoaded = true;
					}
					catch (System.Exception)
					{
						InformationTableManager.AbortBatchUpdate();
						throw;
					}
				}
				finally
				{
					// KeepOpen is set whether the load succeeded or failed.
					InformationTableManager.KeepOpen = true;
				}
			}
			finally
			{
				FSessionManager.PopCurrentUser();
			}
		}

		/// <summary>
		/// Fills the tables information table with one row per base table in the default schema
		/// that the user may see. Administrators see every table; other users see only tables whose
		/// ObjectVisible returns true for LastCurrentUser. Values go into fixed item positions 1 to
		/// 10, which must match the column order built for this table; item 0 is not set here. The
		/// three insert counters are passed by reference but not read afterwards.
		/// </summary>
		internal void LoadTablesTable()
		{
			edbconfig.TEDBBaseTable Table;
			TEDBLocalSessionManager SessionManager = FSessionManager;
			int Cls, Cle;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default;
			TEDBTableManager TableManager = FInformationTableManager;
			// One row buffer is used for every inserted row. The finally block frees it even when
			// a lookup or an insert throws partway through.
			NewRow = TableManager.CreateNewRow();
			try
			{
				edbconfig.TEDBCatalog Cat = FCatalog;
				int ForEndA__2 = 0;
				// Every loop in this file uses the same bounds pattern. The end is set to Count -
				// 1, the body is skipped when that is below the start, and the end is then raised
				// by one so the do-while stops after the last index. With 3 tables Cle goes 2 then
				// 3 and Cls runs 0, 1, 2. With no tables Cle is -1 and the body never runs.
				Cle = Cat.DefaultSchema.Tables.Count - 1;
				Cls = ForEndA__2;
				if (Cle >= Cls)
				{
					Cle++;
					do
					{
						// The administrator test short-circuits, so ObjectVisible is called only
						// for non-administrators.
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Tables[Cls].ObjectVisible(SessionManager.LastCurrentUser))
						{
							Table = Cat.DefaultSchema.Tables[Cls];
							// The buffer is initialized before every row. Items this object does
							// not supply, such as an empty description, are left as Initialize
							// leaves them.
							NewRow.Initialize();
							NewRow.Values.Items[1].AsString = Table.Name;
							// An empty description is not written, so item 2 is not given an empty
							// string.
							if (!string.IsNullOrEmpty(Table.Description))
							{
								NewRow.Values.Items[2].AsString = Table.Description;
							}
							// UserVersion is stored through the currency accessor.
							NewRow.Values.Items[3].AsCurrency = Table.UserVersion;
							NewRow.Values.Items[4].AsBoolean = Table.Encrypted;
							NewRow.Values.Items[5].AsInteger = Table.RowsetRowSize;
							NewRow.Values.Items[6].AsInteger = Table.IndexPageSize;
							NewRow.Values.Items[7].AsInteger = Table.BlobBlockSize;
							NewRow.Values.Items[8].AsInteger = Table.MaxRowBufferSize;
							NewRow.Values.Items[9].AsInteger = Table.MaxIndexBufferSize;
							NewRow.Values.Items[10].AsInteger = Table.MaxBlobBufferSize;
							TableManager.Insert(NewRow.Values, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
						}
						Cls++;
					}
					while (!(Cls == Cle));
				}
			}
			finally
			{
				object TempObject;
				TempObject = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Lists privileges on the visible tables, one row per privilege with table name, privilege
		/// name, grantee name and grantor name. A privilege is listed for administrators, for the
		/// user it was granted to, and for any user who holds the role it was granted to.
		/// Privileges with no grantee are skipped.
		/// </summary>
		internal void LoadTablePrivilegesTable()
		{
			TEDBLocalSessionManager SessionManager = FSessionManager;
			int Pc, Ple;
			edbconfig.TEDBBaseTable Table;
			int ForEndB__8;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default, ForEndA__2;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			try
			{
				edbconfig.TEDBCatalog Cat = FCatalog;
				int ForEndA__266_10 = 0;
				ForEndA__2 = Cat.DefaultSchema.Tables.Count - 1;
				Pc = ForEndA__266_10;
				if (ForEndA__2 >= Pc)
				{
					ForEndA__2++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Tables[Pc].ObjectVisible(SessionManager.LastCurrentUser))
						{
							Table = Cat.DefaultSchema.Tables[Pc];
							int ForEndB__666_23 = 0;
							ForEndB__8 = Table.Privileges.Count - 1;
							Ple = ForEndB__666_23;
							if (ForEndB__8 >= Ple)
							{
								ForEndB__8++;
								do
								{
									// A privilege with a null grantee is skipped before the next
									// test reads the grantee's type and name.
									if (Table.Privileges[Ple].GrantedTo != null)
									{
										// As an example, a privilege granted to role R appears for
										// a non-administrator only if they are its direct grantee
										// or HasBeenGrantedRole(R) is true for them. Roles are
										// recognised by the TEDBRole type test.
										if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || object.Equals(Table.Privileges[Ple].GrantedTo, SessionManager.LastCurrentUser) || Table.Privileges[Ple].GrantedTo is TEDBRole && SessionManager.LastCurrentUser.HasBeenGrantedRole(Table.Privileges[Ple].GrantedTo as TEDBRole))
										{
											edbconfig.TEDBPrivilege Privilege = Table.Privileges[Ple];
											NewRow.Initialize();
											NewRow.Values.Items[1].AsString = Cat.DefaultSchema.Tables[Pc].Name;
											NewRow.Values.Items[2].AsString = Privilege.Name;
											NewRow.Values.Items[3].AsString = Privilege.GrantedTo.Name;
											NewRow.Values.Items[4].AsString = Privilege.GrantedBy.Name;
											TableManager.Insert(NewRow.Values, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
										}
									}
									Ple++;
								}
								while (!(Ple == ForEndB__8));
							}
						}
						Pc++;
					}
					while (!(Pc == ForEndA__2));
				}
			}
			finally
			{
				object TempObject;
				TempObject = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Lists the non-hidden columns of each visible table, one row per column. Each row holds
		/// the table and column names, the description, a type string, size details that depend on
		/// the data type, a nullable flag, and either the generation, identity, computed or default
		/// details. Only the first of those four kinds that applies to a column is reported.
		/// </summary>
		internal void LoadTableColumnsTable()
		{
			edbconfig.TEDBColumn Col;
			int Ce, Cs, Cle;
			edbconfig.TEDBBaseTable Table;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default, ForEndA__2;
			TEDBLocalSessionManager SessionManager = FSessionManager;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			try
			{
				edbconfig.TEDBCatalog Cat = FCatalog;
				int ForEndA__239_10 = 0;
				ForEndA__2 = Cat.DefaultSchema.Tables.Count - 1;
				Cs = ForEndA__239_10;
				if (ForEndA__2 >= Cs)
				{
					ForEndA__2++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Tables[Cs].ObjectVisible(SessionManager.LastCurrentUser))
						{
							Table = Cat.DefaultSchema.Tables[Cs];
							int ForEndB__204_23 = 0;
							Ce = Table.Columns.Count - 1;
							Cle = ForEndB__204_23;
							if (Ce >= Cle)
							{
								Ce++;
								do
								{
									// Hidden columns get no row.
									if (!Table.Columns[Cle].Hidden)
									{
										Col = Table.Columns[Cle];
										NewRow.Initialize();
										NewRow.Values.Items[1].AsString = Cat.DefaultSchema.Tables[Cs].Name;
										NewRow.Values.Items[2].AsString = Col.Name;
										if (!string.IsNullOrEmpty(Col.Description))
										{
											NewRow.Values.Items[3].AsString = Col.Description;
										}
										// The type string is built from both the data type and the
										// subtype codes.
										NewRow.Values.Items[4].AsString = edbtypefunc.Units.edbtypefunc.DataTypeToString(Col.DataType, Col.SubType);
										// Which size items are filled depends on the data type
										// code. Types 1 and 2 get a length in item 6, and type 1
										// also a collation name in item 5. Type 3 with subtype 150
										// gets only a collation. Types 5 to 7 get a scale in item
										// 8. Type 8 gets the fixed value 16 in item 7, and type 9
										// gets 19 in item 7 plus a scale. For example, a column
										// with DataType 2 and Length 40 gets only item 6 = 40.
										if (Col.DataType >= 1 && Col.DataType < 3)
										{
											if (Col.DataType == 1)
											{
												NewRow.Values.Items[5].AsString = SessionManager.GetCollationName(Col.Collation);
											}
											NewRow.Values.Items[6].AsInteger = Col.Length;
										}
										else if (Col.DataType == 3 && Col.SubType == 150)
										{
											NewRow.Values.Items[5].AsString = SessionManager.GetCollationName(Col.Collation);
										}
										else if (Col.DataType >= 5 && Col.DataType < 8)
										{
											NewRow.Values.Items[8].AsInteger = Col.Scale;
										}
										else if (Col.DataType == 8)
										{
											NewRow.Values.Items[7].AsInteger = 16;
										}
										else if (Col.DataType == 9)
										{
											NewRow.Values.Items[7].AsInteger = 19;
											NewRow.Values.Items[8].AsInteger = Col.Scale;
										}
										// Compression is written for every type-3 column, whatever
										// its subtype, independently of the branch above.
										if (Col.DataType == 3)
										{
											NewRow.Values.Items[9].AsInteger = Col.BlobCompression;
										}
										// Item 10 is the inverse of Required, so a required column
										// is written as false.
										NewRow.Values.Items[10].AsBoolean = !Col.Required;
										// The branches are checked in order and the first match
										// wins. A generated column is never also reported as
										// identity, computed or defaulted, even if those flags are
										// set too.
										if (Col.Generated)
										{
											NewRow.Values.Items[11].AsBoolean = true;
											// Generated columns are always reported with the text
											// "Always".
											NewRow.Values.Items[12].AsString = "Always";
											NewRow.Values.Items[13].AsString = Col.GenerateExpr.Expression;
										}
										else if (Col.Identity)
										{
											NewRow.Values.Items[11].AsBoolean = true;
											// Identity columns report "By Default" when
											// DefaultIdentity is set and "Always" otherwise. The
											// seed and increment values follow in items 15 and 16.
											if (Col.DefaultIdentity)
											{
												NewRow.Values.Items[12].AsString = "By Default";
											}
											else
											{
												NewRow.Values.Items[12].AsString = "Always";
											}
											// Item 14 repeats the Identity flag, which is always
											// true inside this branch.
											NewRow.Values.Items[14].AsBoolean = Col.Identity;
											NewRow.Values.Items[15].AsInteger = Col.SeedValue;
											NewRow.Values.Items[16].AsInteger = Col.IncrementValue;
										}
										else if (Col.Computed)
										{
											NewRow.Values.Items[17].AsBoolean = true;
											NewRow.Values.Items[18].AsString = Col.ComputeExpr.Expression;
										}
										else if (Col.Defaulted)
										{
											NewRow.Values.Items[19].AsString = Col.DefaultExpr.Expression;
										}
										TableManager.Insert(NewRow.Values, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
									}
									Cle++;
								}
								while (!(Cle == Ce));
							}
						}
						Cs++;
					}
					while (!(Cs == ForEndA__2));
				}
			}
			finally
			{
				object TempObject;
				TempObject = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Lists the non-hidden constraints of each visible table, one row per constraint. Each row
		/// holds the table and constraint names, the description and a type name. Primary key,
		/// foreign key and unique constraints add their enforcing index name. Foreign keys also add
		/// the target table, the target constraint and the update and delete actions. Check
		/// constraints add their expression.
		/// </summary>
		internal void LoadConstraintsTable()
		{
			edbconfig.TEDBConstraint Cons;
			int Ce, Cs, Cle;
			edbconfig.TEDBBaseTable Table;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default, ForEndA__2;
			TEDBLocalSessionManager SessionManager = FSessionManager;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			try
			{
				edbconfig.TEDBCatalog Cat = FCatalog;
				int ForEndA__234_10 = 0;
				ForEndA__2 = Cat.DefaultSchema.Tables.Count - 1;
				Cs = ForEndA__234_10;
				if (ForEndA__2 >= Cs)
				{
					ForEndA__2++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Tables[Cs].ObjectVisible(SessionManager.LastCurrentUser))
						{
							Table = Cat.DefaultSchema.Tables[Cs];
							int ForEndB__203_23 = 0;
							Ce = Table.Constraints.Count - 1;
							Cle = ForEndB__203_23;
							if (Ce >= Cle)
							{
								Ce++;
								do
								{
									if (!Table.Constraints[Cle].Hidden)
									{
										Cons = Table.Constraints[Cle];
										NewRow.Initialize();
										NewRow.Values.Items[1].AsString = Cat.DefaultSchema.Tables[Cs].Name;
										NewRow.Values.Items[2].AsString = Cons.Name;
										if (!string.IsNullOrEmpty(Cons.Description))
										{
											NewRow.Values.Items[3].AsString = Cons.Description;
										}
										// Constraint type codes 1 to 4 select the text in item 4.
										// Any other code leaves items 4 to 10 unset, but a row is
										// still inserted with the names and description.
										switch (Cons.ConstraintType)
										{
											case 1:
												NewRow.Values.Items[4].AsString = "Primary Key";
												NewRow.Values.Items[5].AsString = Cons.EnforcingIndex.Name;
												break;
											case 2:
												NewRow.Values.Items[4].AsString = "Foreign Key";
												NewRow.Values.Items[5].AsString = Cons.EnforcingIndex.Name;
												NewRow.Values.Items[6].AsString = Cons.TargetTable.Name;
												NewRow.Values.Items[7].AsString = Cons.TargetTableConstraint.Name;
												// Update and delete actions are mapped separately
												// from codes 0 to 4. For example, UpdateAction 1
												// with DeleteAction 4 gives "Cascade" in item 8 and
												// "Restrict" in item 9. An unlisted code leaves that
												// item unset.
												switch (Cons.UpdateAction)
												{
													case 0:
														NewRow.Values.Items[8].AsString = "No Action";
														break;
													case 1:
														NewRow.Values.Items[8].AsString = "Cascade";
														break;
													case 2:
														NewRow.Values.Items[8].AsString = "Set Null";
														break;
													case 3:
														NewRow.Values.Items[8].AsString = "Set Default";
														break;
													case 4:
														NewRow.Values.Items[8].AsString = "Restrict";
														break;
												}
												switch (Cons.DeleteAction)
												{
													case 0:
														NewRow.Values.Items[9].AsString = "No Action";
														break;
													case 1:
														NewRow.Values.Items[9].AsString = "Cascade";
														break;
													case 2:
														NewRow.Values.Items[9].AsString = "Set Null";
														break;
													case 3:
														NewRow.Values.Items[9].AsString = "Set Default";
														break;
													case 4:
														NewRow.Values.Items[9].AsString = "Restrict";
														break;
												}
												break;
											case 3:
												NewRow.Values.Items[4].AsString = "Unique";
												NewRow.Values.Items[5].AsString = Cons.EnforcingIndex.Name;
												break;
											case 4:
												NewRow.Values.Items[4].AsString = "Check";
												// Check constraints have no enforcing index, so item
												// 5 stays unset for them and only the expression is
												// stored.
												NewRow.Values.Items[10].AsString = Cons.CheckExpr.Expression;
												break;
										}
										TableManager.Insert(NewRow.Values, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
									}
									Cle++;
								}
								while (!(Cle == Ce));
							}
						}
						Cs++;
					}
					while (!(Cs == ForEndA__2));
				}
			}
			finally
			{
				object TempObject;
				TempObject = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Lists the columns of each non-hidden constraint on each visible table, one row per
		/// constraint column. The table and constraint names are repeated on every row, so a
		/// two-column key on one table gives two rows with the same first two items.
		/// </summary>
		internal void LoadConstraintColumnsTable()
		{
			int Cs, Ccs, Cle, Ce;
			edbconfig.TEDBConstraintColumn ConsCol;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default, ForEndA__2;
			TEDBLocalSessionManager SessionManager = FSessionManager;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			try
			{
				edbconfig.TEDBCatalog Cat = FCatalog;
				int ForEndA__2S2B_10 = 0;
				ForEndA__2 = Cat.DefaultSchema.Tables.Count - 1;
				Cs = ForEndA__2S2B_10;
				if (ForEndA__2 >= Cs)
				{
					ForEndA__2++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Tables[Cs].ObjectVisible(SessionManager.LastCurrentUser))
						{
							edbconfig.TEDBBaseTable Table = Cat.DefaultSchema.Tables[Cs];
							int ForEndB__2A1E_23 = 0;
							int ForEndB = Table.Constraints.Count - 1;
							Cle = ForEndB__2A1E_23;
							if (ForEndB >= Cle)
							{
								ForEndB++;
								do
								{
									if (!Table.Constraints[Cle].Hidden)
									{
										edbconfig.TEDBConstraint Cons = Table.Constraints[Cle];
										int ForEndC__2B1E_36 = 0;
										Ccs = Cons.ConstraintColumns.Count - 1;
										Ce = ForEndC__2B1E_36;
										if (Ccs >= Ce)
										{
											Ccs++;
											do
											{
												ConsCol = Cons.ConstraintColumns[Ce];
												NewRow.Initialize();
												NewRow.Values.Items[1].AsString = Cat.DefaultSchema.Tables[Cs].Name;
												// Reads the constraint name back through the table's
												// list at index Cle, which is the same object held
												// in Cons.
												NewRow.Values.Items[2].AsString = Table.Constraints[Cle].Name;
												NewRow.Values.Items[3].AsString = ConsCol.Column.Name;
												TableManager.Insert(NewRow.Values, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
												Ce++;
											}
											while (!(Ce == Ccs));
										}
									}
									Cle++;
								}
								while (!(Cle == ForEndB));
							}
						}
						Cs++;
					}
					while (!(Cs == ForEndA__2));
				}
			}
			finally
			{
				object TempObject;
				TempObject = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Lists the non-hidden indexes of each visible table, one row per index. Each row holds
		/// the table and index names, the description and a type name. Indexes created for a
		/// primary key, foreign key or unique constraint add the owning constraint's name. Text
		/// indexes add their word length, an optional filter-type column and the word generator
		/// name.
		/// </summary>
		internal void LoadIndexesTable()
		{
			edbconfig.TEDBIndex Ind;
			int Ce, Cs, Cle;
			edbconfig.TEDBBaseTable Table;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default, ForEndA__2;
			TEDBLocalSessionManager SessionManager = FSessionManager;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			try
			{
				edbconfig.TEDBCatalog Cat = FCatalog;
				int ForEndA__2Q_10 = 0;
				ForEndA__2 = Cat.DefaultSchema.Tables.Count - 1;
				Cs = ForEndA__2Q_10;
				if (ForEndA__2 >= Cs)
				{
					ForEndA__2++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Tables[Cs].ObjectVisible(SessionManager.LastCurrentUser))
						{
							Table = Cat.DefaultSchema.Tables[Cs];
							int ForEndB__2N_23 = 0;
							Ce = Table.Indexes.Count - 1;
							Cle = ForEndB__2N_23;
							if (Ce >= Cle)
							{
								Ce++;
								do
								{
									if (!Table.Indexes[Cle].Hidden)
									{
										Ind = Table.Indexes[Cle];
										NewRow.Initialize();
										NewRow.Values.Items[1].AsString = Cat.DefaultSchema.Tables[Cs].Name;
										NewRow.Values.Items[2].AsString = Ind.Name;
										if (!string.IsNullOrEmpty(Ind.Description))
										{
											NewRow.Values.Items[3].AsString = Ind.Description;
										}
										// Index type codes 0 to 4 select the text in item 4. Code
										// 0 is a plain index with no owning constraint, so item 5
										// stays unset for it.
										switch (Ind.IndexType)
										{
											case 0:
												NewRow.Values.Items[4].AsString = "Index";
												break;
											case 1:
												NewRow.Values.Items[4].AsString = "Primary Key";
												NewRow.Values.Items[5].AsString = Ind.OwnerConstraint.Name;
												break;
											case 2:
												NewRow.Values.Items[4].AsString = "Foreign Key";
												NewRow.Values.Items[5].AsString = Ind.OwnerConstraint.Name;
												break;
											case 3:
												NewRow.Values.Items[4].AsString = "Unique";
												NewRow.Values.Items[5].AsString = Ind.OwnerConstraint.Name;
												break;
											case 4:
												NewRow.Values.Items[4].AsString = "Text Index";
												NewRow.Values.Items[6].AsInteger = Ind.TextWordLength;
												// The filter-type column is optional. When it is
												// null, item 7 is left unset instead of being read.
												if (Ind.TextFilterTypeColumn != null)
												{
													NewRow.Values.Items[7].AsString = Ind.TextFilterTypeColumn.Name;
												}
												NewRow.Values.Items[8].AsString = Ind.WordGenerator.Name;
												break;
										}
										TableManager.Insert(NewRow.Values, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
									}
									Cle++;
								}
								while (!(Cle == Ce));
							}
						}
						Cs++;
					}
					while (!(Cs == ForEndA__2));
				}
			}
			finally
			{
				object TempObject;
				TempObject = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Lists the columns of each non-hidden index on each visible table, one row per index
		/// column. Each row holds the table name, the index name, the source column name, the
		/// descending flag and, for some data types, a collation name.
		/// </summary>
		internal void LoadIndexColumnsTable()
		{
			edbconfig.TEDBIndexColumn IndCol;
			int Cs, Ci, Ice;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default, ForEndA__2;
			TEDBLocalSessionManager SessionManager = FSessionManager;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			try
			{
				edbconfig.TEDBCatalog Cat = FCatalog;
				int ForEndA__2X1G_10 = 0;
				ForEndA__2 = Cat.DefaultSchema.Tables.Count - 1;
				Cs = ForEndA__2X1G_10;
				if (ForEndA__2 >= Cs)
				{
					ForEndA__2++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Tables[Cs].ObjectVisible(SessionManager.LastCurrentUser))
						{
							edbconfig.TEDBBaseTable Table = Cat.DefaultSchema.Tables[Cs];
							int ForEndB__2Z1G_23 = 0;
							int ForEndB = Table.Indexes.Count - 1;
							Ci = ForEndB__2Z1G_23;
							if (ForEndB >= Ci)
							{
								ForEndB++;
								do
								{
									if (!Table.Indexes[Ci].Hidden)
									{
										edbconfig.TEDBIndex Index = Table.Indexes[Ci];
										int ForEndC__31G_36 = 0;
										int ForEndC = Index.IndexColumns.Count - 1;
										Ice = ForEndC__31G_36;
										if (ForEndC >= Ice)
										{
											ForEndC++;
											do
											{
												IndCol = Index.IndexColumns[Ice];
												NewRow.Initialize();
												NewRow.Values.Items[1].AsString = Cat.DefaultSchema.Tables[Cs].Name;
												NewRow.Values.Items[2].AsString = Table.Indexes[Ci].Name;
												NewRow.Values.Items[3].AsString = IndCol.SourceColumn.Name;
												NewRow.Values.Items[4].AsBoolean = IndCol.Descending;
												// A collation is written only for source columns of
												// type 1, or type 3 with subtype 150. The collation
												// used is the index column's own, not the source
												// column's.
												if (IndCol.SourceColumn.DataType == 1 || IndCol.SourceColumn.DataType == 3 && IndCol.SourceColumn.SubType == 150)
												{
													NewRow.Values.Items[5].AsString = SessionManager.GetCollationName(IndCol.Collation);
												}
												TableManager.Insert(NewRow.Values, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
												Ice++;
											}
											while (!(Ice == ForEndC));
										}
									}
									Ci++;
								}
								while (!(Ci == ForEndB));
							}
						}
						Cs++;
					}
					while (!(Cs == ForEndA__2));
				}
			}
			finally
			{
				object TempObject;
				TempObject = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Lists every trigger of each visible table, one row per trigger. Each row holds the table
		/// and trigger names, the description, the action time and type, an optional condition and
		/// the trigger definition.
		/// </summary>
		internal void LoadTriggersTable()
		{
			edbconfig.TEDBTrigger Trig;
			int Ce, Ci, Cs;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default;
			TEDBLocalSessionManager SessionManager = FSessionManager;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			edbconfig.TEDBCatalog Cat;
			int ForEndA__3C_10;
			edbconfig.TEDBBaseTable Table;
			object TempObject;
			try
			{
				Cat = FCatalog;
				int ForEndA__3C_10S43 = 0;
				ForEndA__3C_10 = Cat.DefaultSchema.Tables.Count - 1;
				Cs = ForEndA__3C_10S43;
				if (ForEndA__3C_10 >= Cs)
				{
					ForEndA__3C_10++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Tables[Cs].ObjectVisible(SessionManager.LastCurrentUser))
						{
							Table = Cat.DefaultSchema.Tables[Cs];
							int ForEndB__3H_23 = 0;
							Ce = Table.Triggers.Count - 1;
							Ci = ForEndB__3H_23;
							if (Ce >= Ci)
							{
								Ce++;
								do
								{
									Trig = Table.Triggers[Ci];
									NewRow.Initialize();
									NewRow.Values.Items[1].AsString = Cat.DefaultSchema.Tables[Cs].Name;
									NewRow.Values.Items[2].AsString = Trig.Name;
									if (!string.IsNullOrEmpty(Trig.Description))
									{
										NewRow.Values.Items[3].AsString = Trig.Description;
									}
									// Action time codes 1 and 2 map to "Before" and "After". Any
									// other code leaves item 4 unset.
									switch (Trig.ActionTime)
									{
										case 1:
											NewRow.Values.Items[4].AsString = "Before";
											break;
										case 2:
											NewRow.Values.Items[4].AsString = "After";
											break;
									}
									// Action type codes 1 to 3 map to "Insert", "Update" and
									// "Delete". Any other code leaves item 5 unset.
									switch (Trig.ActionType)
									{
										case 1:
											NewRow.Values.Items[5].AsString = "Insert";
											break;
										case 2:
											NewRow.Values.Items[5].AsString = "Update";
											break;
										case 3:
											NewRow.Values.Items[5].AsString = "Delete";
											break;
									}
									// A condition is written only when its expression text is not
									// empty. The definition in item 7 is always written.
									if (!string.IsNullOrEmpty(Trig.ConditionExpr.Expression))
									{
										NewRow.Values.Items[6].AsString = Trig.ConditionExpr.Expression;
									}
									NewRow.Values.Items[7].AsString = Trig.Definition.Expression;
									TableManager.Insert(NewRow.Values, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
									Ci++;
								}
								while (!(Ci == Ce));
							}
						}
						Cs++;
					}
					while (!(Cs == ForEndA__3C_10));
				}
			}
			finally
			{
				TempObject = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Lists the columns named by each trigger of each visible table, one row per trigger
		/// column. Each row holds the table name, the trigger name and the column name.
		/// </summary>
		internal void LoadTriggerColumnsTable()
		{
			int Ctrc, Cs, Ctrce;
			edbconfig.TEDBTriggerColumn TrigCol;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default, ForEndA__2;
			TEDBLocalSessionManager SessionManager = FSessionManager;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			try
			{
				edbconfig.TEDBCatalog Cat = FCatalog;
				int ForEndA__4C2D_10 = 0;
				ForEndA__2 = Cat.DefaultSchema.Tables.Count - 1;
				Cs = ForEndA__4C2D_10;
				if (ForEndA__2 >= Cs)
				{
					ForEndA__2++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Tables[Cs].ObjectVisible(SessionManager.LastCurrentUser))
						{
							edbconfig.TEDBBaseTable Table = Cat.DefaultSchema.Tables[Cs];
							int ForEndB__4H2E_23 = 0;
							int ForEndB = Table.Triggers.Count - 1;
							Ctrc = ForEndB__4H2E_23;
							if (ForEndB >= Ctrc)
							{
								ForEndB++;
								do
								{
									edbconfig.TEDBTrigger Trig = Table.Triggers[Ctrc];
									int ForEndC__4O2E_36 = 0;
									int ForEndC = Trig.TriggerColumns.Count - 1;
									Ctrce = ForEndC__4O2E_36;
									if (ForEndC >= Ctrce)
									{
										ForEndC++;
										do
										{
											TrigCol = Trig.TriggerColumns[Ctrce];
											NewRow.Initialize();
											NewRow.Values.Items[1].AsString = Cat.DefaultSchema.Tables[Cs].Name;
											NewRow.Values.Items[2].AsString = Table.Triggers[Ctrc].Name;
											NewRow.Values.Items[3].AsString = TrigCol.Column.Name;
											TableManager.Insert(NewRow.Values, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
											Ctrce++;
										}
										while (!(Ctrce == ForEndC));
									}
									Ctrc++;
								}
								while (!(Ctrc == ForEndB));
							}
						}
						Cs++;
					}
					while (!(Cs == ForEndA__2));
				}
			}
			finally
			{
				object TempObject;
				TempObject = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Lists visible views in the default schema, one row per view. Each row holds the name,
		/// the description, the updateable and check-option flags, and the definition when the user
		/// may see it. Visibility follows the table rule: administrators see every view, others
		/// only views for which ObjectVisible is true.
		/// </summary>
		internal void LoadViewsTable()
		{
			TEDBLocalSessionManager SessionManager = FSessionManager;
			edbconfig.TEDBView View;
			int Cv, Cle;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			try
			{
				edbconfig.TEDBCatalog Cat = FCatalog;
				int ForEndA__5A2C_10 = 0;
				Cle = Cat.DefaultSchema.Views.Count - 1;
				Cv = ForEndA__5A2C_10;
				if (Cle >= Cv)
				{
					Cle++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Views[Cv].ObjectVisible(SessionManager.LastCurrentUser))
						{
							View = Cat.DefaultSchema.Views[Cv];
							NewRow.Initialize();
							NewRow.Values.Items[1].AsString = View.Name;
							if (!string.IsNullOrEmpty(View.Description))
							{
								NewRow.Values.Items[2].AsString = View.Description;
							}
							// Any user who can see a view gets its row, but the definition text is
							// filled only for administrators and the view's owner. For everyone
							// else item 3 is left unset.
							if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || object.Equals(View.Owner, SessionManager.LastCurrentUser))
							{
								NewRow.Values.Items[3].AsString = View.Definition.Expression;
							}
							NewRow.Values.Items[4].AsBoolean = View.Updateable;
							NewRow.Values.Items[5].AsBoolean = View.WithCheck;
							TableManager.Insert(NewRow.Values, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
						}
						Cv++;
					}
					while (!(Cv == Cle));
				}
			}
			finally
			{
				object TempObject;
				TempObject = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Lists privileges on visible views. It uses the same rules as the table privileges
		/// loader: null grantees are skipped, and a privilege is shown to administrators, to its
		/// direct grantee, or to holders of the role it was granted to.
		/// </summary>
		internal void LoadViewPrivilegesTable()
		{
			TEDBLocalSessionManager SessionManager = FSessionManager;
			int Vp, Cv;
			edbconfig.TEDBView View;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default, ForEndA__2;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			try
			{
				edbconfig.TEDBCatalog Cat = FCatalog;
				int ForEndA__2DF_10 = 0;
				ForEndA__2 = Cat.DefaultSchema.Views.Count - 1;
				Cv = ForEndA__2DF_10;
				if (ForEndA__2 >= Cv)
				{
					ForEndA__2++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Views[Cv].ObjectVisible(SessionManager.LastCurrentUser))
						{
							View = Cat.DefaultSchema.Views[Cv];
							int ForEndB__2I1F_23 = 0;
							int ForEndB = View.Privileges.Count - 1;
							Vp = ForEndB__2I1F_23;
							if (ForEndB >= Vp)
							{
								ForEndB++;
								do
								{
									if (View.Privileges[Vp].GrantedTo != null)
									{
										if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || object.Equals(View.Privileges[Vp].GrantedTo, SessionManager.LastCurrentUser) || View.Privileges[Vp].GrantedTo is TEDBRole && SessionManager.LastCurrentUser.HasBeenGrantedRole(View.Privileges[Vp].GrantedTo as TEDBRole))
										{
											edbconfig.TEDBPrivilege Privilege = View.Privileges[Vp];
											NewRow.Initialize();
											NewRow.Values.Items[1].AsString = Cat.DefaultSchema.Views[Cv].Name;
											NewRow.Values.Items[2].AsString = Privilege.Name;
											NewRow.Values.Items[3].AsString = Privilege.GrantedTo.Name;
											NewRow.Values.Items[4].AsString = Privilege.GrantedBy.Name;
											TableManager.Insert(NewRow.Values, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
										}
									}
									Vp++;
								}
								while (!(Vp == ForEndB));
							}
						}
						Cv++;
					}
					while (!(Cv == ForEndA__2));
				}
			}
			finally
			{
				object TempObject;
				TempObject = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Lists the non-hidden columns of each visible view. Each row holds the view and column
		/// names, the column's Origin in item 3, the type string and the size items, chosen from
		/// the data type codes exactly as for table columns. No description, compression,
		/// nullability or generation details are written for view columns.
		/// </summary>
		internal void LoadViewColumnsTable()
		{
			edbconfig.TEDBColumn Col;
			int Ce, Cs, Cle;
			edbconfig.TEDBView View;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default, ForEndA__2;
			TEDBLocalSessionManager SessionManager = FSessionManager;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			try
			{
				edbconfig.TEDBCatalog Cat = FCatalog;
				int ForEndA__2E6_10 = 0;
				ForEndA__2 = Cat.DefaultSchema.Views.Count - 1;
				Cs = ForEndA__2E6_10;
				if (ForEndA__2 >= Cs)
				{
					ForEndA__2++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Views[Cs].ObjectVisible(SessionManager.LastCurrentUser))
						{
							View = Cat.DefaultSchema.Views[Cs];
							int ForEndB__2J1I_23 = 0;
							Ce = View.Columns.Count - 1;
							Cle = ForEndB__2J1I_23;
							if (Ce >= Cle)
							{
								Ce++;
								do
								{
									if (!View.Columns[Cle].Hidden)
									{
										Col = View.Columns[Cle];
										NewRow.Initialize();
										NewRow.Values.Items[1].AsString = Cat.DefaultSchema.Views[Cs].Name;
										NewRow.Values.Items[2].AsString = Col.Name;
										NewRow.Values.Items[3].AsString = Col.Origin;
										NewRow.Values.Items[4].AsString = edbtypefunc.Units.edbtypefunc.DataTypeToString(Col.DataType, Col.SubType);
										if (Col.DataType >= 1 && Col.DataType < 3)
										{
											if (Col.DataType == 1)
											{
												NewRow.Values.Items[5].AsString = SessionManager.GetCollationName(Col.Collation);
											}
											NewRow.Values.Items[6].AsInteger = Col.Length;
										}
										else if (Col.DataType == 3 && Col.SubType == 150)
										{
											NewRow.Values.Items[5].AsString = SessionManager.GetCollationName(Col.Collation);
										}
										else if (Col.DataType >= 5 && Col.DataType < 8)
										{
											NewRow.Values.Items[8].AsInteger = Col.Scale;
										}
										else if (Col.DataType == 8)
										{
											NewRow.Values.Items[7].AsInteger = 16;
										}
										else if (Col.DataType == 9)
										{
											NewRow.Values.Items[7].AsInteger = 19;
											NewRow.Values.Items[8].AsInteger = Col.Scale;
										}
										TableManager.Insert(NewRow.Values, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
									}
									Cle++;
								}
								while (!(Cle == Ce));
							}
						}
						Cs++;
					}
					while (!(Cs == ForEndA__2));
				}
			}
			finally
			{
				object TempObject;
				TempObject = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Lists visible procedures, one row per procedure. Each row holds the name, description,
		/// implementation kind, definition, external module name and parameter count.
		/// Implementation type 0 is reported as "SQL" and 1 as "External". Any other value leaves
		/// items 3 to 5 unset.
		/// </summary>
		internal void LoadProceduresTable()
		{
			TEDBLocalSessionManager SessionManager = FSessionManager;
			edbconfig.TEDBProcedure Proc;
			int Cp, Cle;
			TEDBRowsetRow NewRow;
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			try
			{
				edbconfig.TEDBCatalog Cat = FCatalog;
				int ForEndA__7A2C_10 = 0;
				Cle = Cat.DefaultSchema.Procedures.Count - 1;
				Cp = ForEndA__7A2C_10;
				if (Cle >= Cp)
				{
					Cle++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Procedures[Cp].ObjectVisible(SessionManager.LastCurrentUser))
						{
							Proc = Cat.DefaultSchema.Procedures[Cp];
							NewRow.Initialize();
							NewRow.Values.Items[1].AsString = Proc.Name;
							if (!string.IsNullOrEmpty(Proc.Description))
							{
								NewRow.Values.Items[2].AsString = Proc.Description;
							}
							switch (Proc.ImplementationType)
							{
								case 0:
									NewRow.Values.Items[3].AsString = "SQL";
									// As with views, the definition is shown only to
									// administrators and the procedure's owner; other users get
									// the row without it.
									if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || object.Equals(Proc.Owner, SessionManager.LastCurrentUser))
									{
										NewRow.Values.Items[4].AsString = Proc.Definition.Expression;
									}
									break;
								case 1:
									NewRow.Values.Items[3].AsString = "External";
									if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || object.Equals(Proc.Owner, SessionManager.LastCurrentUser))
									{
										NewRow.Values.Items[4].AsString = Proc.Definition.Expression;
									}
									// Only external procedures carry a module name.
									NewRow.Values.Items[5].AsString = Proc.ModuleName;
									break;
							}
							// The parameter count is taken from the Params list, which can include
							// more than the arguments a caller passes.
							NewRow.Values.Items[6].AsInteger = Proc.Params.Count;
							TableManager.Insert(NewRow.Values, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
						}
						Cp++;
					}
					while (!(Cp == Cle));
				}
			}
			finally
			{
				object TempObject;
				TempObject = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Lists visible functions the same way as procedures and adds the result parameter's type.
		/// Items 7 to 10 hold the result's type string, its collation, its length and its scale.
		/// </summary>
		internal void LoadFunctionsTable()
		{
			int NumberOfInsertedRows = default, NumberOfUpdatedRows = default, NumberOfDeletedRows = default;
			edbconfig.TEDBFunction Func;
			TEDBLocalSessionManager SessionManager = FSessionManager;
			int Cf, Cle;
			TEDBRowsetRow NewRow;
			TEDBTableManager TableManager = FInformationTableManager;
			NewRow = TableManager.CreateNewRow();
			edbconfig.TEDBCatalog Cat;
			object TempObject;
			try
			{
				Cat = FCatalog;
				int ForEndA__9Y19_10 = 0;
				Cle = Cat.DefaultSchema.Functions.Count - 1;
				Cf = ForEndA__9Y19_10;
				if (Cle >= Cf)
				{
					Cle++;
					do
					{
						if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || Cat.DefaultSchema.Functions[Cf].ObjectVisible(SessionManager.LastCurrentUser))
						{
							Func = Cat.DefaultSchema.Functions[Cf];
							NewRow.Initialize();
							NewRow.Values.Items[1].AsString = Func.Name;
							if (!string.IsNullOrEmpty(Func.Description))
							{
								NewRow.Values.Items[2].AsString = Func.Description;
							}
							switch (Func.ImplementationType)
							{
								case 0:
									NewRow.Values.Items[3].AsString = "SQL";
									if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || object.Equals(Func.Owner, SessionManager.LastCurrentUser))
									{
										NewRow.Values.Items[4].AsString = Func.Definition.Expression;
									}
									break;
								case 1:
									NewRow.Values.Items[3].AsString = "External";
									if (SessionManager.AdministratorUser(SessionManager.LastCurrentUser) || object.Equals(Func.Owner, SessionManager.LastCurrentUser))
									{
										NewRow.Values.Items[4].AsString = Func.Definition.Expression;
									}
									NewRow.Values.Items[5].AsString = Func.ModuleName;
									break;
							}
							NewRow.Values.Items[6].AsInteger = Func.Params.Count;
							NewRow.Values.Items[7].AsString = edbtypefunc.Units.edbtypefunc.DataTypeToString(Func.ResultParam.DataType, Func.ResultParam.SubType);
							// The result branches follow the column rules in part only. Types 1
							// and 2 get a length, type 1 and type 3 with subtype 150 get a
							// collation, and only type 9 gets a scale. No branch writes a
							// precision, and types 5 to 8 write nothing beyond the type string.
							if (Func.ResultParam.DataType >= 1 && Func.ResultParam.DataType < 3)
							{
								if (Func.ResultParam.DataType == 1)
								{
									NewRow.Values.Items[8].AsString = SessionManager.GetCollationName(Func.ResultParam.Collation);
								}
								NewRow.Values.Items[9].AsInteger = Func.ResultParam.Length;
							}
							else if (Func.ResultParam.DataType == 3 && Func.ResultParam.SubType == 150)
							{
								NewRow.Values.Items[8].AsString = SessionManager.GetCollationName(Func.ResultParam.Collation);
							}
							else if (Func.ResultParam.DataType == 9)
							{
								NewRow.Values.Items[10].AsInteger = Func.ResultParam.Scale;
							}
							TableManager.Insert(NewRow.Values, ref NumberOfInsertedRows, ref NumberOfUpdatedRows, ref NumberOfDeletedRows, false);
						}
						Cf++;
					}
					while (!(Cf == Cle));
				}
			}
			finally
			{
				TempObject = NewRow;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewRow = TempObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Builds the default schema's BackupTables list, used by both Backup and Restore. The list
		/// holds the named tables, or every table when the names array is null or empty. It is
		/// sorted by ID and has duplicates removed. Each listed table is then locked for the
		/// transaction and has its backup offset and size cleared to zero.
		/// </summary>
		internal void SetupBackupTables([System.Runtime.InteropServices.In] string[] TableNames)
		{
			edbconfig.TEDBBaseTable Table;
			edbconfig.TEDBSchema Schema = FCatalog.DefaultSchema;
			Schema.BackupTables.Clear();
			int Ct, ForEndA__9;
			// A null array counts as empty, so it selects every table just as a zero-length array
			// does.
			if ((TableNames != null ? TableNames.Length : 0) > 0)
			{
				int ForEndA__18A_4 = 0;
				ForEndA__9 = (TableNames != null ? TableNames.Length : 0) - 1;
				Ct = ForEndA__18A_4;
				if (ForEndA__9 >= Ct)
				{
					ForEndA__9++;
					do
					{
						// Each name is looked up on behalf of the current user.
						Schema.BackupTables.Add(Schema.Tables.FindByName(TableNames[Ct], FSessionManager.CurrentUser, true));
						Ct++;
					}
					while (!(Ct == ForEndA__9));
				}
			}
			else
			{
				Schema.BackupTables.Assign(Schema.Tables);
			}
			// Sorting comes before duplicate removal. For example, the names B, A, B add three
			// entries, and after sorting by ID and removing duplicates two entries remain.
			Schema.BackupTables.SortByID();
			Schema.BackupTables.RemoveDuplicates();
			int ForEndA__C = Schema.BackupTables.Count - 1;
			Ct = 0;
			if (ForEndA__C >= Ct)
			{
				ForEndA__C++;
				do
				{
					Table = Schema.BackupTables[Ct];
					// A transaction lock is taken on each table listed here. BackupOffset and
					// BackupSize are reset to zero; Restore relies on that, because tables whose
					// size stays zero are skipped.
					Table.Lock(edbconfig.TEDBLockType.ltTransaction);
					Table.BackupOffset = 0;
					Table.BackupSize = 0;
					Ct++;
				}
				while (!(Ct == ForEndA__C));
			}

		}

		/// <summary>
		/// Evaluator created in the constructor for this manager. Migrate uses it to evaluate
		/// parameter expressions.
		/// </summary>
		protected internal TEDBDatabaseEvaluator Evaluator
		{
			get
			{
				TEDBDatabaseEvaluator Result = FEvaluator;
				return Result;
			}
		}

		/// <summary>
		/// Removes every privilege held by an authorization on every table in the default schema
		/// and on the database itself. It works inside one catalog update while the database is
		/// opened with an exclusive lock. When the authorization is a user, that user's ownership
		/// is also removed; roles only lose privileges.
		/// </summary>
		protected internal void RevokePrivileges(edbconfig.TEDBAuthorization Authorization)
		{
			// The matching Close(false) in the finally block keeps the use count balanced whether
			// the revoke succeeds or fails.
			Open(edbconfig.TEDBLockType.ltExclusive);
			try
			{
				int ForEndA__F, Ct;
				edbconfig.TEDBBaseTable Table;
				TEDBCatalogManager CatalogManager = FCatalogManager;
				CatalogManager.BeginUpdate();
				try
				{
					edbconfig.TEDBSchema Schema = CatalogManager.FCatalog.DefaultSchema;
					int ForEndA__28A_2 = 0;
					ForEndA__F = Schema.Tables.Count - 1;
					Ct = ForEndA__28A_2;
					if (ForEndA__F >= Ct)
					{
						ForEndA__F++;
						do
						{
							Table = Schema.Tables[Ct];
							Table.RevokeAllPrivileges(Authorization);
							if (Authorization is edbconfig.TEDBUser)
							{
								Table.RemoveOwner(Authorization as edbconfig.TEDBUser);
							}
							Ct++;
						}
						while (!(Ct == ForEndA__F));
					}

					FDatabase.RevokeAllPrivileges(Authorization);
					if (Authorization is edbconfig.TEDBUser)
					{
						FDatabase.RemoveOwner(Authorization as edbconfig.TEDBUser);
					}
					// EndUpdate is inside the try block, so a failure while saving the catalog
					// also leads to CancelUpdate before the exception is rethrown.
					CatalogManager.EndUpdate();
				}
				catch (System.Exception)
				{
					CatalogManager.CancelUpdate();
					throw;
				}
			}
			finally
			{
				Close(false);
			}
		}

		/// <summary>
		/// Always throws an exception with code 1303. The message names the database's type, the
		/// database's name and the given message.
		/// </summary>
		protected internal void UnpublishError([System.Runtime.InteropServices.In] string ErrorMsg)
		{
			throw new edberror.EEDBException(1303, edbstring.Units.edbstring.FormatString("Error unpublishing the %s %s (%s)", new[] {FDatabase.TypeName, FDatabase.Name, ErrorMsg}));
		}

		/// <summary>
		/// Opens a manager for a base table or a view, found by schema and name while a catalog
		/// read is held. Base tables go through FTableManagers and views through FViewManagers,
		/// with a shared lock or, when asked, an exclusive one. Any other kind of object gives
		/// null.
		/// </summary>
		protected internal TEDBVirtualTableManager OpenTableManager([System.Runtime.InteropServices.In] string SchemaName, [System.Runtime.InteropServices.In] string TableName, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenExclusive)
		{
			TEDBVirtualTableManager Result;
			TEDBCatalogManager CatalogManager = FCatalogManager;
			CatalogManager.BeginRead();
			edbconfig.TEDBVirtualTable Table;
			try
			{
				edbconfig.TEDBSchema Schema = GetSchema(SchemaName);
				Table = CatalogManager.Catalog.FindVirtualTable(Schema, TableName, FSessionManager.CurrentUser, true, true);
				if (Table is edbconfig.TEDBBaseTable)
				{
					edbconfig.TEDBBaseTable BaseTable = Table as edbconfig.TEDBBaseTable;
					// A table that is not already read-only takes the database's read-only flag,
					// so every table of a read-only database opens read-only. A table already
					// marked read-only is never made writable here.
					if (BaseTable.ReadOnly == false)
					{
						BaseTable.ReadOnly = FDatabase.ReadOnly;
					}
					if (OpenExclusive)
					{
						Result = FTableManagers.Open(BaseTable, edbconfig.TEDBLockType.ltExclusive) as TEDBTableManager;
					}
					else
					{
						Result = FTableManagers.Open(BaseTable, edbconfig.TEDBLockType.ltShared) as TEDBTableManager;
					}
					// After the manager is opened it checks for catalog changes, then the read
					// lock on the object is released.
					Result.CheckForChanges(true);
					Result.UnlockObject(edbconfig.TEDBLockType.ltRead);
				}
				else if (Table is edbconfig.TEDBView)
				{
					edbconfig.TEDBView View = Table as edbconfig.TEDBView;
					if (OpenExclusive)
					{
						Result = FViewManagers.Open(View, edbconfig.TEDBLockType.ltExclusive) as TEDBViewManager;
					}
					else
					{
						Result = FViewManagers.Open(View, edbconfig.TEDBLockType.ltShared) as TEDBViewManager;
					}
					Result.CheckForChanges(true);
					Result.UnlockObject(edbconfig.TEDBLockType.ltRead);
				}
				else
				{
					Result = null;
				}
			}
			finally
			{
				// The catalog read ends in the finally block, so it ends even when the lookup or
				// the open fails.
				CatalogManager.EndRead();
			}
			return Result;
		}

		/// <summary>
		/// Builds a new catalog for the database and links the two, then creates the lock manager
		/// and the catalog manager and assigns their file names from session settings. The catalog
		/// manager's change and save callbacks are wired to this manager. The evaluator and the
		/// table, view and routine manager collections are created last, each bound to this
		/// manager. No file is opened here; Open does that.
		/// </summary>
		public TEDBLocalDatabaseManager(edbconfig.TEDBDatabaseContainer DatabaseToManage, edbfilemgr.TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse)
		{
			FDatabase = DatabaseToManage;
			FDatabaseID = FDatabase.ID;
			FFileManager = FileManagerToUse;
			FSessionManager = SessionManagerToUse;
			// The catalog is created from the database's configuration and mirrors the database's
			// name, system flag and temporary flag. It is then attached as FDatabase.Catalog.
			FCatalog = new edbconfig.TEDBCatalog(FDatabase.Config);
			FCatalog.Parent = FDatabase;
			FCatalog.Name = FDatabase.Name;
			FCatalog.SystemObject = FDatabase.SystemObject;
			FCatalog.Temporary = FDatabase.Temporary;
			FDatabase.Catalog = FCatalog;
			FLockManager = new TEDBDatabaseLockManager(FDatabase, FileManagerToUse, this);
			TEDBCatalogManager CatalogManager;
			TEDBDatabaseLockManager LockManager = FLockManager;
			// The lock file name is the catalog name from settings plus the lock extension.
			LockManager.FileName = FSessionManager.Settings.CatalogName + FSessionManager.Settings.LockExtension;
			// Database locks use the same session slot as the session's own lock manager.
			LockManager.SessionLockSlot = FSessionManager.LockManager.SessionLockSlot;
			FCatalogManager = new TEDBCatalogManager(FCatalog, FLockManager, FileManagerToUse, this);
			CatalogManager = FCatalogManager;
			CatalogManager.Initialize();
			// The catalog file name is CatalogName plus CatalogExtension, and the copy file name
			// adds CopyExtension to that whole name.
			CatalogManager.FileName = FSessionManager.Settings.CatalogName + FSessionManager.Settings.CatalogExtension;
			CatalogManager.CopyFileName = CatalogManager.FileName + FSessionManager.Settings.CopyExtension;
			CatalogManager.ConfigObjectChanged = CatalogChanged;
			CatalogManager.OnSaveConfigObject = SaveCatalog;
			FEvaluator = new TEDBDatabaseEvaluator(this);
			FTableManagers = new TEDBTableManagers(this);
			FViewManagers = new TEDBViewManagers(this);
			FRoutineManagers = new TEDBRoutineManagers(this);
		}

		/// <summary>
		/// Tears down in reverse order of construction. First it force-closes the database, then
		/// frees the routine, view and table manager collections, the evaluator, the catalog
		/// manager and the lock manager, and finally the catalog. Disposed_ makes a second call do
		/// nothing.
		/// </summary>
		public override void Dispose()
		{
			if (Disposed_ == false)
			{
				// A forced close runs the full teardown even if other Open calls are still
				// outstanding.
				Close(true);
				object TempObject;
				TempObject = FRoutineManagers;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				FRoutineManagers = TempObject as TEDBRoutineManagers;
				TempObject = FViewManagers;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				FViewManagers = TempObject as TEDBViewManagers;
				TempObject = FTableManagers;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				FTableManagers = TempObject as TEDBTableManagers;
				TempObject = FEvaluator;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				FEvaluator = TempObject as TEDBDatabaseEvaluator;
				TempObject = FCatalogManager;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				FCatalogManager = TempObject as TEDBCatalogManager;
				TempObject = FLockManager;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				FLockManager = TempObject as TEDBDatabaseLockManager;
				// The database is detached from the catalog before the catalog is freed.
				if (FDatabase != null)
				{
					FDatabase.Catalog = null;
				}
				TempObject = FCatalog;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				FCatalog = TempObject as edbconfig.TEDBCatalog;
				base.Dispose();
				Disposed_ = true;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public TEDBLocalSessionManager SessionManager
		{
			get
			{
				TEDBLocalSessionManager Result = FSessionManager;
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public edbconfig.TEDBDatabaseContainer Database
		{
			get
			{
				edbconfig.TEDBDatabaseContainer Result = FDatabase;
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public edbconfig.TEDBCatalog Catalog
		{
			get
			{
				edbconfig.TEDBCatalog Result = FCatalog;
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBDatabaseLockManager LockManager
		{
			get
			{
				TEDBDatabaseLockManager Result = FLockManager;
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public edbfilemgr.TEDBFileManager FileManager
		{
			get
			{
				edbfilemgr.TEDBFileManager Result = FFileManager;
				return Result;
			}
		}

		[System.ComponentModel.Browsable(false)]
		public TEDBCatalogManager CatalogManager
		{
			get
			{
				TEDBCatalogManager Result = FCatalogManager;
				return Result;
			}
		}

		/// <summary>
		/// Returns false without contacting the lock manager when the lock type is ltNone.
		/// Otherwise it returns whatever the lock manager's LockObject reports for the database.
		/// </summary>
		public bool LockDatabase(edbconfig.TEDBLockType DatabaseLockType)
		{
			bool Result = false;
			if (DatabaseLockType != edbconfig.TEDBLockType.ltNone)
			{
				Result = FLockManager.LockObject(FDatabase, DatabaseLockType);
			}
			return Result;
		}

		/// <summary>
		/// ltNone is ignored here as well, so callers can pass the same lock type to LockDatabase
		/// and UnlockDatabase.
		/// </summary>
		public void UnlockDatabase(edbconfig.TEDBLockType DatabaseLockType)
		{
			if (DatabaseLockType != edbconfig.TEDBLockType.ltNone)
			{
				FLockManager.UnlockObject(FDatabase, DatabaseLockType);
			}
		}

		/// <summary>
		/// Opens the database for one more user. On every call it creates the database path if
		/// needed, opens the lock and catalog managers, and takes the requested database lock. Only
		/// the first open, while Opened is false, copies the catalog's read-only flag, registers
		/// the information schema and runs the base Open. The use count rises only after all of
		/// this succeeds.
		/// </summary>
		public override void Open([System.Runtime.InteropServices.DefaultParameterValue(edbconfig.TEDBLockType.ltNone)] edbconfig.TEDBLockType DatabaseLockType)
		{
			if (FFileManager.PathExists(FDatabase.Path) == false)
			{
				FFileManager.CreatePath(FDatabase.Path);
			}
			FLockManager.Open();
			FCatalogManager.Open();
			try
			{
				LockDatabase(DatabaseLockType);
				if (Opened == false)
				{
					try
					{
						// A database not already read-only becomes read-only when its stored
						// catalog is; a database already read-only stays so.
						if (FDatabase.ReadOnly == false)
						{
							FDatabase.ReadOnly = FDatabase.Catalog.ReadOnly;
						}
						if (FInformationSchemaCreated == false)
						{
							CreateInformationSchema();
							FInformationSchemaCreated = true;
						}
						base.Open(DatabaseLockType);
					}
					catch (System.Exception)
					{
						// If the first open fails after the database lock was taken, that lock is
						// released before the exception leaves the inner block.
						UnlockDatabase(DatabaseLockType);
						throw;
					}
				}
				// FUseCount counts successful opens only, so each Close(false) must match one Open
				// that returned normally.
				FUseCount++;
			}
			catch (System.Exception)
			{
				// If no earlier open is still active, the lock and catalog managers opened at the
				// top are closed again. A failed first open therefore leaves them closed, while a
				// failed later open leaves them running for the users already connected.
				if (FUseCount == 0)
				{
					FCatalogManager.Close();
					FLockManager.Close();
				}
				throw;
			}
		}

		/// <summary>
		/// Ends one use of the database, or all uses when ForceClose is true, and does nothing if
		/// the database is not opened or a close is already running. At full teardown it rolls back
		/// any open transaction, resets and closes the routine, view and table managers, drops
		/// temporary views and tables, and releases the database lock. The catalog and lock
		/// managers are then closed. Exceptions are passed to the session with code 34 and
		/// rethrown.
		/// </summary>
		public override void Close([System.Runtime.InteropServices.DefaultParameterValue(false)] bool ForceClose)
		{
			if (FClosing == false)
			{
				FClosing = true;
				try
				{
					if (Opened)
					{
						try
						{
							// A forced close does not decrement; it tears down regardless of the
							// count.
							if (ForceClose == false && FUseCount > 0)
							{
								FUseCount--;
							}
							// For example, after two opens the count is 2. The first Close(false)
							// lowers it to 1 and returns, and the second lowers it to 0 and tears
							// down. Close(true) tears down at once and the count is reset to 0
							// below.
							if (ForceClose || FUseCount == 0)
							{
								// An open transaction is rolled back first, so closing never
								// leaves a transaction behind.
								if ((FDatabase.ObjectState & edbconfig.TEDBObjectStates.osInTransaction) != 0)
								{
									Rollback();
								}
								try
								{
									try
									{
										// All managers are reset before the base close, and closed
										// after it. Temporary views are dropped after the view
										// managers close and temporary tables after the table
										// managers close.
										FRoutineManagers.ResetAll();
										FViewManagers.ResetAll();
										FTableManagers.ResetAll();
										base.Close(false);
										FRoutineManagers.CloseAll();
										FViewManagers.CloseAll();
										DropAllTemporaryViews();
										FTableManagers.CloseAll();
										DropAllTemporaryTables();
									}
									finally
									{
										// The database lock is released only if the lock manager
										// is still open. The exclusive lock is released when the
										// database holds it; otherwise the shared lock is.
										if (FLockManager.Opened)
										{
											if ((FDatabase.LockState & edbconfig.TEDBLockStates.lsExclusiveLocked) != 0)
											{
												UnlockDatabase(edbconfig.TEDBLockType.ltExclusive);
											}
											else
											{
												UnlockDatabase(edbconfig.TEDBLockType.ltShared);
											}
										}
									}
								}
								finally
								{
									// These run even if teardown fails, so the catalog and lock
									// managers are always closed and the count is reset to zero
									// after a teardown attempt.
									FCatalogManager.Close();
									FLockManager.Close();
									FUseCount = 0;
								}
							}
						}
						catch (System.Exception E)
						{
							System.Exception ExceptionAddr = E;
							FSessionManager.HandleException(ExceptionAddr, 34);
							throw;
						}
					}
				}
				finally
				{
					FClosing = false;
				}
			}
		}

		/// <summary>
		/// Deletes the database when its path exists. It opens the lock and catalog managers and
		/// takes an exclusive database lock. Unless KeepContents is true, it drops every table's
		/// files and removes all tables, views, procedures and functions from the catalog, and then
		/// drops the catalog and lock files. With KeepContents true, the lock is only taken and
		/// released, and nothing is removed.
		/// </summary>
		public virtual void Drop([System.Runtime.InteropServices.DefaultParameterValue(false)] bool KeepContents)
		{
			if (FFileManager.PathExists(FDatabase.Path))
			{
				FLockManager.Open();
				FCatalogManager.Open();
				LockDatabase(edbconfig.TEDBLockType.ltExclusive);
				try
				{
					if (KeepContents == false)
					{
						int Count;
						edbconfig.TEDBSchema Schema = FCatalog.DefaultSchema;
						Count = Schema.Tables.Count - 1;
						TEDBTableManager TableManager;
						edbconfig.TEDBBaseTable Table;
						if (Count >= 0)
						{
							// Each list is walked from its last index down to 0, so Delete(Count)
							// never shifts the position of an entry still to be visited. With 3
							// tables Count runs 2, 1, 0 and stops at -1.
							do
							{
								Table = Schema.Tables[Count];
								// Tables are the only objects with data files. Each is dropped
								// through its manager, deleted from the schema, removed from the
								// manager collection, and freed.
								TableManager = FTableManagers.Get(Table) as TEDBTableManager;
								TableManager.Drop();
								Schema.Tables.Delete(Count);
								FTableManagers.Remove(Table);
								object TempObject;
								TempObject = Table;
								edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
								Table = TempObject as edbconfig.TEDBBaseTable;
								Count--;
							}
							while (!(Count == -1));
						}
						// Views, procedures and functions have no managers here; they are only
						// deleted from the catalog and freed.
						Count = Schema.Views.Count - 1;
						edbconfig.TEDBView View;
						if (Count >= 0)
						{
							do
							{
								View = Schema.Views[Count];
								Schema.Views.Delete(Count);
								object TempObject1;
								TempObject1 = View;
								edbcommon.Units.edbcommon.FreeAndNil(ref TempObject1);
								View = TempObject1 as edbconfig.TEDBView;
								Count--;
							}
							while (!(Count == -1));
						}
						Count = Schema.Procedures.Count - 1;
						edbconfig.TEDBProcedure Procedure;
						if (Count >= 0)
						{
							do
							{
								Procedure = Schema.Procedures[Count];
								Schema.Procedures.Delete(Count);
								object TempObject2;
								TempObject2 = Procedure;
								edbcommon.Units.edbcommon.FreeAndNil(ref TempObject2);
								Procedure = TempObject2 as edbconfig.TEDBProcedure;
								Count--;
							}
							while (!(Count == -1));
						}
						Count = Schema.Functions.Count - 1;
						edbconfig.TEDBFunction Function;
						if (Count >= 0)
						{
							do
							{
								Function = Schema.Functions[Count];
								Schema.Functions.Delete(Count);
								object TempObject3;
								TempObject3 = Function;
								edbcommon.Units.edbcommon.FreeAndNil(ref TempObject3);
								Function = TempObject3 as edbconfig.TEDBFunction;
								Count--;
							}
							while (!(Count == -1));
						}
					}
				}
				finally
				{
					UnlockDatabase(edbconfig.TEDBLockType.ltExclusive);
					// The catalog and lock files are dropped in the finally block after the
					// exclusive lock is released, so a failure while removing objects still drops
					// them when KeepContents is false.
					if (KeepContents == false)
					{
						FCatalogManager.Drop();
						FLockManager.Drop();
					}
				}
			}
		}

		/// <summary>
		/// Writes a backup file holding a header and the data of the selected tables. The caller
		/// must have privilege 8 on the database and no open transaction. The header is written
		/// twice: first with placeholder sizes and offsets to reserve its space, then, after every
		/// table has been written, again at file position 0 with the real values. Returns false
		/// when a table backup reports failure, and the partial file is deleted in that case.
		/// </summary>
		public bool Backup([System.Runtime.InteropServices.In] string BackupName, [System.Runtime.InteropServices.In] string BackupLocation, [System.Runtime.InteropServices.In] string[] TablesToBackup, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue("")] string BackupDescription, [System.Runtime.InteropServices.DefaultParameterValue(6)] int BackupCompression, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool BackupCatalog)
		{
			int ForEndA__15, Ct;
			edbconfig.TEDBSchema Schema, Schema2;
			TEDBTableManager TableManager;
			bool Result = true;
			TEDBLocalSessionManager PrivSessionManager = FSessionManager;
			edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
			int PrivRequired = 8;
			PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("BACKUP DATABASE %s", new[] {FDatabase.Name}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("BACKUP DATABASE %s", new[] {FDatabase.Name}));
			// The database is opened exclusively and transaction-locked for the whole backup. Both
			// are released by the finally blocks at the end.
			Open(edbconfig.TEDBLockType.ltExclusive);
			try
			{
				LockDatabase(edbconfig.TEDBLockType.ltTransaction);
				try
				{
					SetupBackupTables(TablesToBackup);
					long CreationDate = edbdatetime.Units.edbdatetime.CurrentTimeStamp(false);
					TEDBLocalSessionManager FileSessionManager = FSessionManager;
					// The file path is BackupLocation with a trailing backslash, followed by
					// BackupName given the backup extension if it lacks one.
					edbfilemgr.TEDBFileStream BackupFile = FileSessionManager.ConfigFileManager.CreateFile(edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(BackupLocation) + edbfilemgr.Units.edbfilemgr.EnsureFileExt(BackupName, "", FileSessionManager.Settings.BackupExtension), true, false, false);
					try
					{
						// The header is built in memory so its byte count is known before it is
						// written to the file.
						edbcommon.TEDBMemoryStream HeaderStream = new edbcommon.TEDBMemoryStream();
						try
						{
							FSessionManager.Settings.SignatureDigest.Save(HeaderStream);
							HeaderStream.WriteString(BackupDescription, 0, false);
							HeaderStream.WriteString(FDatabase.Name, 0, false);
							// Only non-system databases record their path; system databases write
							// an empty string in its place.
							if (!(FDatabase.SystemObject))
							{
								HeaderStream.WriteString(FDatabase.Path, 0, false);
							}
							else
							{
								HeaderStream.WriteString("", 0, false);
							}
							HeaderStream.WriteLargeInt(CreationDate);
							HeaderStream.WriteString(FSessionManager.CurrentUser.Name, 0, false);
							HeaderStream.WriteInteger(BackupCompression);
							HeaderStream.WriteBoolean(BackupCatalog);
							// Placeholder for the catalog size. The second header pass writes the
							// real CatalogBackupSize here.
							HeaderStream.WriteInteger(0);
							int CatalogBackupSize;
							if (BackupCatalog)
							{
								// The catalog's size is measured from stream positions. For
								// example, if the position is 120 before the save and 620 after
								// it, CatalogBackupSize is 500.
								int CatalogPosition = HeaderStream.Position;
								// The catalog is stamped with the engine version before it is
								// saved into the header.
								FCatalog.Version = FSessionManager.EngineManager.Version;
								FCatalog.Save(HeaderStream);
								CatalogBackupSize = HeaderStream.Position - CatalogPosition;
							}
							else
							{
								CatalogBackupSize = 0;
							}
							Schema = FCatalog.DefaultSchema;
							int RestoreTableCount;
							RestoreTableCount = Schema.BackupTables.Count;
							// On this first pass every table entry carries the zero offset and
							// size set by SetupBackupTables. Only their space in the header is
							// reserved here.
							HeaderStream.WriteInteger(RestoreTableCount);
							int ForEndA__15C_4 = 0;
							ForEndA__15 = Schema.BackupTables.Count - 1;
							Ct = ForEndA__15C_4;
							if (ForEndA__15 >= Ct)
							{
								ForEndA__15++;
								do
								{
									HeaderStream.WriteString(Schema.BackupTables[Ct].Name, 0, false);
									HeaderStream.WriteInteger(Schema.BackupTables[Ct].Version);
									HeaderStream.WriteLargeInt(Schema.BackupTables[Ct].BackupOffset);
									HeaderStream.WriteLargeInt(Schema.BackupTables[Ct].BackupSize);
									Ct++;
								}
								while (!(Ct == ForEndA__15));
							}

							// The file starts with the header's byte count followed by the header
							// itself. Table data is appended after these bytes.
							HeaderStream.Position = 0;
							BackupFile.Position = 0;
							int DataSize = (int)HeaderStream.Size;
							BackupFile.WriteInteger(DataSize);
							int HeaderBytesCopied;
							HeaderBytesCopied = HeaderStream.CopyToStream(BackupFile, 0);
							// A short copy raises a backup error instead of leaving a truncated
							// header behind.
							if (HeaderBytesCopied != DataSize)
							{
								BackupError("Error writing the header to the backup");
							}
							Schema = FCatalog.DefaultSchema;
							int ForEndA__16 = 0;
							ForEndA__15 = Schema.BackupTables.Count - 1;
							Ct = ForEndA__16;
							if (ForEndA__15 >= Ct)
							{
								ForEndA__15++;
								do
								{
									// Each table is opened shared and its starting file position
									// is recorded as BackupOffset before its data is written.
									TableManager = FTableManagers.Open(Schema.BackupTables[Ct], edbconfig.TEDBLockType.ltShared) as TEDBTableManager;
									try
									{
										Schema.BackupTables[Ct].BackupOffset = BackupFile.Position;
										Result = TableManager.Backup(BackupFile, BackupCompression);
										if (Result == false)
										{
											// An early return still runs every finally block: the
											// table manager is closed, the streams are freed, the
											// partial file is deleted because Result is false, and
											// the lock and the open are released.
											return Result;
										}
										// The table manager's Size is recorded as the amount of
										// data written for this table.
										Schema.BackupTables[Ct].BackupSize = TableManager.Size;
									}
									finally
									{
										TableManager.Close(false);
									}
									Ct++;
								}
								while (!(Ct == ForEndA__15));
							}

							// Second header pass. The same fields are written again, in the same
							// order, from the start of the memory stream, with the real catalog
							// size and each table's recorded offset and size. The result is then
							// written over the first header at file position 0.
							HeaderStream.Position = 0;
							FSessionManager.Settings.SignatureDigest.Save(HeaderStream);
							HeaderStream.WriteString(BackupDescription, 0, false);
							HeaderStream.WriteString(FDatabase.Name, 0, false);
							if (!(FDatabase.SystemObject))
							{
								HeaderStream.WriteString(FDatabase.Path, 0, false);
							}
							else
							{
								HeaderStream.WriteString("", 0, false);
							}
							HeaderStream.WriteLargeInt(CreationDate);
							HeaderStream.WriteString(FSessionManager.CurrentUser.Name, 0, false);
							HeaderStream.WriteInteger(BackupCompression);
							HeaderStream.WriteBoolean(BackupCatalog);
							HeaderStream.WriteInteger(CatalogBackupSize);
							if (BackupCatalog)
							{
								FCatalog.Save(HeaderStream);
							}
							Schema2 = FCatalog.DefaultSchema;
							RestoreTableCount = Schema2.BackupTables.Count;
							HeaderStream.WriteInteger(RestoreTableCount);
							int ForEndA__16P31 = 0;
							int ForEndA__16P31E = Schema2.BackupTables.Count - 1;
							Ct = ForEndA__16P31;
							if (ForEndA__16P31E >= Ct)
							{
								ForEndA__16P31E++;
								do
								{
									HeaderStream.WriteString(Schema2.BackupTables[Ct].Name, 0, false);
									HeaderStream.WriteInteger(Schema2.BackupTables[Ct].Version);
									HeaderStream.WriteLargeInt(Schema2.BackupTables[Ct].BackupOffset);
									HeaderStream.WriteLargeInt(Schema2.BackupTables[Ct].BackupSize);
									Ct++;
								}
								while (!(Ct == ForEndA__16P31E));
							}

							HeaderStream.Position = 0;
							BackupFile.Position = 0;
							DataSize = (int)HeaderStream.Size;
							BackupFile.WriteInteger(DataSize);
							HeaderBytesCopied = HeaderStream.CopyToStream(BackupFile, 0);
							if (HeaderBytesCopied != DataSize)
							{
								BackupError("Error writing the header to the backup");
							}
						}
						finally
						{
							object TempObject;
							TempObject = HeaderStream;
							edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
							HeaderStream = TempObject as edbcommon.TEDBMemoryStream;
						}
					}
					finally
					{
						object TempObject1;
						TempObject1 = BackupFile;
						edbcommon.Units.edbcommon.FreeAndNil(ref TempObject1);
						BackupFile = TempObject1 as edbfilemgr.TEDBFileStream;
						// A failed backup deletes the file it created, after the file stream has
						// been freed.
						if (Result == false)
						{
							TEDBLocalSessionManager CleanupSessionManager = FSessionManager;
							CleanupSessionManager.ConfigFileManager.DeleteFile(edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(BackupLocation) + edbfilemgr.Units.edbfilemgr.EnsureFileExt(BackupName, "", CleanupSessionManager.Settings.BackupExtension));
						}
					}
				}
				finally
				{
					UnlockDatabase(edbconfig.TEDBLockType.ltTransaction);
				}
			}
			finally
			{
				Close(false);
			}
			return Result;
		}

		/// <summary>
		/// Restores tables, and optionally the catalog, from a backup written by Backup. The caller
		/// must have privilege 9 and no open transaction. The header's signature must match the
		/// session's signature digest. Each selected table found in the backup must have the same
		/// version as in the catalog; its current files are then replaced with the backup data.
		/// Returns false when a table restore reports failure.
		/// </summary>
		public bool Restore([System.Runtime.InteropServices.In] string BackupName, [System.Runtime.InteropServices.In] string BackupLocation, [System.Runtime.InteropServices.In] string[] TablesToRestore, [System.Runtime.InteropServices.DefaultParameterValue(true)] bool RestoreCatalog)
		{
			int DataSize = default;
			string BackupDescr = default, BackupDbName = default, BackupDbPath = default, BackupUserName = default, BackupTableName = default;
			int RestoreTableCount, BackupCompression, ForEndA__15, Ct;
			edbconfig.TEDBBaseTable Table;
			edbconfig.TEDBSchema Schema;
			TEDBTableManager TableManager;
			bool Result = true;
			TEDBLocalSessionManager PrivSessionManager = FSessionManager;
			edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
			int PrivRequired = 9;
			PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("RESTORE DATABASE %s", new[] {FDatabase.Name}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("RESTORE DATABASE %s", new[] {FDatabase.Name}));
			// Naming individual tables while also restoring the catalog is rejected before
			// anything is opened.
			if (TablesToRestore != null)
			{
				if ((TablesToRestore != null ? TablesToRestore.Length : 0) > 0)
				{
					if (RestoreCatalog)
					{
						RestoreError("Restoration of individual tables is not permitted when also restoring the database catalog");
					}
				}
			}
			// A catalog restore opens the database with ltTransactionExclusive, while a table-only
			// restore uses ltExclusive. Both then take a transaction lock.
			if (RestoreCatalog)
			{
				Open(edbconfig.TEDBLockType.ltTransactionExclusive);
			}
			else
			{
				Open(edbconfig.TEDBLockType.ltExclusive);
			}
			try
			{
				LockDatabase(edbconfig.TEDBLockType.ltTransaction);
				try
				{
					TEDBLocalSessionManager FileSessionManager = FSessionManager;
					edbfilemgr.TEDBFileStream BackupFile = FileSessionManager.ConfigFileManager.OpenFile(edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(BackupLocation) + edbfilemgr.Units.edbfilemgr.EnsureFileExt(BackupName, "", FileSessionManager.Settings.BackupExtension), true, true, false);
					try
					{
						edbcommon.TEDBMemoryStream HeaderStream = new edbcommon.TEDBMemoryStream();
						try
						{
							HeaderStream.Position = 0;
							// The header size comes first in the file; exactly that many bytes are
							// copied into memory before any field is read.
							BackupFile.ReadInteger(ref DataSize);
							HeaderStream.Size = DataSize;
							int HeaderBytesCopied;
							HeaderBytesCopied = HeaderStream.CopyFromStream(BackupFile, DataSize);
							if (HeaderBytesCopied != DataSize)
							{
								RestoreError("Error reading the header from the backup");
							}
							HeaderStream.Position = 0;
							edbcommon.TEDBDigest BackupSignature = new edbcommon.TEDBDigest();
							try
							{
								// The signature is loaded into its own digest and compared with
								// the session's; a mismatch raises a restore error.
								BackupSignature.Load(HeaderStream);
								if (BackupSignature.Compare(FSessionManager.Settings.SignatureDigest) == false)
								{
									RestoreError("Invalid backup header signature");
								}
							}
							finally
							{
								object TempObject;
								TempObject = BackupSignature;
								edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
								BackupSignature = TempObject as edbcommon.TEDBDigest;
							}
							HeaderStream.ReadString(ref BackupDescr, false);
							HeaderStream.ReadString(ref BackupDbName, false);
							HeaderStream.ReadString(ref BackupDbPath, false);
							// The creation timestamp is read only to move past it; its value is
							// not used.
							HeaderStream.ReadLargeInt();
							HeaderStream.ReadString(ref BackupUserName, false);
							BackupCompression = HeaderStream.ReadInteger();
							bool HasCatalog;
							HasCatalog = HeaderStream.ReadBoolean();
							int CatalogBackupSize;
							CatalogBackupSize = HeaderStream.ReadInteger();
							// A catalog restore needs a backup that contains a catalog, and it
							// loads the catalog inside a catalog update marked modified. Without a
							// catalog restore, the stored catalog bytes are skipped using
							// CatalogBackupSize. This is why Backup records that size.
							if (RestoreCatalog)
							{
								if (HasCatalog == false)
								{
									RestoreError("Cannot restore the catalog, the backup does not contain a catalog");
								}
								TEDBCatalogManager CatalogManager = FCatalogManager;
								CatalogManager.BeginUpdate();
								try
								{
									CatalogManager.FCatalog.Load(HeaderStream);
									CatalogManager.FCatalog.Modified = true;
									CatalogManager.EndUpdate();
								}
								catch (System.Exception)
								{
									CatalogManager.CancelUpdate();
									throw;
								}
							}
							else
							{
								HeaderStream.Seek(CatalogBackupSize, edbcommon.TEDBStreamOrigin.soFromCurrent);
							}
							// SetupBackupTables zeroes every selected table's size. Tables that
							// are not selected, or selected but absent from the backup, therefore
							// keep size zero and are skipped below.
							SetupBackupTables(TablesToRestore);
							Schema = FCatalog.DefaultSchema;
							RestoreTableCount = HeaderStream.ReadInteger();
							int ForEndA__15S42 = 0;
							ForEndA__15 = RestoreTableCount - 1;
							Ct = ForEndA__15S42;
							if (ForEndA__15 >= Ct)
							{
								ForEndA__15++;
								do
								{
									HeaderStream.ReadString(ref BackupTableName, false);
									int BackupTableVersion;
									BackupTableVersion = HeaderStream.ReadInteger();
									long BackupTableOffset, BackupTableSize;
									BackupTableOffset = HeaderStream.ReadLargeInt();
									BackupTableSize = HeaderStream.ReadLargeInt();
									// Every table entry in the header is read so the stream stays
									// aligned. Entries whose table is not in BackupTables are read
									// and ignored.
									Table = Schema.BackupTables.FindByName(BackupTableName, false) as edbconfig.TEDBBaseTable;
									if (Table != null)
									{
										// A version mismatch raises a restore error; the table is
										// not restored.
										if (Table.Version != BackupTableVersion)
										{
											RestoreError(edbstring.Units.edbstring.FormatString("The %s %s version in the backup does not match the version in the database catalog", new[] {Table.TypeName, Table.Name}));
										}
										Table.BackupOffset = BackupTableOffset;
										Table.BackupSize = BackupTableSize;
									}
									Ct++;
								}
								while (!(Ct == ForEndA__15));
							}

							int ForEndA__15u43 = 0;
							ForEndA__15 = Schema.BackupTables.Count - 1;
							Ct = ForEndA__15u43;
							if (ForEndA__15 >= Ct)
							{
								ForEndA__15++;
								do
								{
									// Only tables given a nonzero size by the header entries are
									// restored.
									if (Schema.BackupTables[Ct].BackupSize != 0)
									{
										TableManager = FTableManagers.Get(Schema.BackupTables[Ct]) as TEDBTableManager;
										// The table manager's Copy(false) runs first. Then the
										// current table is dropped, reopened, and filled from its
										// recorded offset and size with the backup's compression
										// setting.
										TableManager.Copy(false);
										TableManager.Drop();
										TableManager.Open();
										try
										{
											BackupFile.Position = Schema.BackupTables[Ct].BackupOffset;
											Result = TableManager.Restore(BackupFile, Schema.BackupTables[Ct].BackupSize, BackupCompression);
											if (Result == false)
											{
												// An early return still closes the table manager and
												// frees the header and file streams, and it releases
												// the lock and the open. Tables restored before the
												// failure stay restored.
												return Result;
											}
										}
										finally
										{
											TableManager.Close(false);
										}
									}
									Ct++;
								}
								while (!(Ct == ForEndA__15));
							}
						}
						finally
						{
							object TempObject1;
							TempObject1 = HeaderStream;
							edbcommon.Units.edbcommon.FreeAndNil(ref TempObject1);
							HeaderStream = TempObject1 as edbcommon.TEDBMemoryStream;
						}
					}
					finally
					{
						object TempObject2;
						TempObject2 = BackupFile;
						edbcommon.Units.edbcommon.FreeAndNil(ref TempObject2);
						BackupFile = TempObject2 as edbfilemgr.TEDBFileStream;
					}
				}
				finally
				{
					UnlockDatabase(edbconfig.TEDBLockType.ltTransaction);
				}
			}
			finally
			{
				Close(false);
			}
			return Result;
		}

		/// <summary>
		/// Builds objects from an external source through the named migrator. The database must be
		/// open, writable and not in a transaction. For each source table it runs the migrator's
		/// CREATE statement, copies rows when MigrateData is true, and then creates the table's
		/// indexes and triggers. Views, functions and procedures follow, unless the row copy was
		/// stopped. The session receives status 0 at the start, status 2 at the end, and status 1
		/// on failure or when the copy is stopped.
		/// </summary>
		public void Migrate([System.Runtime.InteropServices.In] string MigratorName, [System.Runtime.InteropServices.DefaultParameterValue(null)] edbexpr.TEDBExprToken Parameters, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool MigrateData)
		{
			int ForEndA__11, ForEndA__17, ForEndA__1D, Cp, Cs;
			edbconfig.TEDBMigrator Migrator;
			int ForEndA__B;
			edbparam.TEDBParamValue ParamValue;
			string Stmt = default;
			edbstring.TEDBStringsList TableNames, IndexNames;
			TEDBTableManager TableManager;
			bool FlagOk;
			int RowCreateCount = default;
			TEDBLocalSessionManager ThisSessionManager;
			int ForEndA__29, ForEndA__2F, ForEndA__35;
			CheckOpened(edbstring.Units.edbstring.FormatString("MIGRATE FROM %s", new[] {MigratorName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("MIGRATE FROM %s", new[] {MigratorName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("MIGRATE FROM %s", new[] {MigratorName}));
			FSessionManager.MigrateStatus(0, FDatabase);
			try
			{
				Migrator = FSessionManager.Config.Migrators.FindByName(MigratorName, true) as edbconfig.TEDBMigrator;
				// The migrator's parameters are fetched before the caller's values are applied
				// over them.
				Migrator.GetParams(true);
				try
				{
					if (Parameters != null)
					{
						int ForEndA__AA5_3 = 0;
						ForEndA__B = Parameters.NumArguments - 1;
						Cp = ForEndA__AA5_3;
						if (ForEndA__B >= Cp)
						{
							ForEndA__B++;
							do
							{
								// Each argument is a name=value pair. The left token names a
								// migrator parameter, and the right token is evaluated and its
								// value copied into that parameter.
								ParamValue = Migrator.ParamValues.FindByName(Parameters.ArgumentTokens[Cp].LeftToken.Name);
								FEvaluator.Evaluate(Parameters.ArgumentTokens[Cp].RightToken);
								ParamValue.Assign(Parameters.ArgumentTokens[Cp].RightToken.Value);
								Cp++;
							}
							while (!(Cp == ForEndA__B));
						}
					}
					Migrator.SetParams();
					TableNames = new edbstring.TEDBStringsList();
					IndexNames = new edbstring.TEDBStringsList();
					try
					{
						FlagOk = true;
						// Tables are processed one at a time: create, optionally copy rows, then
						// indexes, then triggers. The next table is handled only after all of that
						// is done.
						Migrator.GetTableNames(TableNames);
						int ForEndA__A1A_3 = 0;
						ForEndA__11 = TableNames.Count - 1;
						Cp = ForEndA__A1A_3;
						if (ForEndA__11 >= Cp)
						{
							ForEndA__11++;
							do
							{
								Migrator.GetCreateTableStatement(TableNames.Strings[Cp], ref Stmt);
								ExecuteMigrateStatement(Stmt);
								// FLastCreatedTable identifies the table that the CREATE statement
								// just made. If it is null, no rows are copied for this source
								// table.
								if (MigrateData && FLastCreatedTable != null)
								{
									TableManager = FTableManagers.Open(FLastCreatedTable, edbconfig.TEDBLockType.ltShared) as TEDBTableManager;
									try
									{
										FSessionManager.StartProgress();
										try
										{
											TableManager.BeginBatchUpdate();
											try
											{
												Migrator.GetRowsToInsert(TableNames.Strings[Cp], ref RowCreateCount);
												// Rows are numbered from 1 to RowCreateCount
												// inclusive. When the count is 0 the body never
												// runs, so the percentage below is never computed
												// with a zero divisor.
												int ForEndA__1B_8 = 1;
												ForEndA__17 = RowCreateCount;
												Cs = ForEndA__1B_8;
												if (ForEndA__17 >= Cs)
												{
													ForEndA__17++;
													do
													{
														Migrator.GetInsertStatement(TableNames.Strings[Cp], ref Stmt);
														// An empty INSERT statement from the migrator ends
														// the row loop early.
														if (!string.IsNullOrEmpty(Stmt))
														{
															ExecuteMigrateStatement(Stmt);
														}
														else
														{
															break;
														}
														// A batch is flushed every BatchSize rows. With a
														// BatchSize of 100 and 250 rows, flushes happen
														// after rows 100 and 200, and EndBatchUpdate writes
														// the last 50.
														if (Cs % TableManager.BatchSize == 0)
														{
															TableManager.FlushBatchUpdate();
														}
														ThisSessionManager = FSessionManager;
														// Progress is the rounded percentage of rows done;
														// row 125 of 250 reports 50. A false result stops
														// the copy and is remembered in FlagOk.
														FlagOk = ThisSessionManager.CheckProgressInterval((int)System.Math.Round((double)Cs / RowCreateCount * 100));
														if (!(FlagOk))
														{
															break;
														}
														Cs++;
													}
													while (!(Cs == ForEndA__17));
												}
												// The batch ends normally after the loop, including
												// after an early stop. Only an exception aborts it.
												TableManager.EndBatchUpdate();
											}
											catch (System.Exception)
											{
												TableManager.AbortBatchUpdate();
												throw;
											}
										}
										finally
										{
											FSessionManager.EndProgress();
										}
									}
									finally
									{
										TableManager.Close(false);
									}
								}
								// A stopped copy ends the table loop before this table's indexes
								// and triggers are created.
								if (FlagOk == false)
								{
									break;
								}
								Migrator.GetIndexNames(TableNames.Strings[Cp], IndexNames);
								int ForEndA__1Cu11 = 0;
								ForEndA__29 = IndexNames.Count - 1;
								Cs = ForEndA__1Cu11;
								if (ForEndA__29 >= Cs)
								{
									ForEndA__29++;
									do
									{
										Migrator.GetCreateIndexStatement(TableNames.Strings[Cp], IndexNames.Strings[Cs], ref Stmt);
										ExecuteMigrateStatement(Stmt);
										Cs++;
									}
									while (!(Cs == ForEndA__29));
								}

								// The IndexNames list is used again to hold trigger names, so the
								// index names are no longer needed at this point.
								Migrator.GetTriggerNames(TableNames.Strings[Cp], IndexNames);
								int ForEndA__1D5 = 0;
								ForEndA__2F = IndexNames.Count - 1;
								Cs = ForEndA__1D5;
								if (ForEndA__2F >= Cs)
								{
									ForEndA__2F++;
									do
									{
										Migrator.GetCreateTriggerStatement(TableNames.Strings[Cp], IndexNames.Strings[Cs], ref Stmt);
										ExecuteMigrateStatement(Stmt);
										Cs++;
									}
									while (!(Cs == ForEndA__2F));
								}
								Cp++;
							}
							while (!(Cp == ForEndA__11));
						}
						// Views, functions and procedures are created only when no row copy was
						// stopped. Otherwise the session receives status 1.
						if (FlagOk)
						{
							Migrator.GetViewNames(TableNames);
							int ForEndA__21 = 0;
							ForEndA__1D = TableNames.Count - 1;
							Cp = ForEndA__21;
							if (ForEndA__1D >= Cp)
							{
								ForEndA__1D++;
								do
								{
									Migrator.GetCreateViewStatement(TableNames.Strings[Cp], ref Stmt);
									ExecuteMigrateStatement(Stmt);
									Cp++;
								}
								while (!(Cp == ForEndA__1D));
							}

							Migrator.GetFunctionNames(TableNames);
							int ForEndA__25 = 0;
							ForEndA__2F = TableNames.Count - 1;
							Cp = ForEndA__25;
							if (ForEndA__2F >= Cp)
							{
								ForEndA__2F++;
								do
								{
									Migrator.GetCreateFunctionStatement(TableNames.Strings[Cp], ref Stmt);
									ExecuteMigrateStatement(Stmt);
									Cp++;
								}
								while (!(Cp == ForEndA__2F));
							}

							Migrator.GetProcedureNames(TableNames);
							int ForEndA__29S = 0;
							ForEndA__35 = TableNames.Count - 1;
							Cp = ForEndA__29S;
							if (ForEndA__35 >= Cp)
							{
								ForEndA__35++;
								do
								{
									Migrator.GetCreateProcedureStatement(TableNames.Strings[Cp], ref Stmt);
									ExecuteMigrateStatement(Stmt);
									Cp++;
								}
								while (!(Cp == ForEndA__35));
							}
						}
						else
						{
							FSessionManager.MigrateStatus(1, FDatabase);
						}
					}
					finally
					{
						object TempObject;
						TempObject = IndexNames;
						edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
						IndexNames = TempObject as edbstring.TEDBStringsList;
						TempObject = TableNames;
						edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
						TableNames = TempObject as edbstring.TEDBStringsList;
					}
				}
				finally
				{
					// The migrator is closed whether or not the migration succeeded.
					Migrator.Close();
				}
				FSessionManager.MigrateStatus(2, FDatabase);
			}
			catch (System.Exception)
			{
				FSessionManager.MigrateStatus(1, FDatabase);
				throw;
			}
		}

		/// <summary>
		/// Grants a privilege on a table, view, procedure or function to a user or role. Only an
		/// administrator may do this, and the database must be open and writable. The grant runs
		/// inside a catalog update under a read of the session's configuration, so both the grantee
		/// and the object are looked up by name while neither can change.
		/// </summary>
		public void GrantPrivilege([System.Runtime.InteropServices.In] string AuthorizationName, [System.Runtime.InteropServices.In] string ObjectName, edbconfig.TEDBPrivilegedCatalogObjectType ObjectType, int PrivilegeToGrant)
		{
			edbconfig.TEDBPrivilegedCatalogObject PrivilegedCatalogObject;
			TEDBCatalogManager CatalogManager;
			edbconfig.TEDBAuthorization Authorization;
			TEDBLocalSessionManager SessionManager;
			CheckOpened(edbstring.Units.edbstring.FormatString("GRANT %s ON %s TO %s", new[] {edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToGrant), ObjectName, AuthorizationName}));
			SessionManager = FSessionManager;
			TEDBLocalSessionManager AdminSessionManager = SessionManager;
			AdminSessionManager.CheckAdministrator(edbstring.Units.edbstring.FormatString("GRANT %s ON %s TO %s", new[] {edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToGrant), ObjectName, AuthorizationName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("GRANT %s ON %s TO %s", new[] {edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToGrant), ObjectName, AuthorizationName}));
			// The configuration read covers the authorization lookup and is released in the
			// finally block, after the catalog update has ended or been cancelled.
			FSessionManager.ConfigManager.BeginRead();
			try
			{
				CatalogManager = FCatalogManager;
				CatalogManager.BeginUpdate();
				try
				{
					Authorization = CatalogManager.FCatalog.Config.Authorizations.FindByName(AuthorizationName, true) as edbconfig.TEDBAuthorization;
					PrivilegedCatalogObject = null;
					// The object is searched for only in the list that matches ObjectType, so a
					// view name passed with otTable is looked up among tables.
					switch (ObjectType)
					{
						case edbconfig.TEDBPrivilegedCatalogObjectType.otTable:
							PrivilegedCatalogObject = CatalogManager.FCatalog.DefaultSchema.Tables.FindByName(ObjectName, true) as edbconfig.TEDBPrivilegedCatalogObject;
							break;
						case edbconfig.TEDBPrivilegedCatalogObjectType.otView:
							PrivilegedCatalogObject = CatalogManager.FCatalog.DefaultSchema.Views.FindByName(ObjectName, true) as edbconfig.TEDBPrivilegedCatalogObject;
							break;
						case edbconfig.TEDBPrivilegedCatalogObjectType.otProcedure:
							PrivilegedCatalogObject = CatalogManager.FCatalog.DefaultSchema.Procedures.FindByName(ObjectName, true) as edbconfig.TEDBPrivilegedCatalogObject;
							break;
						case edbconfig.TEDBPrivilegedCatalogObjectType.otFunction:
							PrivilegedCatalogObject = CatalogManager.FCatalog.DefaultSchema.Functions.FindByName(ObjectName, true) as edbconfig.TEDBPrivilegedCatalogObject;
							break;
					}
					FSessionManager.GrantPrivilegeStatus(0, PrivilegedCatalogObject, edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToGrant));
					try
					{
						// Only the system user may grant privileges on system objects; everyone
						// else goes through CheckSystemObject.
						if (FSessionManager.SystemUser(null) == false)
						{
							PrivilegedCatalogObject.CheckSystemObject();
						}
						// The value 11 selects GrantAllPrivileges; any other value grants that
						// single privilege. The current user is recorded as grantor.
						if (PrivilegeToGrant == 11)
						{
							PrivilegedCatalogObject.GrantAllPrivileges(FSessionManager.CurrentUser, Authorization);
						}
						else
						{
							PrivilegedCatalogObject.GrantPrivilege(FSessionManager.CurrentUser, Authorization, PrivilegeToGrant);
						}
						// Status 2 is sent only after the catalog update has been committed. A
						// failure sends status 1 and then cancels the update in the outer handler.
						CatalogManager.EndUpdate();
						FSessionManager.GrantPrivilegeStatus(2, PrivilegedCatalogObject, edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToGrant));
					}
					catch (System.Exception)
					{
						FSessionManager.GrantPrivilegeStatus(1, PrivilegedCatalogObject, edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToGrant));
						throw;
					}
				}
				catch (System.Exception)
				{
					CatalogManager.CancelUpdate();
					throw;
				}
			}
			finally
			{
				FSessionManager.ConfigManager.EndRead();
			}
		}

		/// <summary>
		/// Removes a privilege from a user or role on a table, view, procedure or function. It
		/// follows the same checks, locking and status sequence as GrantPrivilege, except that
		/// there is no all-privileges case: the given privilege is passed straight to the object's
		/// RevokePrivilege.
		/// </summary>
		public void RevokePrivilege([System.Runtime.InteropServices.In] string AuthorizationName, [System.Runtime.InteropServices.In] string ObjectName, edbconfig.TEDBPrivilegedCatalogObjectType ObjectType, int PrivilegeToRevoke)
		{
			edbconfig.TEDBPrivilegedCatalogObject PrivilegedCatalogObject;
			TEDBCatalogManager CatalogManager;
			edbconfig.TEDBAuthorization Authorization;
			TEDBLocalSessionManager SessionManager;
			CheckOpened(edbstring.Units.edbstring.FormatString("REVOKE %s ON %s FROM %s", new[] {edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToRevoke), ObjectName, AuthorizationName}));
			SessionManager = FSessionManager;
			TEDBLocalSessionManager AdminSessionManager = SessionManager;
			AdminSessionManager.CheckAdministrator(edbstring.Units.edbstring.FormatString("REVOKE %s ON %s FROM %s", new[] {edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToRevoke), ObjectName, AuthorizationName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("REVOKE %s ON %s FROM %s", new[] {edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToRevoke), ObjectName, AuthorizationName}));
			FSessionManager.ConfigManager.BeginRead();
			try
			{
				CatalogManager = FCatalogManager;
				CatalogManager.BeginUpdate();
				try
				{
					Authorization = CatalogManager.FCatalog.Config.Authorizations.FindByName(AuthorizationName, true) as edbconfig.TEDBAuthorization;
					PrivilegedCatalogObject = null;
					switch (ObjectType)
					{
						case edbconfig.TEDBPrivilegedCatalogObjectType.otTable:
							PrivilegedCatalogObject = CatalogManager.FCatalog.DefaultSchema.Tables.FindByName(ObjectName, true) as edbconfig.TEDBPrivilegedCatalogObject;
							break;
						case edbconfig.TEDBPrivilegedCatalogObjectType.otView:
							PrivilegedCatalogObject = CatalogManager.FCatalog.DefaultSchema.Views.FindByName(ObjectName, true) as edbconfig.TEDBPrivilegedCatalogObject;
							break;
						case edbconfig.TEDBPrivilegedCatalogObjectType.otProcedure:
							PrivilegedCatalogObject = CatalogManager.FCatalog.DefaultSchema.Procedures.FindByName(ObjectName, true) as edbconfig.TEDBPrivilegedCatalogObject;
							break;
						case edbconfig.TEDBPrivilegedCatalogObjectType.otFunction:
							PrivilegedCatalogObject = CatalogManager.FCatalog.DefaultSchema.Functions.FindByName(ObjectName, true) as edbconfig.TEDBPrivilegedCatalogObject;
							break;
					}
					FSessionManager.RevokePrivilegeStatus(0, PrivilegedCatalogObject, edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToRevoke));
					try
					{
						if (FSessionManager.SystemUser(null) == false)
						{
							PrivilegedCatalogObject.CheckSystemObject();
						}
						PrivilegedCatalogObject.RevokePrivilege(Authorization, PrivilegeToRevoke, true);
						CatalogManager.EndUpdate();
						FSessionManager.RevokePrivilegeStatus(2, PrivilegedCatalogObject, edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToRevoke));
					}
					catch (System.Exception)
					{
						FSessionManager.RevokePrivilegeStatus(1, PrivilegedCatalogObject, edbconfig.Units.edbconfig.GetPrivilegeName(PrivilegeToRevoke));
						throw;
					}
				}
				catch (System.Exception)
				{
					CatalogManager.CancelUpdate();
					throw;
				}
			}
			finally
			{
				FSessionManager.ConfigManager.EndRead();
			}
		}

		/// <summary>
		/// Starts creating a table. It checks that the database is open, writable and not in a
		/// transaction, and that the caller has privilege 4 on the database. It then begins a
		/// catalog update and returns a new table object named for the request, with its own
		/// virtual-table lock slot and default privileges. The update stays open, so the caller
		/// must finish with EndCreateTable or CancelCreateTable.
		/// </summary>
		public edbconfig.TEDBBaseTable BeginCreateTable([System.Runtime.InteropServices.In] string NewTableName)
		{
			edbconfig.TEDBBaseTable Result;
			CheckOpened(edbstring.Units.edbstring.FormatString("CREATE TABLE %s", new[] {NewTableName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("CREATE TABLE %s", new[] {NewTableName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("CREATE TABLE %s", new[] {NewTableName}));
			TEDBLocalSessionManager PrivSessionManager = FSessionManager;
			edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
			int PrivRequired = 4;
			PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("CREATE TABLE %s", new[] {NewTableName}));
			if (FSessionManager.SystemUser(null) == false)
			{
				FDatabase.CheckSystemObject();
			}
			FCatalogManager.BeginUpdate();
			// The new object is created by the schema's table list for the current user but not
			// yet added to it; EndCreateTable adds it.
			Result = FCatalog.DefaultSchema.Tables.GetNewObject(FSessionManager.CurrentUser) as edbconfig.TEDBBaseTable;
			Result.Name = NewTableName;
			Result.InternalName = NewTableName;
			Result.LockSlot = FCatalog.GetNewVirtualTableLockSlot();
			Result.GrantDefaultPrivileges();
			FSessionManager.CreateStatus(0, Result);
			return Result;
		}

		/// <summary>
		/// Adds the prepared table to the default schema and commits the catalog update. It then
		/// reports success and records the table in FLastCreatedTable. The schema's virtual-table
		/// flags are reset whether or not the commit succeeds.
		/// </summary>
		public void EndCreateTable(edbconfig.TEDBBaseTable NewTable)
		{
			FCatalog.DefaultSchema.Tables.Add(NewTable);
			try
			{
				FCatalogManager.EndUpdate();
				FSessionManager.CreateStatus(2, NewTable);
				// FLastCreatedTable is set only after EndUpdate returns, so Migrate never sees a
				// table whose creation failed.
				FLastCreatedTable = NewTable;
			}
			finally
			{
				FCatalog.DefaultSchema.VirtualTables.ResetFlags();
			}
		}

		/// <summary>
		/// Abandons a table prepared by BeginCreateTable. The object is freed only if it was never
		/// added to a list, which Position -1 shows. The catalog update is then cancelled and
		/// FLastCreatedTable is cleared.
		/// </summary>
		public void CancelCreateTable(edbconfig.TEDBBaseTable NewTable)
		{
			try
			{
				FSessionManager.CreateStatus(1, NewTable);
				if (NewTable.Position == -1)
				{
					object TempObject;
					TempObject = NewTable;
					edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
					NewTable = TempObject as edbconfig.TEDBBaseTable;
				}
				FCatalogManager.CancelUpdate();
				FLastCreatedTable = null;
			}
			finally
			{
				FCatalog.DefaultSchema.VirtualTables.ResetFlags();
			}
		}

		/// <summary>
		/// Prepares a temporary table without any catalog update. A session-scope table is marked
		/// TemporaryForSession; any other is marked Temporary. Only session-scope tables report
		/// status to the session, here and in the matching End and Cancel methods.
		/// </summary>
		public edbconfig.TEDBBaseTable BeginCreateTemporaryTable([System.Runtime.InteropServices.In] string TableName, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool SessionScope)
		{
			edbconfig.TEDBBaseTable Result;
			TEDBLocalSessionManager SessionManager = FSessionManager;
			edbconfig.TEDBSchema Schema = FCatalog.DefaultSchema;
			Result = Schema.TemporaryTables.GetNewObject(SessionManager.CurrentUser) as edbconfig.TEDBBaseTable;
			if (SessionScope)
			{
				Result.TemporaryForSession = true;
			}
			else
			{
				Result.Temporary = true;
			}
			Result.Name = TableName;
			// The internal name is built from the computer name, process ID, thread ID and
			// database name, and passed to GetUniqueInternalName. For example, PC1, 1200, 7 and
			// Orders give the base PC112007Orders.
			Result.InternalName = Schema.TemporaryTables.GetUniqueInternalName(SessionManager.EngineManager.Environment.ComputerName + edbstring.Units.edbstring.IntToString(SessionManager.EngineManager.Environment.ProcessID) + edbstring.Units.edbstring.IntToString(SessionManager.EngineManager.Environment.ThreadID) + Database.Name);
			// A table created without a name takes its internal name as its display name.
			if (string.IsNullOrEmpty(Result.Name))
			{
				Result.Name = Result.InternalName;
			}
			Result.Parent = Schema.TemporaryTables;
			Result.GrantOwnerPrivileges();
			if (Result.TemporaryForSession)
			{
				FSessionManager.CreateStatus(0, Result);
			}
			return Result;
		}

		/// <summary>
		/// Adds a prepared temporary table to the schema's temporary-table list. Only session-scope
		/// tables report success.
		/// </summary>
		public void EndCreateTemporaryTable(edbconfig.TEDBBaseTable NewTable)
		{
			FCatalog.DefaultSchema.TemporaryTables.Add(NewTable);
			if (NewTable.TemporaryForSession)
			{
				FSessionManager.CreateStatus(2, NewTable);
			}
		}

		/// <summary>
		/// Abandons a prepared temporary table, freeing it only if it was never added to a list
		/// (Position -1).
		/// </summary>
		public void CancelCreateTemporaryTable(edbconfig.TEDBBaseTable NewTable)
		{
			if (NewTable.TemporaryForSession)
			{
				FSessionManager.CreateStatus(1, NewTable);
			}
			if (NewTable.Position == -1)
			{
				object TempObject;
				TempObject = NewTable;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewTable = TempObject as edbconfig.TEDBBaseTable;
			}
		}

		/// <summary>
		/// Deletes a temporary table from the schema's temporary-table list by its position and
		/// frees it. Through the ref parameter the caller's variable ends up holding the value
		/// FreeAndNil leaves. A null reference does nothing.
		/// </summary>
		public void RemoveTemporaryTable(ref edbconfig.TEDBBaseTable ExistingTable)
		{
			if (ExistingTable != null)
			{
				FCatalog.DefaultSchema.TemporaryTables.Delete(ExistingTable.Position);
				object TempObject;
				TempObject = ExistingTable;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				ExistingTable = TempObject as edbconfig.TEDBBaseTable;
			}
		}

		/// <summary>
		/// Starts altering a table. It checks that the database is open, writable and not in a
		/// transaction, begins a catalog update, and finds the table for the current user. It then
		/// requires privilege 5 on the database, refuses system objects, marks the table as
		/// altering and reports the start. If any of these steps fails, the update is cancelled
		/// before the exception is rethrown.
		/// </summary>
		public edbconfig.TEDBBaseTable BeginAlterTable([System.Runtime.InteropServices.In] string ExistingTableName)
		{
			edbconfig.TEDBBaseTable Result;
			CheckOpened(edbstring.Units.edbstring.FormatString("ALTER TABLE %s", new[] {ExistingTableName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("ALTER TABLE %s", new[] {ExistingTableName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("ALTER TABLE %s", new[] {ExistingTableName}));
			FCatalogManager.BeginUpdate();
			try
			{
				Result = FCatalog.DefaultSchema.Tables.FindByName(ExistingTableName, FSessionManager.CurrentUser, true) as edbconfig.TEDBBaseTable;
				TEDBLocalSessionManager PrivSessionManager = FSessionManager;
				edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
				int PrivRequired = 5;
				PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("ALTER TABLE %s", new[] {Result.Name}));
				// Unlike the create and drop paths, this system-object check applies to every
				// user, including the system user.
				Result.CheckSystemObject();
				Result.Altering = true;
				FSessionManager.AlterStatus(0, Result);
			}
			catch (System.Exception)
			{
				FCatalogManager.CancelUpdate();
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Commits an alteration by applying the prepared NewTable to ExistingTable. There are
		/// three paths. When the change requires a copy, the table is rebuilt into NewTable's files
		/// and renamed. When it requires only a header update, the headers are rewritten in place.
		/// Otherwise only the catalog changes. On success the catalog entry takes on NewTable's
		/// definition with its old position and name kept. On failure CancelAlterTable runs.
		/// </summary>
		public void EndAlterTable(edbconfig.TEDBBaseTable ExistingTable, ref edbconfig.TEDBBaseTable NewTable)
		{
			NewTable.Validate();
			TEDBTableManager TableManager;
			bool Result = default;
			if (NewTable.AlterRequiresCopy)
			{
				// The version is raised before the copy, so the rebuilt table carries the new
				// version.
				NewTable.IncVersion();
				Result = false;
				TableManager = FTableManagers.Open(ExistingTable, edbconfig.TEDBLockType.ltExclusive) as TEDBTableManager;
				TEDBTableManager NewTableManager;
				try
				{
					NewTableManager = FTableManagers.Open(NewTable, edbconfig.TEDBLockType.ltExclusive) as TEDBTableManager;
				}
				catch (System.Exception)
				{
					// If the new table's manager fails to open, the existing one is closed before
					// the exception propagates.
					TableManager.Close(false);
					throw;
				}
				try
				{
					try
					{
						Result = TableManager.Alter(NewTableManager);
					}
					finally
					{
						// Both managers are closed before any file work. On success the old
						// table's Copy(false) runs and the new table takes the old name. On
						// failure the new table is dropped.
						TableManager.Close(false);
						NewTableManager.Close(false);
						if (Result)
						{
							TableManager.Copy(false);
							NewTableManager.Rename(ExistingTable.Name, false);
						}
						else
						{
							NewTableManager.Drop();
						}
					}
				}
				finally
				{
					// The manager created for NewTable is always removed, because NewTable is
					// freed below or in CancelAlterTable.
					FTableManagers.Remove(NewTable);
				}
			}
			else if (NewTable.AlterRequiresUpdate)
			{
				TableManager = FTableManagers.Open(ExistingTable, edbconfig.TEDBLockType.ltExclusive) as TEDBTableManager;
				try
				{
					// Header-only changes rewrite the existing table's headers under an exclusive
					// lock without copying rows.
					TableManager.UpdateHeaders(NewTable);
					Result = true;
				}
				finally
				{
					TableManager.Close(false);
				}
			}
			else
			{
				Result = true;
			}
			if (Result)
			{
				try
				{
					// Assign copies NewTable over ExistingTable, so the existing entry's position
					// and name are saved first and restored afterwards.
					int ThisPos = ExistingTable.Position;
					string ThisName = ExistingTable.Name;
					ExistingTable.Assign(NewTable);
					// NewTable lives in the temporary-table list; this deletes it from there and
					// frees it.
					RemoveTemporaryTable(ref NewTable);
					ExistingTable.Position = ThisPos;
					ExistingTable.Name = ThisName;
					ExistingTable.Validate();
					FCatalogManager.EndUpdate();
					FSessionManager.AlterStatus(2, ExistingTable);
				}
				finally
				{
					// Virtual-table flags are reset and the table's constraint tables are set up
					// again, even if EndUpdate fails.
					FCatalog.DefaultSchema.VirtualTables.ResetFlags();
					ExistingTable.SetupConstraintTables();
				}
			}
			else
			{
				CancelAlterTable(ExistingTable, ref NewTable);
			}
		}

		/// <summary>
		/// Reports failure, removes and frees the prepared NewTable, and cancels the catalog
		/// update. The virtual-table flags are reset even if one of these steps fails.
		/// </summary>
		public void CancelAlterTable(edbconfig.TEDBBaseTable ExistingTable, ref edbconfig.TEDBBaseTable NewTable)
		{
			try
			{
				FSessionManager.AlterStatus(1, ExistingTable);
				RemoveTemporaryTable(ref NewTable);
				FCatalogManager.CancelUpdate();
			}
			finally
			{
				FCatalog.DefaultSchema.VirtualTables.ResetFlags();
			}
		}

		/// <summary>
		/// Drops a table, either a regular one or a session-temporary one. It checks that the
		/// database is open, writable and not in a transaction, and works inside one catalog
		/// update. Privilege 6 is required except for session-temporary tables. The table must not
		/// be a system object, unless the caller is the system user, and it must have no
		/// dependencies. Its files are then dropped under an exclusive lock, and it is removed from
		/// its list and from the manager collection.
		/// </summary>
		public void DropTable([System.Runtime.InteropServices.In] string TableName)
		{
			TEDBCatalogManager CatalogManager;
			TEDBTableManager TableManager;
			edbconfig.TEDBBaseTable Table;
			object ChildTable;
			CheckOpened(edbstring.Units.edbstring.FormatString("DROP TABLE %s", new[] {TableName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("DROP TABLE %s", new[] {TableName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("DROP TABLE %s", new[] {TableName}));
			CatalogManager = FCatalogManager;
			CatalogManager.BeginUpdate();
			try
			{
				// FindTable is used, so the table may come from either the regular or the
				// temporary list; the branches below handle both.
				Table = CatalogManager.FCatalog.FindTable(CatalogManager.FCatalog.DefaultSchema, TableName, FSessionManager.CurrentUser, true, true);
				try
				{
					FSessionManager.DropStatus(0, Table);
					try
					{
						if (Table.TemporaryForSession == false)
						{
							TEDBLocalSessionManager PrivSessionManager = FSessionManager;
							edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
							int PrivRequired = 6;
							PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("DROP TABLE %s", new[] {TableName}));
						}
						if (FSessionManager.SystemUser(null) == false)
						{
							Table.CheckSystemObject();
						}
						(Table as edbconfig.TEDBVirtualTable).CheckDependencies();
						TableManager = FTableManagers.Get(Table) as TEDBTableManager;
						// The exclusive lock covers the file drop and the list removal, and it is
						// released in the finally block before the manager is removed.
						TableManager.LockObject(edbconfig.TEDBLockType.ltExclusive);
						try
						{
							TableManager.Drop();
							if (Table.TemporaryForSession)
							{
								CatalogManager.FCatalog.DefaultSchema.TemporaryTables.Remove(Table);
							}
							else
							{
								CatalogManager.FCatalog.DefaultSchema.Tables.Remove(Table);
							}
						}
						finally
						{
							TableManager.UnlockObject(edbconfig.TEDBLockType.ltExclusive);
						}
						FTableManagers.Remove(Table);
						CatalogManager.EndUpdate();
						FSessionManager.DropStatus(2, Table);
					}
					catch (System.Exception)
					{
						FSessionManager.DropStatus(1, Table);
						throw;
					}
				}
				finally
				{
					// The table object is freed only if its state shows it was removed from its
					// list. A drop that failed earlier leaves it in the catalog.
					if ((Table.ObjectState & edbconfig.TEDBObjectStates.osRemoved) != 0)
					{
						ChildTable = Table;
						edbcommon.Units.edbcommon.FreeAndNil(ref ChildTable);
						Table = ChildTable as edbconfig.TEDBBaseTable;
					}
				}
			}
			catch (System.Exception)
			{
				// Any failure, including a failed lookup, cancels the catalog update.
				CatalogManager.CancelUpdate();
				throw;
			}
		}

		/// <summary>
		/// Drops every temporary table in the default schema, from the last entry to the first.
		/// Each table's files are dropped under an exclusive lock, and the table is deleted from
		/// the temporary list by its position, removed from the manager collection and freed. Close
		/// calls this during teardown, after the table managers are closed.
		/// </summary>
		public void DropAllTemporaryTables()
		{
			TEDBTableManager TableManager;
			int Ct;
			edbconfig.TEDBSchema Schema;
			edbconfig.TEDBBaseTable Table;
			TEDBCatalogManager CatalogManager = FCatalogManager;
			Schema = CatalogManager.FCatalog.DefaultSchema;
			Ct = Schema.TemporaryTables.Count - 1;
			if (Ct >= 0)
			{
				do
				{
					Table = Schema.TemporaryTables[Ct];
					TableManager = FTableManagers.Get(Table) as TEDBTableManager;
					TableManager.LockObject(edbconfig.TEDBLockType.ltExclusive);
					try
					{
						TableManager.Drop();
						Schema.TemporaryTables.Delete(Table.Position);
					}
					finally
					{
						TableManager.UnlockObject(edbconfig.TEDBLockType.ltExclusive);
					}
					FTableManagers.Remove(Table);
					object TempObject;
					TempObject = Table;
					edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
					Table = TempObject as edbconfig.TEDBBaseTable;
					Ct--;
				}
				while (!(Ct == -1));
			}
		}

		/// <summary>
		/// Repairs a table by rebuilding it into a maintenance table and swapping that in on
		/// success. The database must be open, writable and not in a transaction, and the caller
		/// needs privilege 7. The catalog is only read, not updated. StartRepair and EndRepair
		/// bracket the work on the table.
		/// </summary>
		public void RepairTable([System.Runtime.InteropServices.In] string TableName)
		{
			edbconfig.TEDBBaseTable Table;
			TEDBTableManager ExistingTableManager, MaintainTableManager;
			TEDBCatalogManager CatalogManager;
			edbconfig.TEDBBaseTable MaintainTable;
			edbconfig.TEDBIndex Ind;
			bool Result;
			CheckOpened(edbstring.Units.edbstring.FormatString("REPAIR TABLE %s", new[] {TableName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("REPAIR TABLE %s", new[] {TableName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("REPAIR TABLE %s", new[] {TableName}));
			CatalogManager = this.CatalogManager;
			CatalogManager.BeginRead();
			try
			{
				Table = CatalogManager.FCatalog.DefaultSchema.Tables.FindByName(TableName, FSessionManager.CurrentUser, true) as edbconfig.TEDBBaseTable;
				TEDBLocalSessionManager PrivSessionManager = FSessionManager;
				edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
				int PrivRequired = 7;
				PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("REPAIR TABLE %s", new[] {Table.Name}));
				if (FSessionManager.SystemUser(null) == false)
				{
					Table.CheckSystemObject();
				}
				Table.StartRepair();
				try
				{
					ExistingTableManager = FTableManagers.Open(Table, edbconfig.TEDBLockType.ltExclusive) as TEDBTableManager;
					try
					{
						// The maintenance table is created with true here, while OptimizeTable
						// passes false.
						MaintainTable = CreateMaintenanceTable(Table, true);
						try
						{
							MaintainTableManager = FTableManagers.Open(MaintainTable, edbconfig.TEDBLockType.ltExclusive) as TEDBTableManager;
							try
							{
								Result = false;
								FSessionManager.RepairStatus(0, Table);
								try
								{
									Result = ExistingTableManager.Repair(MaintainTableManager);
								}
								finally
								{
									// On success the existing manager is closed and its
									// Copy(false) runs. The maintenance table's last index is then
									// dropped and freed, and the maintenance table is closed and
									// given the original table's name. On failure the maintenance
									// table is dropped and the original is left in place.
									if (Result)
									{
										ExistingTableManager.Close(false);
										ExistingTableManager.Copy(false);
										Ind = MaintainTable.Indexes[MaintainTable.Indexes.Count - 1];
										MaintainTableManager.DropIndex(Ind.Position);
										MaintainTable.Indexes.Delete(Ind.Position);
										object TempObject;
										TempObject = Ind;
										edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
										Ind = TempObject as edbconfig.TEDBIndex;
										MaintainTableManager.Close(false);
										MaintainTableManager.Rename(Table.Name, false);
										FSessionManager.RepairStatus(2, Table);
									}
									else
									{
										MaintainTableManager.Close(false);
										MaintainTableManager.Drop();
										FSessionManager.RepairStatus(1, Table);
									}
								}
							}
							finally
							{
								// The cleanup runs from the inside out: remove the maintenance
								// manager, delete and free the maintenance table, close the
								// existing manager, then end the repair and the catalog read.
								FTableManagers.Remove(MaintainTable);
							}
						}
						finally
						{
							RemoveTemporaryTable(ref MaintainTable);
						}
					}
					finally
					{
						ExistingTableManager.Close(false);
					}
				}
				finally
				{
					Table.EndRepair();
				}
			}
			finally
			{
				CatalogManager.EndRead();
			}
		}

		/// <summary>
		/// Rebuilds a table in the order of one index, using the same maintenance-table swap as
		/// RepairTable but without a repair bracket. With an empty IndexName the index found for
		/// type 1 is used. The database must be open, writable and not in a transaction, and the
		/// caller needs privilege 7.
		/// </summary>
		public void OptimizeTable([System.Runtime.InteropServices.In] string TableName, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue("")] string IndexName)
		{
			edbconfig.TEDBBaseTable Table;
			TEDBTableManager ExistingTableManager, MaintainTableManager;
			TEDBCatalogManager CatalogManager;
			edbconfig.TEDBIndex Ind;
			edbconfig.TEDBBaseTable MaintainTable;
			bool Result;
			CheckOpened(edbstring.Units.edbstring.FormatString("OPTIMIZE TABLE %s", new[] {TableName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("OPTIMIZE TABLE %s", new[] {TableName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("OPTIMIZE TABLE %s", new[] {TableName}));
			CatalogManager = this.CatalogManager;
			CatalogManager.BeginRead();
			try
			{
				Table = CatalogManager.FCatalog.DefaultSchema.Tables.FindByName(TableName, FSessionManager.CurrentUser, true) as edbconfig.TEDBBaseTable;
				if (string.IsNullOrEmpty(IndexName))
				{
					Ind = Table.Indexes[Table.Indexes.GetIndexNumberForType(1)];
				}
				else
				{
					Ind = Table.Indexes.FindByName(IndexName, true) as edbconfig.TEDBIndex;
				}
				TEDBLocalSessionManager PrivSessionManager = FSessionManager;
				edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
				int PrivRequired = 7;
				PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("OPTIMIZE TABLE %s", new[] {Table.Name}));
				if (FSessionManager.SystemUser(null) == false)
				{
					Table.CheckSystemObject();
				}
				ExistingTableManager = FTableManagers.Open(Table, edbconfig.TEDBLockType.ltExclusive) as TEDBTableManager;
				try
				{
					MaintainTable = CreateMaintenanceTable(Table, false);
					try
					{
						MaintainTableManager = FTableManagers.Open(MaintainTable, edbconfig.TEDBLockType.ltExclusive) as TEDBTableManager;
						try
						{
							Result = false;
							FSessionManager.OptimizeStatus(0, Table);
							try
							{
								Result = ExistingTableManager.Optimize(MaintainTableManager, Ind);
							}
							finally
							{
								// Success swaps the rebuilt table in under the original name;
								// failure drops the maintenance table and keeps the original.
								if (Result)
								{
									ExistingTableManager.Close(false);
									ExistingTableManager.Copy(false);
									MaintainTableManager.Close(false);
									MaintainTableManager.Rename(Table.Name, false);
									FSessionManager.OptimizeStatus(2, Table);
								}
								else
								{
									MaintainTableManager.Close(false);
									MaintainTableManager.Drop();
									FSessionManager.OptimizeStatus(1, Table);
								}
							}
						}
						finally
						{
							FTableManagers.Remove(MaintainTable);
						}
					}
					finally
					{
						RemoveTemporaryTable(ref MaintainTable);
					}
				}
				finally
				{
					ExistingTableManager.Close(false);
				}
			}
			finally
			{
				CatalogManager.EndRead();
			}
		}

		/// <summary>
		/// Starts creating a view. The checks match BeginCreateTable. The catalog update stays open
		/// until EndCreateView or CancelCreateView runs, and the view gets its lock slot from the
		/// same virtual-table pool that tables use.
		/// </summary>
		public edbconfig.TEDBView BeginCreateView([System.Runtime.InteropServices.In] string NewViewName)
		{
			edbconfig.TEDBView Result;
			CheckOpened(edbstring.Units.edbstring.FormatString("CREATE VIEW %s", new[] {NewViewName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("CREATE VIEW %s", new[] {NewViewName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("CREATE VIEW %s", new[] {NewViewName}));
			TEDBLocalSessionManager PrivSessionManager = FSessionManager;
			edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
			int PrivRequired = 4;
			PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("CREATE VIEW %s", new[] {NewViewName}));
			if (FSessionManager.SystemUser(null) == false)
			{
				FDatabase.CheckSystemObject();
			}
			FCatalogManager.BeginUpdate();
			Result = FCatalog.DefaultSchema.Views.GetNewObject(FSessionManager.CurrentUser) as edbconfig.TEDBView;
			Result.Name = NewViewName;
			Result.LockSlot = FCatalog.GetNewVirtualTableLockSlot();
			Result.GrantDefaultPrivileges();
			FSessionManager.CreateStatus(0, Result);
			return Result;
		}

		/// <summary>
		/// Adds the prepared view to the schema, commits the catalog update and reports success.
		/// </summary>
		public void EndCreateView(edbconfig.TEDBView NewView)
		{
			FCatalog.DefaultSchema.Views.Add(NewView);
			FCatalogManager.EndUpdate();
			FSessionManager.CreateStatus(2, NewView);
		}

		/// <summary>
		/// Reports the cancel, frees the view only if it was never added to a list (Position -1),
		/// and cancels the catalog update.
		/// </summary>
		public void CancelCreateView(edbconfig.TEDBView NewView)
		{
			FSessionManager.CreateStatus(1, NewView);
			if (NewView.Position == -1)
			{
				object TempObject;
				TempObject = NewView;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewView = TempObject as edbconfig.TEDBView;
			}
			FCatalogManager.CancelUpdate();
		}

		/// <summary>
		/// Starts altering a view. It begins a catalog update, finds the view, requires privilege 5
		/// on the database and reports the start. Unlike the table and index versions, this method
		/// has no handler around these steps.
		/// </summary>
		public edbconfig.TEDBView BeginAlterView([System.Runtime.InteropServices.In] string ExistingViewName)
		{
			edbconfig.TEDBView Result;
			CheckOpened(edbstring.Units.edbstring.FormatString("ALTER VIEW %s", new[] {ExistingViewName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("ALTER VIEW %s", new[] {ExistingViewName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("ALTER VIEW %s", new[] {ExistingViewName}));
			FCatalogManager.BeginUpdate();
			Result = FCatalog.DefaultSchema.Views.FindByName(ExistingViewName, true) as edbconfig.TEDBView;
			TEDBLocalSessionManager PrivSessionManager = FSessionManager;
			edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
			int PrivRequired = 5;
			PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("ALTER VIEW %s", new[] {Result.Name}));
			FSessionManager.AlterStatus(0, Result);
			return Result;
		}

		/// <summary>
		/// Commits a view change. The exclusive lock is taken and dropped at once, so EndUpdate
		/// runs only after LockObject has granted exclusive access to the view.
		/// </summary>
		public void EndAlterView(edbconfig.TEDBView ExistingView)
		{
			TEDBDatabaseLockManager ObjectLockManager = FLockManager;
			ObjectLockManager.LockObject(ExistingView, edbconfig.TEDBLockType.ltExclusive);
			ObjectLockManager.UnlockObject(ExistingView, edbconfig.TEDBLockType.ltExclusive);
			FCatalogManager.EndUpdate();
			FSessionManager.AlterStatus(2, ExistingView);
		}

		/// <summary>
		/// Reports the cancel and undoes the catalog update opened by BeginAlterView.
		/// </summary>
		public void CancelAlterView(edbconfig.TEDBView ExistingView)
		{
			FSessionManager.AlterStatus(1, ExistingView);
			FCatalogManager.CancelUpdate();
		}

		/// <summary>
		/// Drops a view, either a regular one or a session-temporary one. It follows the DropTable
		/// sequence, except that there are no files to drop: the view is only removed from its list
		/// under an exclusive lock, and then from the view manager collection.
		/// </summary>
		public void DropView([System.Runtime.InteropServices.In] string ViewName)
		{
			TEDBCatalogManager CatalogManager;
			TEDBViewManager ViewManager;
			edbconfig.TEDBView View;
			object ChildView;
			CheckOpened(edbstring.Units.edbstring.FormatString("DROP VIEW %s", new[] {ViewName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("DROP VIEW %s", new[] {ViewName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("DROP VIEW %s", new[] {ViewName}));
			CatalogManager = FCatalogManager;
			CatalogManager.BeginUpdate();
			try
			{
				View = CatalogManager.FCatalog.DefaultSchema.Views.FindByName(ViewName, FSessionManager.CurrentUser, true) as edbconfig.TEDBView;
				try
				{
					FSessionManager.DropStatus(0, View);
					try
					{
						if (View.TemporaryForSession == false)
						{
							TEDBLocalSessionManager PrivSessionManager = FSessionManager;
							edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
							int PrivRequired = 6;
							PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("DROP VIEW %s", new[] {ViewName}));
						}
						if (FSessionManager.SystemUser(null) == false)
						{
							View.CheckSystemObject();
						}
						(View as edbconfig.TEDBVirtualTable).CheckDependencies();
						ViewManager = FViewManagers.Get(View) as TEDBViewManager;
						ViewManager.LockObject(edbconfig.TEDBLockType.ltExclusive);
						try
						{
							if (View.TemporaryForSession)
							{
								CatalogManager.FCatalog.DefaultSchema.TemporaryViews.Remove(View);
							}
							else
							{
								CatalogManager.FCatalog.DefaultSchema.Views.Remove(View);
							}
						}
						finally
						{
							ViewManager.UnlockObject(edbconfig.TEDBLockType.ltExclusive);
						}
						FViewManagers.Remove(View);
						CatalogManager.EndUpdate();
						FSessionManager.DropStatus(2, View);
					}
					catch (System.Exception)
					{
						FSessionManager.DropStatus(1, View);
						throw;
					}
				}
				finally
				{
					// The view object is freed only if its state shows it was removed; otherwise
					// it stays in the catalog.
					if ((View.ObjectState & edbconfig.TEDBObjectStates.osRemoved) != 0)
					{
						ChildView = View;
						edbcommon.Units.edbcommon.FreeAndNil(ref ChildView);
						View = ChildView as edbconfig.TEDBView;
					}
				}
			}
			catch (System.Exception)
			{
				CatalogManager.CancelUpdate();
				throw;
			}
		}

		/// <summary>
		/// Removes every temporary view from the default schema, from the last entry to the first.
		/// Each is deleted by its position under an exclusive lock, removed from the manager
		/// collection and freed. Close calls this after the view managers are closed.
		/// </summary>
		public void DropAllTemporaryViews()
		{
			int Ct;
			TEDBViewManager ViewManager;
			edbconfig.TEDBSchema Schema;
			edbconfig.TEDBView View;
			TEDBCatalogManager CatalogManager = FCatalogManager;
			Schema = CatalogManager.FCatalog.DefaultSchema;
			Ct = Schema.TemporaryViews.Count - 1;
			if (Ct >= 0)
			{
				do
				{
					View = Schema.TemporaryViews[Ct];
					ViewManager = FViewManagers.Get(View) as TEDBViewManager;
					ViewManager.LockObject(edbconfig.TEDBLockType.ltExclusive);
					try
					{
						Schema.TemporaryViews.Delete(View.Position);
					}
					finally
					{
						ViewManager.UnlockObject(edbconfig.TEDBLockType.ltExclusive);
					}
					FViewManagers.Remove(View);
					object TempObject;
					TempObject = View;
					edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
					View = TempObject as edbconfig.TEDBView;
					Ct--;
				}
				while (!(Ct == -1));
			}
		}

		/// <summary>
		/// Starts creating an index on a table found with FindTable, so session-temporary tables
		/// are included. Privilege 4 on the table itself is required except for session-temporary
		/// tables. The new index object is not yet added to the table, and the catalog update stays
		/// open until EndCreateIndex or CancelCreateIndex runs.
		/// </summary>
		public edbconfig.TEDBIndex BeginCreateIndex([System.Runtime.InteropServices.In] string TableName, ref edbconfig.TEDBBaseTable ExistingTable, [System.Runtime.InteropServices.In] string NewIndexName)
		{
			edbconfig.TEDBIndex Result;
			CheckOpened(edbstring.Units.edbstring.FormatString("CREATE INDEX %s ON %s", new[] {TableName, NewIndexName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("CREATE INDEX %s ON %s", new[] {TableName, NewIndexName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("CREATE INDEX %s ON %s", new[] {TableName, NewIndexName}));
			FCatalogManager.BeginUpdate();
			try
			{
				ExistingTable = FCatalog.FindTable(FCatalog.DefaultSchema, TableName, FSessionManager.CurrentUser, true, true);
				if (FSessionManager.SystemUser(null) == false)
				{
					ExistingTable.CheckSystemObject();
				}
				if (ExistingTable.TemporaryForSession == false)
				{
					TEDBLocalSessionManager PrivSessionManager = FSessionManager;
					edbconfig.TEDBBaseTable PrivObject = ExistingTable;
					int PrivRequired = 4;
					PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("CREATE INDEX %s ON %s", new[] {TableName, NewIndexName}));
				}
				Result = ExistingTable.Indexes.GetNewObject() as edbconfig.TEDBIndex;
				Result.Name = NewIndexName;
				FSessionManager.CreateStatus(0, Result);
			}
			catch (System.Exception)
			{
				FCatalogManager.CancelUpdate();
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Adds the index to the table and builds it under an exclusive table lock. On success the
		/// table version is raised and the catalog update committed. If the build reports failure,
		/// the partly built index is dropped and CancelCreateIndex runs.
		/// </summary>
		public void EndCreateIndex(edbconfig.TEDBBaseTable ExistingTable, edbconfig.TEDBIndex NewIndex)
		{
			TEDBTableManager TableManager = FTableManagers.Open(ExistingTable, edbconfig.TEDBLockType.ltExclusive) as TEDBTableManager;
			bool Result;
			try
			{
				ExistingTable.Indexes.Add(NewIndex);
				// The index is built at the position it received from Add, so Add has to come
				// first.
				Result = TableManager.CreateIndex(NewIndex.Position, false);
				if (Result)
				{
					ExistingTable.IncVersion();
				}
				else
				{
					TableManager.DropIndex(NewIndex.Position);
				}
			}
			finally
			{
				TableManager.Close(false);
			}
			if (Result)
			{
				FCatalogManager.EndUpdate();
				FSessionManager.CreateStatus(2, NewIndex);
			}
			else
			{
				CancelCreateIndex(ExistingTable, NewIndex);
			}
		}

		/// <summary>
		/// Reports the cancel, frees the index only if it was never added to a list (Position -1),
		/// and cancels the catalog update.
		/// </summary>
		public void CancelCreateIndex(edbconfig.TEDBBaseTable ExistingTable, edbconfig.TEDBIndex NewIndex)
		{
			FSessionManager.CreateStatus(1, NewIndex);
			if (NewIndex.Position == -1)
			{
				object TempObject;
				TempObject = NewIndex;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewIndex = TempObject as edbconfig.TEDBIndex;
			}
			FCatalogManager.CancelUpdate();
		}

		/// <summary>
		/// Starts altering an index on a regular table. Privilege 5 on the table is required except
		/// for session-temporary tables. The catalog update is cancelled if the lookup or the check
		/// fails, and otherwise stays open for EndAlterIndex or CancelAlterIndex.
		/// </summary>
		public edbconfig.TEDBIndex BeginAlterIndex([System.Runtime.InteropServices.In] string TableName, ref edbconfig.TEDBBaseTable ExistingTable, [System.Runtime.InteropServices.In] string ExistingIndexName)
		{
			edbconfig.TEDBIndex Result;
			CheckOpened(edbstring.Units.edbstring.FormatString("ALTER INDEX %s ON %s", new[] {TableName, ExistingIndexName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("ALTER INDEX %s ON %s", new[] {TableName, ExistingIndexName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("ALTER INDEX %s ON %s", new[] {TableName, ExistingIndexName}));
			FCatalogManager.BeginUpdate();
			try
			{
				ExistingTable = FCatalog.DefaultSchema.Tables.FindByName(TableName, FSessionManager.CurrentUser, true) as edbconfig.TEDBBaseTable;
				if (ExistingTable.TemporaryForSession == false)
				{
					TEDBLocalSessionManager PrivSessionManager = FSessionManager;
					edbconfig.TEDBBaseTable PrivObject = ExistingTable;
					int PrivRequired = 5;
					PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("ALTER INDEX %s ON %s", new[] {TableName, ExistingIndexName}));
				}
				Result = ExistingTable.Indexes.FindByName(ExistingIndexName, true) as edbconfig.TEDBIndex;
				FSessionManager.AlterStatus(0, Result);
			}
			catch (System.Exception)
			{
				FCatalogManager.CancelUpdate();
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Applies the index change to the table's files under an exclusive lock and raises the
		/// table version. It then commits the catalog update and reports success.
		/// </summary>
		public void EndAlterIndex(edbconfig.TEDBBaseTable ExistingTable, edbconfig.TEDBIndex ExistingIndex)
		{
			TEDBTableManager TableManager = FTableManagers.Open(ExistingTable, edbconfig.TEDBLockType.ltExclusive) as TEDBTableManager;
			try
			{
				TableManager.AlterIndex(ExistingIndex.Position);
				ExistingTable.IncVersion();
			}
			finally
			{
				TableManager.Close(false);
			}
			FCatalogManager.EndUpdate();
			FSessionManager.AlterStatus(2, ExistingIndex);
		}

		/// <summary>
		/// Reports the cancel and undoes the catalog update opened by BeginAlterIndex.
		/// </summary>
		public void CancelAlterIndex(edbconfig.TEDBIndex ExistingIndex)
		{
			FSessionManager.AlterStatus(1, ExistingIndex);
			FCatalogManager.CancelUpdate();
		}

		/// <summary>
		/// Drops an index from a table found with FindTable, inside one catalog update. Privilege 6
		/// on the table is required except for session-temporary tables. The table must not be a
		/// system object, unless the caller is the system user, and the index must have no
		/// dependencies. The index's data is dropped under an exclusive table lock, the index is
		/// removed from the table, and the table version is raised.
		/// </summary>
		public void DropIndex([System.Runtime.InteropServices.In] string TableName, [System.Runtime.InteropServices.In] string IndexName)
		{
			edbconfig.TEDBBaseTable Table;
			TEDBCatalogManager CatalogManager;
			TEDBTableManager TableManager;
			edbconfig.TEDBIndex Index;
			object ChildIndex;
			CheckOpened(edbstring.Units.edbstring.FormatString("DROP INDEX %s FROM %s", new[] {TableName, IndexName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("DROP INDEX %s FROM %s", new[] {TableName, IndexName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("DROP INDEX %s FROM %s", new[] {TableName, IndexName}));
			CatalogManager = FCatalogManager;
			CatalogManager.BeginUpdate();
			try
			{
				Table = CatalogManager.FCatalog.FindTable(CatalogManager.FCatalog.DefaultSchema, TableName, FSessionManager.CurrentUser, true, true);
				Index = Table.Indexes.FindByName(IndexName, true) as edbconfig.TEDBIndex;
				try
				{
					FSessionManager.DropStatus(0, Index);
					try
					{
						if (Table.TemporaryForSession == false)
						{
							TEDBLocalSessionManager PrivSessionManager = FSessionManager;
							edbconfig.TEDBBaseTable PrivObject = Table;
							int PrivRequired = 6;
							PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("DROP INDEX %s FROM %s", new[] {TableName, IndexName}));
						}
						if (FSessionManager.SystemUser(null) == false)
						{
							Table.CheckSystemObject();
						}
						Index.CheckDependencies();
						TableManager = FTableManagers.Open(Table, edbconfig.TEDBLockType.ltExclusive) as TEDBTableManager;
						try
						{
							TableManager.DropIndex(Index.Position);
							Table.Indexes.Remove(Index);
							Table.IncVersion();
						}
						finally
						{
							TableManager.Close(false);
						}
						CatalogManager.EndUpdate();
						FSessionManager.DropStatus(2, Index);
					}
					catch (System.Exception)
					{
						FSessionManager.DropStatus(1, Index);
						throw;
					}
				}
				finally
				{
					// The index object is freed only if its state shows it was removed from the
					// table.
					if ((Index.ObjectState & edbconfig.TEDBObjectStates.osRemoved) != 0)
					{
						ChildIndex = Index;
						edbcommon.Units.edbcommon.FreeAndNil(ref ChildIndex);
						Index = ChildIndex as edbconfig.TEDBIndex;
					}
				}
			}
			catch (System.Exception)
			{
				CatalogManager.CancelUpdate();
				throw;
			}
		}

		/// <summary>
		/// Starts creating a trigger on a regular table. The table must not be a system object,
		/// unless the caller is the system user, and privilege 4 on the table is required with no
		/// exception for temporary tables. The catalog update stays open for EndCreateTrigger or
		/// CancelCreateTrigger.
		/// </summary>
		public edbconfig.TEDBTrigger BeginCreateTrigger([System.Runtime.InteropServices.In] string TableName, ref edbconfig.TEDBBaseTable ExistingTable, [System.Runtime.InteropServices.In] string NewTriggerName)
		{
			edbconfig.TEDBTrigger Result;
			CheckOpened(edbstring.Units.edbstring.FormatString("CREATE TRIGGER %s ON %s", new[] {TableName, NewTriggerName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("CREATE TRIGGER %s ON %s", new[] {TableName, NewTriggerName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("CREATE TRIGGER %s ON %s", new[] {TableName, NewTriggerName}));
			FCatalogManager.BeginUpdate();
			try
			{
				ExistingTable = FCatalog.DefaultSchema.Tables.FindByName(TableName, FSessionManager.CurrentUser, true) as edbconfig.TEDBBaseTable;
				if (FSessionManager.SystemUser(null) == false)
				{
					ExistingTable.CheckSystemObject();
				}
				TEDBLocalSessionManager PrivSessionManager = FSessionManager;
				edbconfig.TEDBBaseTable PrivObject = ExistingTable;
				int PrivRequired = 4;
				PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("CREATE TRIGGER %s ON %s", new[] {TableName, NewTriggerName}));
				Result = ExistingTable.Triggers.GetNewObject() as edbconfig.TEDBTrigger;
				Result.Name = NewTriggerName;
				FSessionManager.CreateStatus(0, Result);
			}
			catch (System.Exception)
			{
				FCatalogManager.CancelUpdate();
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Adds the trigger to the table, then takes and releases an exclusive lock on the table
		/// before committing. EndUpdate is therefore reached only after exclusive access to the
		/// table has been granted.
		/// </summary>
		public void EndCreateTrigger(edbconfig.TEDBBaseTable ExistingTable, edbconfig.TEDBTrigger NewTrigger)
		{
			ExistingTable.Triggers.Add(NewTrigger);
			TEDBDatabaseLockManager ObjectLockManager = LockManager;
			ObjectLockManager.LockObject(ExistingTable, edbconfig.TEDBLockType.ltExclusive);
			ObjectLockManager.UnlockObject(ExistingTable, edbconfig.TEDBLockType.ltExclusive);
			FCatalogManager.EndUpdate();
			FSessionManager.CreateStatus(2, NewTrigger);
		}

		/// <summary>
		/// Reports the cancel, frees the trigger only if it was never added (Position -1), and
		/// cancels the catalog update.
		/// </summary>
		public void CancelCreateTrigger(edbconfig.TEDBBaseTable ExistingTable, edbconfig.TEDBTrigger NewTrigger)
		{
			FSessionManager.CreateStatus(1, NewTrigger);
			if (NewTrigger.Position == -1)
			{
				object TempObject;
				TempObject = NewTrigger;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewTrigger = TempObject as edbconfig.TEDBTrigger;
			}
			FCatalogManager.CancelUpdate();
		}

		/// <summary>
		/// Starts altering a trigger. It requires privilege 5 on the table and keeps the catalog
		/// update open for EndAlterTrigger or CancelAlterTrigger. Failures in these steps cancel
		/// the update.
		/// </summary>
		public edbconfig.TEDBTrigger BeginAlterTrigger([System.Runtime.InteropServices.In] string TableName, ref edbconfig.TEDBBaseTable ExistingTable, [System.Runtime.InteropServices.In] string ExistingTriggerName)
		{
			edbconfig.TEDBTrigger Result;
			CheckOpened(edbstring.Units.edbstring.FormatString("ALTER TRIGGER %s ON %s", new[] {TableName, ExistingTriggerName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("ALTER TRIGGER %s ON %s", new[] {TableName, ExistingTriggerName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("ALTER TRIGGER %s ON %s", new[] {TableName, ExistingTriggerName}));
			FCatalogManager.BeginUpdate();
			try
			{
				ExistingTable = FCatalog.DefaultSchema.Tables.FindByName(TableName, FSessionManager.CurrentUser, true) as edbconfig.TEDBBaseTable;
				TEDBLocalSessionManager PrivSessionManager = FSessionManager;
				edbconfig.TEDBBaseTable PrivObject = ExistingTable;
				int PrivRequired = 5;
				PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("ALTER TRIGGER %s ON %s", new[] {TableName, ExistingTriggerName}));
				Result = ExistingTable.Triggers.FindByName(ExistingTriggerName, true) as edbconfig.TEDBTrigger;
				FSessionManager.AlterStatus(0, Result);
			}
			catch (System.Exception)
			{
				FCatalogManager.CancelUpdate();
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Commits a trigger change after briefly taking and releasing an exclusive lock on the
		/// trigger's table.
		/// </summary>
		public void EndAlterTrigger(edbconfig.TEDBBaseTable ExistingTable, edbconfig.TEDBTrigger ExistingTrigger)
		{
			TEDBDatabaseLockManager ObjectLockManager = LockManager;
			ObjectLockManager.LockObject(ExistingTable, edbconfig.TEDBLockType.ltExclusive);
			ObjectLockManager.UnlockObject(ExistingTable, edbconfig.TEDBLockType.ltExclusive);
			FCatalogManager.EndUpdate();
			FSessionManager.AlterStatus(2, ExistingTrigger);
		}

		public void CancelAlterTrigger(edbconfig.TEDBTrigger ExistingTrigger)
		{
			FSessionManager.AlterStatus(1, ExistingTrigger);
			FCatalogManager.CancelUpdate();
		}

		/// <summary>
		/// Drops a trigger, inside one catalog update. Privilege 6 on the table is always required,
		/// the table must not be a system object unless the caller is the system user, and the
		/// trigger must have no dependencies. The trigger is removed from the table while the table
		/// is held open with an exclusive lock.
		/// </summary>
		public void DropTrigger([System.Runtime.InteropServices.In] string TableName, [System.Runtime.InteropServices.In] string TriggerName)
		{
			edbconfig.TEDBBaseTable Table;
			TEDBCatalogManager CatalogManager;
			TEDBTableManager TableManager;
			edbconfig.TEDBTrigger Trigger;
			object ChildTrigger;
			CheckOpened(edbstring.Units.edbstring.FormatString("DROP TRIGGER %s FROM %s", new[] {TableName, TriggerName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("DROP TRIGGER %s FROM %s", new[] {TableName, TriggerName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("DROP TRIGGER %s FROM %s", new[] {TableName, TriggerName}));
			CatalogManager = FCatalogManager;
			CatalogManager.BeginUpdate();
			try
			{
				Table = CatalogManager.FCatalog.DefaultSchema.Tables.FindByName(TableName, FSessionManager.CurrentUser, true) as edbconfig.TEDBBaseTable;
				Trigger = Table.Triggers.FindByName(TriggerName, true) as edbconfig.TEDBTrigger;
				try
				{
					FSessionManager.DropStatus(0, Trigger);
					try
					{
						TEDBLocalSessionManager PrivSessionManager = FSessionManager;
						edbconfig.TEDBBaseTable PrivObject = Table;
						int PrivRequired = 6;
						PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("DROP TRIGGER %s FROM %s", new[] {TableName, TriggerName}));
						if (FSessionManager.SystemUser(null) == false)
						{
							Table.CheckSystemObject();
						}
						Trigger.CheckDependencies();
						TableManager = FTableManagers.Open(Table, edbconfig.TEDBLockType.ltExclusive) as TEDBTableManager;
						try
						{
							Table.Triggers.Remove(Trigger);
						}
						finally
						{
							TableManager.Close(false);
						}
						CatalogManager.EndUpdate();
						FSessionManager.DropStatus(2, Trigger);
					}
					catch (System.Exception)
					{
						FSessionManager.DropStatus(1, Trigger);
						throw;
					}
				}
				finally
				{
					// The trigger object is freed only if its state shows it was removed from the
					// table.
					if ((Trigger.ObjectState & edbconfig.TEDBObjectStates.osRemoved) != 0)
					{
						ChildTrigger = Trigger;
						edbcommon.Units.edbcommon.FreeAndNil(ref ChildTrigger);
						Trigger = ChildTrigger as edbconfig.TEDBTrigger;
					}
				}
			}
			catch (System.Exception)
			{
				CatalogManager.CancelUpdate();
				throw;
			}
		}

		/// <summary>
		/// Starts creating a function. The checks match the other create methods. The lock slot
		/// comes from the routine pool rather than the virtual-table pool, and the catalog update
		/// stays open until EndCreateFunction or CancelCreateFunction runs.
		/// </summary>
		public edbconfig.TEDBFunction BeginCreateFunction([System.Runtime.InteropServices.In] string NewFunctionName)
		{
			edbconfig.TEDBFunction Result;
			CheckOpened(edbstring.Units.edbstring.FormatString("CREATE FUNCTION %s", new[] {NewFunctionName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("CREATE FUNCTION %s", new[] {NewFunctionName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("CREATE FUNCTION %s", new[] {NewFunctionName}));
			TEDBLocalSessionManager PrivSessionManager = FSessionManager;
			edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
			int PrivRequired = 4;
			PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("CREATE FUNCTION %s", new[] {NewFunctionName}));
			if (FSessionManager.SystemUser(null) == false)
			{
				FDatabase.CheckSystemObject();
			}
			FCatalogManager.BeginUpdate();
			Result = FCatalog.DefaultSchema.Functions.GetNewObject(FSessionManager.CurrentUser) as edbconfig.TEDBFunction;
			Result.Name = NewFunctionName;
			Result.LockSlot = FCatalog.GetNewRoutineLockSlot();
			Result.GrantDefaultPrivileges();
			FSessionManager.CreateStatus(0, Result);
			return Result;
		}

		/// <summary>
		/// Adds the prepared function to the schema, commits the catalog update and reports
		/// success.
		/// </summary>
		public void EndCreateFunction(edbconfig.TEDBFunction NewFunction)
		{
			FCatalog.DefaultSchema.Functions.Add(NewFunction);
			FCatalogManager.EndUpdate();
			FSessionManager.CreateStatus(2, NewFunction);
		}

		/// <summary>
		/// Reports the cancel, frees the function only if it was never added (Position -1), and
		/// cancels the catalog update.
		/// </summary>
		public void CancelCreateFunction(edbconfig.TEDBFunction NewFunction)
		{
			FSessionManager.CreateStatus(1, NewFunction);
			if (NewFunction.Position == -1)
			{
				object TempObject;
				TempObject = NewFunction;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewFunction = TempObject as edbconfig.TEDBFunction;
			}
			FCatalogManager.CancelUpdate();
		}

		/// <summary>
		/// Starts altering a function by beginning a catalog update, finding the function and
		/// requiring privilege 5 on the database. There is no handler around these steps.
		/// </summary>
		public edbconfig.TEDBFunction BeginAlterFunction([System.Runtime.InteropServices.In] string ExistingFunctionName)
		{
			edbconfig.TEDBFunction Result;
			CheckOpened(edbstring.Units.edbstring.FormatString("ALTER FUNCTION %s", new[] {ExistingFunctionName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("ALTER FUNCTION %s", new[] {ExistingFunctionName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("ALTER FUNCTION %s", new[] {ExistingFunctionName}));
			FCatalogManager.BeginUpdate();
			Result = FCatalog.DefaultSchema.Functions.FindByName(ExistingFunctionName, true) as edbconfig.TEDBFunction;
			TEDBLocalSessionManager PrivSessionManager = FSessionManager;
			edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
			int PrivRequired = 5;
			PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("ALTER FUNCTION %s", new[] {Result.Name}));
			FSessionManager.AlterStatus(0, Result);
			return Result;
		}

		/// <summary>
		/// Commits a function change once an exclusive lock on the function has been taken and
		/// released.
		/// </summary>
		public void EndAlterFunction(edbconfig.TEDBFunction ExistingFunction)
		{
			TEDBDatabaseLockManager ObjectLockManager = FLockManager;
			ObjectLockManager.LockObject(ExistingFunction, edbconfig.TEDBLockType.ltExclusive);
			ObjectLockManager.UnlockObject(ExistingFunction, edbconfig.TEDBLockType.ltExclusive);
			FCatalogManager.EndUpdate();
			FSessionManager.AlterStatus(2, ExistingFunction);
		}

		public void CancelAlterFunction(edbconfig.TEDBFunction ExistingFunction)
		{
			FSessionManager.AlterStatus(1, ExistingFunction);
			FCatalogManager.CancelUpdate();
		}

		/// <summary>
		/// Drops a function inside one catalog update. Privilege 6 on the database is required, the
		/// function must not be a system object unless the caller is the system user, and it must
		/// have no dependencies. It is removed from the schema under an exclusive lock held through
		/// its routine manager, and the manager is then removed.
		/// </summary>
		public void DropFunction([System.Runtime.InteropServices.In] string FunctionName)
		{
			TEDBCatalogManager CatalogManager;
			TEDBRoutineManager FunctionManager;
			edbconfig.TEDBFunction Function;
			object ChildFunction;
			CheckOpened(edbstring.Units.edbstring.FormatString("DROP FUNCTION %s", new[] {FunctionName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("DROP FUNCTION %s", new[] {FunctionName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("DROP FUNCTION %s", new[] {FunctionName}));
			CatalogManager = FCatalogManager;
			CatalogManager.BeginUpdate();
			try
			{
				Function = CatalogManager.FCatalog.DefaultSchema.Functions.FindByName(FunctionName, FSessionManager.CurrentUser, true) as edbconfig.TEDBFunction;
				try
				{
					FSessionManager.DropStatus(0, Function);
					try
					{
						TEDBLocalSessionManager PrivSessionManager = FSessionManager;
						edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
						int PrivRequired = 6;
						PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("DROP FUNCTION %s", new[] {FunctionName}));
						if (FSessionManager.SystemUser(null) == false)
						{
							Function.CheckSystemObject();
						}
						(Function as edbconfig.TEDBRoutine).CheckDependencies();
						FunctionManager = FRoutineManagers.Get(Function) as TEDBRoutineManager;
						FunctionManager.LockObject(edbconfig.TEDBLockType.ltExclusive);
						try
						{
							CatalogManager.FCatalog.DefaultSchema.Functions.Remove(Function);
						}
						finally
						{
							FunctionManager.UnlockObject(edbconfig.TEDBLockType.ltExclusive);
						}
						FRoutineManagers.Remove(Function);
						CatalogManager.EndUpdate();
						FSessionManager.DropStatus(2, Function);
					}
					catch (System.Exception)
					{
						FSessionManager.DropStatus(1, Function);
						throw;
					}
				}
				finally
				{
					// The function object is freed only if its state shows it was removed from the
					// schema.
					if ((Function.ObjectState & edbconfig.TEDBObjectStates.osRemoved) != 0)
					{
						ChildFunction = Function;
						edbcommon.Units.edbcommon.FreeAndNil(ref ChildFunction);
						Function = ChildFunction as edbconfig.TEDBFunction;
					}
				}
			}
			catch (System.Exception)
			{
				CatalogManager.CancelUpdate();
				throw;
			}
		}

		/// <summary>
		/// Starts creating a procedure, following the same steps as BeginCreateFunction, including
		/// a lock slot from the routine pool.
		/// </summary>
		public edbconfig.TEDBProcedure BeginCreateProcedure([System.Runtime.InteropServices.In] string NewProcedureName)
		{
			edbconfig.TEDBProcedure Result;
			CheckOpened(edbstring.Units.edbstring.FormatString("CREATE PROCEDURE %s", new[] {NewProcedureName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("CREATE PROCEDURE %s", new[] {NewProcedureName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("CREATE PROCEDURE %s", new[] {NewProcedureName}));
			TEDBLocalSessionManager PrivSessionManager = FSessionManager;
			edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
			int PrivRequired = 4;
			PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("CREATE PROCEDURE %s", new[] {NewProcedureName}));
			if (FSessionManager.SystemUser(null) == false)
			{
				FDatabase.CheckSystemObject();
			}
			FCatalogManager.BeginUpdate();
			Result = FCatalog.DefaultSchema.Procedures.GetNewObject(FSessionManager.CurrentUser) as edbconfig.TEDBProcedure;
			Result.Name = NewProcedureName;
			Result.LockSlot = FCatalog.GetNewRoutineLockSlot();
			Result.GrantDefaultPrivileges();
			FSessionManager.CreateStatus(0, Result);
			return Result;
		}

		/// <summary>
		/// Adds the prepared procedure to the schema, commits the catalog update and reports
		/// success.
		/// </summary>
		public void EndCreateProcedure(edbconfig.TEDBProcedure NewProcedure)
		{
			FCatalog.DefaultSchema.Procedures.Add(NewProcedure);
			FCatalogManager.EndUpdate();
			FSessionManager.CreateStatus(2, NewProcedure);
		}

		/// <summary>
		/// Reports the cancel, frees the procedure only if it was never added (Position -1), and
		/// cancels the catalog update.
		/// </summary>
		public void CancelCreateProcedure(edbconfig.TEDBProcedure NewProcedure)
		{
			FSessionManager.CreateStatus(1, NewProcedure);
			if (NewProcedure.Position == -1)
			{
				object TempObject;
				TempObject = NewProcedure;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				NewProcedure = TempObject as edbconfig.TEDBProcedure;
			}
			FCatalogManager.CancelUpdate();
		}

		/// <summary>
		/// Starts altering a procedure by beginning a catalog update, finding the procedure and
		/// requiring privilege 5 on the database.
		/// </summary>
		public edbconfig.TEDBProcedure BeginAlterProcedure([System.Runtime.InteropServices.In] string ExistingProcedureName)
		{
			edbconfig.TEDBProcedure Result;
			CheckOpened(edbstring.Units.edbstring.FormatString("ALTER PROCEDURE %s", new[] {ExistingProcedureName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("ALTER PROCEDURE %s", new[] {ExistingProcedureName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("ALTER PROCEDURE %s", new[] {ExistingProcedureName}));
			FCatalogManager.BeginUpdate();
			Result = FCatalog.DefaultSchema.Procedures.FindByName(ExistingProcedureName, true) as edbconfig.TEDBProcedure;
			TEDBLocalSessionManager PrivSessionManager = FSessionManager;
			edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
			int PrivRequired = 5;
			PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("ALTER PROCEDURE %s", new[] {Result.Name}));
			FSessionManager.AlterStatus(0, Result);
			return Result;
		}

		/// <summary>
		/// Commits a procedure change once an exclusive lock on the procedure has been taken and
		/// released.
		/// </summary>
		public void EndAlterProcedure(edbconfig.TEDBProcedure ExistingProcedure)
		{
			TEDBDatabaseLockManager ObjectLockManager = FLockManager;
			ObjectLockManager.LockObject(ExistingProcedure, edbconfig.TEDBLockType.ltExclusive);
			ObjectLockManager.UnlockObject(ExistingProcedure, edbconfig.TEDBLockType.ltExclusive);
			FCatalogManager.EndUpdate();
			FSessionManager.AlterStatus(2, ExistingProcedure);
		}

		public void CancelAlterProcedure(edbconfig.TEDBProcedure ExistingProcedure)
		{
			FSessionManager.AlterStatus(1, ExistingProcedure);
			FCatalogManager.CancelUpdate();
		}

		/// <summary>
		/// Drops a procedure, following the DropFunction sequence against the procedure list.
		/// </summary>
		public void DropProcedure([System.Runtime.InteropServices.In] string ProcedureName)
		{
			TEDBCatalogManager CatalogManager;
			TEDBRoutineManager ProcedureManager;
			edbconfig.TEDBProcedure Procedure;
			object ChildProcedure;
			CheckOpened(edbstring.Units.edbstring.FormatString("DROP PROCEDURE %s", new[] {ProcedureName}));
			CheckNotReadOnly(edbstring.Units.edbstring.FormatString("DROP PROCEDURE %s", new[] {ProcedureName}));
			CheckNotInTransaction(edbstring.Units.edbstring.FormatString("DROP PROCEDURE %s", new[] {ProcedureName}));
			CatalogManager = FCatalogManager;
			CatalogManager.BeginUpdate();
			try
			{
				Procedure = CatalogManager.FCatalog.DefaultSchema.Procedures.FindByName(ProcedureName, FSessionManager.CurrentUser, true) as edbconfig.TEDBProcedure;
				try
				{
					FSessionManager.DropStatus(0, Procedure);
					try
					{
						TEDBLocalSessionManager PrivSessionManager = FSessionManager;
						edbconfig.TEDBDatabaseContainer PrivObject = FDatabase;
						int PrivRequired = 6;
						PrivSessionManager.CheckPrivilege(PrivObject, PrivRequired, edbstring.Units.edbstring.FormatString("DROP PROCEDURE %s", new[] {ProcedureName}));
						if (FSessionManager.SystemUser(null) == false)
						{
							Procedure.CheckSystemObject();
						}
						(Procedure as edbconfig.TEDBRoutine).CheckDependencies();
						ProcedureManager = FRoutineManagers.Get(Procedure) as TEDBRoutineManager;
						ProcedureManager.LockObject(edbconfig.TEDBLockType.ltExclusive);
						try
						{
							CatalogManager.FCatalog.DefaultSchema.Procedures.Remove(Procedure);
						}
						finally
						{
							ProcedureManager.UnlockObject(edbconfig.TEDBLockType.ltExclusive);
						}
						FRoutineManagers.Remove(Procedure);
						CatalogManager.EndUpdate();
						FSessionManager.DropStatus(2, Procedure);
					}
					catch (System.Exception)
					{
						FSessionManager.DropStatus(1, Procedure);
						throw;
					}
				}
				finally
				{
					// The procedure object is freed only if its state shows it was removed from
					// the schema.
					if ((Procedure.ObjectState & edbconfig.TEDBObjectStates.osRemoved) != 0)
					{
						ChildProcedure = Procedure;
						edbcommon.Units.edbcommon.FreeAndNil(ref ChildProcedure);
						Procedure = ChildProcedure as edbconfig.TEDBProcedure;
					}
				}
			}
			catch (System.Exception)
			{
				CatalogManager.CancelUpdate();
				throw;
			}
		}

		/// <summary>
		/// Opens a cursor on a table or view. The database must be open; OpenTableManager supplies
		/// the manager, and the cursor is created with the caller's read-only and exclusive
		/// choices. Any failure is passed to the session with code 123 before it is rethrown.
		/// </summary>
		public override edbcursor.TEDBCursor OpenTable([System.Runtime.InteropServices.In] string SchemaName, [System.Runtime.InteropServices.In] string TableName, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenReadOnly, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenExclusive)
		{
			TEDBVirtualTableManager TableManager;
			System.Exception LastException;
			edbcursor.TEDBCursor Result;
			try
			{
				CheckOpened(edbstring.Units.edbstring.FormatString("OPEN TABLE %s", new[] {TableName}));
				TableManager = OpenTableManager(SchemaName, TableName, OpenExclusive);
				Result = TableManager.CreateCursor(TableName, OpenReadOnly, OpenExclusive, true);
			}
			catch (System.Exception E)
			{
				LastException = E;
				FSessionManager.HandleException(LastException, 123);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Like OpenTable, but the manager is always opened shared and the cursor is created with
		/// false for both of the last two flags. Failures are reported with the same code 123.
		/// </summary>
		public edbcursor.TEDBCursor OpenQueryTable([System.Runtime.InteropServices.In] string SchemaName, [System.Runtime.InteropServices.In] string TableName, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenReadOnly)
		{
			TEDBVirtualTableManager TableManager;
			System.Exception LastException;
			edbcursor.TEDBCursor Result;
			try
			{
				CheckOpened(edbstring.Units.edbstring.FormatString("OPEN TABLE %s", new[] {TableName}));
				TableManager = OpenTableManager(SchemaName, TableName, false);
				Result = TableManager.CreateCursor(TableName, OpenReadOnly, false, false);
			}
			catch (System.Exception E)
			{
				LastException = E;
				FSessionManager.HandleException(LastException, 123);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Finds a routine by schema and name for the current user and opens its manager with a
		/// shared lock. The catalog read is held only for the lookup and the open.
		/// </summary>
		public TEDBRoutineManager OpenRoutine([System.Runtime.InteropServices.In] string SchemaName, [System.Runtime.InteropServices.In] string RoutineName)
		{
			TEDBCatalogManager CatalogManager = FCatalogManager;
			CatalogManager.BeginRead();
			try
			{
				edbconfig.TEDBSchema Schema = GetSchema(SchemaName);
				edbconfig.TEDBRoutine Routine = Schema.Routines.FindByName(RoutineName, FSessionManager.CurrentUser, true) as edbconfig.TEDBRoutine;
				return FRoutineManagers.Open(Routine, edbconfig.TEDBLockType.ltShared) as TEDBRoutineManager;
			}
			finally
			{
				CatalogManager.EndRead();
			}
		}

		public override edbstmtmgr.TEDBStatementManager PrepareStatement([System.Runtime.InteropServices.In] string StatementToPrepare)
		{
			edbstmtmgr.TEDBStatementManager Result = PrepareStatement(StatementToPrepare, 0, 0);
			return Result;
		}

		/// <summary>
		/// Creates a local statement manager, sets where the statement text starts, and prepares
		/// the text. If preparing fails, the new manager is freed before the exception goes on, and
		/// the session sees it with code 250. On success the caller owns the returned manager.
		/// </summary>
		public virtual edbstmtmgr.TEDBStatementManager PrepareStatement([System.Runtime.InteropServices.In] string StatementToPrepare, int StartLine, int StartColumn)
		{
			TEDBLocalStatementManager LocalResult;
			System.Exception LastException;
			edbstmtmgr.TEDBStatementManager Result;
			try
			{
				CheckOpened(edbstring.Units.edbstring.FormatString("PREPARE STATEMENT %s", new[] {StatementToPrepare}));
				Result = new TEDBLocalStatementManager(this);
				try
				{
					LocalResult = Result as TEDBLocalStatementManager;
					LocalResult.Statement.StartLine = StartLine;
					LocalResult.Statement.StartColumn = StartColumn;
					LocalResult.Prepare(StatementToPrepare);
				}
				catch (System.Exception)
				{
					object TempObject;
					TempObject = Result;
					edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
					Result = TempObject as edbstmtmgr.TEDBStatementManager;
					throw;
				}
			}
			catch (System.Exception E)
			{
				LastException = E;
				FSessionManager.HandleException(LastException, 250);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Creates and prepares a local procedure manager. It is freed if preparing fails, and the
		/// failure is reported to the session with code 260. On success the caller owns the
		/// returned manager.
		/// </summary>
		public override edbprocmgr.TEDBProcedureManager PrepareProcedure([System.Runtime.InteropServices.In] string ProcedureToPrepare)
		{
			TEDBLocalProcedureManager LocalResult;
			System.Exception LastException;
			edbprocmgr.TEDBProcedureManager Result;
			try
			{
				CheckOpened(edbstring.Units.edbstring.FormatString("PREPARE PROCEDURE %s", new[] {ProcedureToPrepare}));
				Result = new TEDBLocalProcedureManager(this);
				try
				{
					LocalResult = Result as TEDBLocalProcedureManager;
					LocalResult.Prepare(ProcedureToPrepare);
				}
				catch (System.Exception)
				{
					object TempObject;
					TempObject = Result;
					edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
					Result = TempObject as edbprocmgr.TEDBProcedureManager;
					throw;
				}
			}
			catch (System.Exception E)
			{
				LastException = E;
				FSessionManager.HandleException(LastException, 260);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Creates and prepares a local script manager. It is freed if preparing fails, and the
		/// failure is reported to the session with code 360. On success the caller owns the
		/// returned manager.
		/// </summary>
		public override edbscriptmgr.TEDBScriptManager PrepareScript([System.Runtime.InteropServices.In] string ScriptToPrepare)
		{
			System.Exception LastException;
			edbscriptmgr.TEDBScriptManager Result;
			try
			{
				CheckOpened(edbstring.Units.edbstring.FormatString("PREPARE SCRIPT %s", new[] {ScriptToPrepare}));
				Result = new TEDBLocalScriptManager(this);
				try
				{
					(Result as TEDBLocalScriptManager).Prepare(ScriptToPrepare);
				}
				catch (System.Exception)
				{
					object TempObject;
					TempObject = Result;
					edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
					Result = TempObject as edbscriptmgr.TEDBScriptManager;
					throw;
				}
			}
			catch (System.Exception E)
			{
				LastException = E;
				FSessionManager.HandleException(LastException, 360);
				throw;
			}
			return Result;
		}

		/// <summary>
		/// Starts a transaction over the given tables while a catalog read is held. Setting up the
		/// transaction tables comes first. They then receive transaction locks, the database enters
		/// the transaction and the table managers start theirs. If any of the last three steps
		/// fails, the transaction table list is cleared so no half-started transaction remains.
		/// Errors are reported with code 40.
		/// </summary>
		public override void StartTransaction([System.Runtime.InteropServices.In] string[] TableNames)
		{
			TEDBCatalogManager CatalogManager;
			System.Exception LastException;
			try
			{
				CheckNotInTransaction(edbstring.Units.edbstring.FormatString("START TRANSACTION ON %s", new[] {FDatabase.Name}));
				CatalogManager = FCatalogManager;
				CatalogManager.BeginRead();
				try
				{
					SetupTransactionTables(TableNames);
					try
					{
						LockTransactionTables(edbconfig.TEDBLockType.ltTransaction);
						FDatabase.StartTransaction();
						FTableManagers.StartTransaction();
					}
					catch (System.Exception)
					{
						ClearTransactionTables();
						throw;
					}
				}
				finally
				{
					CatalogManager.EndRead();
				}
			}
			catch (System.Exception E)
			{
				LastException = E;
				FSessionManager.HandleException(LastException, 40);
				throw;
			}
		}

		/// <summary>
		/// Commits the open transaction. Transaction tables are write-locked while the table
		/// managers commit, and the commit flushes when asked or when the session's FlushWrites is
		/// set. The write locks are released afterwards even if the commit fails. Errors are
		/// reported with code 41.
		/// </summary>
		public override void Commit([System.Runtime.InteropServices.DefaultParameterValue(true)] bool FlushAfterCommit, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool KeepLocks)
		{
			System.Exception LastException;
			try
			{
				CheckInTransaction(edbstring.Units.edbstring.FormatString("COMMIT ON %s", new[] {FDatabase.Name}));
				LockTransactionTables(edbconfig.TEDBLockType.ltWrite);
				try
				{
					FTableManagers.Commit(FlushAfterCommit || FSessionManager.FlushWrites);
				}
				finally
				{
					UnlockTransactionTables(edbconfig.TEDBLockType.ltWrite);
				}
				// With KeepLocks true the database transaction is not ended, and the transaction
				// locks and table list stay in place. Otherwise the transaction ends, its locks
				// are released, unused table managers are closed and the list is cleared.
				if (KeepLocks == false)
				{
					FDatabase.EndTransaction();
					UnlockTransactionTables(edbconfig.TEDBLockType.ltTransaction);
					FTableManagers.CloseAllUnused();
					ClearTransactionTables();
				}
			}
			catch (System.Exception E)
			{
				LastException = E;
				FSessionManager.HandleException(LastException, 41);
				throw;
			}
		}

		/// <summary>
		/// Rolls back the open transaction through the table managers, ends the database
		/// transaction, releases transaction locks, closes unused table managers and clears the
		/// transaction table list. Errors are reported with code 42.
		/// </summary>
		public override void Rollback()
		{
			System.Exception LastException;
			try
			{
				CheckInTransaction(edbstring.Units.edbstring.FormatString("ROLLBACK ON %s", new[] {FDatabase.Name}));
				FTableManagers.Rollback();
				FDatabase.EndTransaction();
				UnlockTransactionTables(edbconfig.TEDBLockType.ltTransaction);
				FTableManagers.CloseAllUnused();
				ClearTransactionTables();
			}
			catch (System.Exception E)
			{
				LastException = E;
				FSessionManager.HandleException(LastException, 42);
				throw;
			}
		}

		/// <summary>
		/// Reads delimited text from ImportFile into a table or view, using the given column list,
		/// delimiter, quote, date and time formats, AM/PM strings, decimal character and boolean
		/// strings. The file is opened before the table, and it is freed last. The target must not
		/// be read-only, and it must not be a system object unless the caller is the system user.
		/// ImportFrom's result decides whether status 2 or status 1 is sent.
		/// </summary>
		public void ImportTable([System.Runtime.InteropServices.In] string TableName, [System.Runtime.InteropServices.In] string ImportFile, [System.Runtime.InteropServices.In] string[] ColumnsToImport, [System.Runtime.InteropServices.DefaultParameterValue(',')] char DelimiterChar, [System.Runtime.InteropServices.DefaultParameterValue('"')] char QuoteChar, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue("yyyy-mm-dd")] string DateFormatStr, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue("hh:mm:ss.zzz n")] string TimeFormatStr, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue("AM")] string AMStr, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue("PM")] string PMStr, [System.Runtime.InteropServices.DefaultParameterValue('.')] char DecimalChar, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue("TRUE")] string TrueStr, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue("FALSE")] string FalseStr, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool UseHeaders, [System.Runtime.InteropServices.DefaultParameterValue(-1)] int MaxRows)
		{
			TEDBVirtualTableManager TableManager;
			edbconfig.TEDBVirtualTable Table;
			edbfilemgr.TEDBFileStream ExportStream = FSessionManager.ConfigFileManager.OpenFile(ImportFile, true, true, false);
			try
			{
				TableManager = OpenTableManager("", TableName, false);
				try
				{
					TableManager.CheckNotReadOnly(edbstring.Units.edbstring.FormatString("IMPORT TABLE %s", new[] {TableName}));
					Table = TableManager.VirtualTable;
					if (FSessionManager.SystemUser(null) == false)
					{
						Table.CheckSystemObject();
					}
					FSessionManager.ImportStatus(0, Table);
					try
					{
						if (TableManager.ImportFrom(ExportStream, ColumnsToImport, DelimiterChar, QuoteChar, DateFormatStr, TimeFormatStr, AMStr, PMStr, DecimalChar, TrueStr, FalseStr, UseHeaders, MaxRows))
						{
							FSessionManager.ImportStatus(2, Table);
						}
						else
						{
							FSessionManager.ImportStatus(1, Table);
						}
					}
					catch (System.Exception)
					{
						FSessionManager.ImportStatus(1, Table);
						throw;
					}
				}
				finally
				{
					TableManager.Close(false);
				}
			}
			finally
			{
				object TempObject;
				TempObject = ExportStream;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				ExportStream = TempObject as edbfilemgr.TEDBFileStream;
			}
		}

		/// <summary>
		/// Writes a table or view to a new delimited text file, with the same formatting options as
		/// ImportTable. Unlike import, there is no read-only or system-object check. ExportTo's
		/// result decides whether status 2 or status 1 is sent, and the file stream is freed even
		/// when the export fails.
		/// </summary>
		public void ExportTable([System.Runtime.InteropServices.In] string TableName, [System.Runtime.InteropServices.In] string ExportFile, [System.Runtime.InteropServices.In] string[] ColumnsToExport, [System.Runtime.InteropServices.DefaultParameterValue(',')] char DelimiterChar, [System.Runtime.InteropServices.DefaultParameterValue('"')] char QuoteChar, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue("yyyy-mm-dd")] string DateFormatStr, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue("hh:mm:ss.zzz n")] string TimeFormatStr, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue("AM")] string AMStr, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue("PM")] string PMStr, [System.Runtime.InteropServices.DefaultParameterValue('.')] char DecimalChar, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue("TRUE")] string TrueStr, [System.Runtime.InteropServices.In] [System.Runtime.InteropServices.DefaultParameterValue("FALSE")] string FalseStr, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool IncludeHeaders, [System.Runtime.InteropServices.DefaultParameterValue(-1)] int MaxRows)
		{
			edbconfig.TEDBVirtualTable Table;
			TEDBVirtualTableManager TableManager;
			edbfilemgr.TEDBFileStream ExportStream = FSessionManager.ConfigFileManager.CreateFile(ExportFile, true, false, false);
			try
			{
				TableManager = OpenTableManager("", TableName, false);
				try
				{
					Table = TableManager.VirtualTable;
					FSessionManager.ExportStatus(0, Table);
					try
					{
						if (TableManager.ExportTo(ExportStream, ColumnsToExport, DelimiterChar, QuoteChar, DateFormatStr, TimeFormatStr, AMStr, PMStr, DecimalChar, TrueStr, FalseStr, IncludeHeaders, MaxRows))
						{
							FSessionManager.ExportStatus(2, Table);
						}
						else
						{
							FSessionManager.ExportStatus(1, Table);
						}
					}
					catch (System.Exception)
					{
						FSessionManager.ExportStatus(1, Table);
						throw;
					}
				}
				finally
				{
					TableManager.Close(false);
				}
			}
			finally
			{
				object TempObject;
				TempObject = ExportStream;
				edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
				ExportStream = TempObject as edbfilemgr.TEDBFileStream;
			}
		}

		static TEDBLocalDatabaseManager()
		{
			// The edblocal unit's class constructor is forced to run before this class is used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		/// <summary>
		/// Leaves every field at its default, so the manager has no database, catalog or
		/// sub-managers until they are assigned elsewhere.
		/// </summary>
		public TEDBLocalDatabaseManager()
		{
		}

		/// <summary>
		/// Class reference for TEDBLocalDatabaseManager, with one shared Instance that creates
		/// managers through its sp overloads.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class MetaClass : edbdbmgr.TEDBDatabaseManager.iw
		{
			public static TEDBLocalDatabaseManager.MetaClass Instance;
			public MetaClass()
			{
				// Records TEDBLocalDatabaseManager as the type this class reference produces.
				FInstanceTypeHandle = typeof(TEDBLocalDatabaseManager).TypeHandle;
				FClassParent = edbdbmgr.TEDBDatabaseManager.iw.abf;
			}

			static MetaClass()
			{
				// The shared instance is created first, and then the manager class's static
				// constructor is forced to run.
				Instance = new TEDBLocalDatabaseManager.MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBLocalDatabaseManager).TypeHandle);
			}

			/// <summary>
			/// Creates a fully constructed manager for the given database, file manager and
			/// session.
			/// </summary>
			public override object sp(edbconfig.TEDBDatabaseContainer DatabaseToManage, edbfilemgr.TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse)
			{
				object Result = new TEDBLocalDatabaseManager(DatabaseToManage, FileManagerToUse, SessionManagerToUse);
				return Result;
			}

			/// <summary>
			/// Creates a manager through the empty constructor, leaving all of its fields unset.
			/// </summary>
			public override object sp()
			{
				object Result = new TEDBLocalDatabaseManager();
				return Result;
			}

		}

	}

}
