/*
 * Fills the engine's information tables with metadata about the default schema's tables, views,
 * temporary views and procedures, one loader per information table. Each loader reads the shared
 * FCatalog, FSessionManager and FInformationTableManager fields. It builds one row buffer and one
 * value set from the table manager, then walks the catalog objects the last current user may see.
 * For each object it resets the buffer, writes fields at fixed positions and inserts the row.
 * Field positions differ between loaders, so FInformationTableManager must hold the matching
 * information table before a loader is called. Administrators see every object; other users see
 * only objects that ObjectVisible accepts, and view and procedure definition text is further
 * limited to administrators and owners.
 */
using System;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine{
	public partial class TEDBLocalDatabaseManager : TEDBDatabaseManager
	{
		/// <summary>
		/// Loads the constraint columns table with constraint columns from the database.
		/// </summary>
		internal void LoadConstraintColumnsTable()
		{
			// The three stamps start at zero and are passed by reference to every Insert in this
			// call, so whatever Insert writes into them carries over from one inserted row to the
			// next within the same load.
			int stamp1 = 0;
			int stamp2 = 0;
			int stamp3 = 0;
			TEDBTableManager tableManager = FInformationTableManager;
			TEDBLocalSessionManager localSessionManager = FSessionManager;
			// One row and one value set are created before the loops and reused for every inserted
			// row; the value set is built over the information table's own columns and the
			// session's character set.
			TEDBRowsetRow row = tableManager.CreateNewRow();
			TEDBRowsetRowValues rowValues = new TEDBRowsetRowValues(localSessionManager.Settings.CharacterSet, tableManager.Table.Columns, true);
			// Binds the value set to the reused row, so the values written in the loop body land
			// in this row before each Insert.
			rowValues.Row = row;
			try
			{
				TEDBCatalog catalog = FCatalog;
				// Walks every table of the default schema; an administrator passes the test for
				// each table, while any other user passes only for tables whose ObjectVisible
				// accepts the last current user.
				for(int i = 0;i <= catalog.DefaultSchema.Tables.Count -1 ; i++)
				{
					if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (catalog.DefaultSchema.Tables[i].ObjectVisible(localSessionManager.LastCurrentUser)))
					{
						TEDBBaseTable table = catalog.DefaultSchema.Tables[i];
						// Called before Constraints is read, so the table's constraint list is in
						// place before it is enumerated.
						table.CheckDynamicCreation();
						for(int j = 0;j <= table.Constraints.Count -1 ; j++)
						{
							// Hidden constraints and check constraints are skipped, so only
							// constraints of the remaining types contribute column rows.
							if(!table.Constraints[j].Hidden && table.Constraints[j].ConstraintType != TEDBConstraintType.ctCheck)
							{
								TEDBConstraint constraint = table.Constraints[j];
								for(int k = 0;k <= constraint.ConstraintColumns.Count -1 ; k++)
								{
									TEDBConstraintColumn constraintColumn = constraint.ConstraintColumns[k];
									// Initialize and Clear reset the reused buffer before each
									// row, so no field from the previous row carries over into
									// this one.
									row.Initialize();
									((TEDBRowValues)rowValues).Clear();
									// Fields are written by fixed position starting at 1, and
									// these positions must match the column order of the
									// information table the manager holds.
									rowValues.Items[1].AsString = catalog.DefaultSchema.Tables[i].Name;
									rowValues.Items[2].AsString = table.Constraints[j].Name;
									rowValues.Items[3].AsString = constraintColumn.Column.Name;
									// k is the column's zero-based place within its constraint: a
									// key over columns (A, B) yields two rows, with 0 for A and 1
									// for B.
									rowValues.Items[4].AsInteger = k;
									tableManager.Insert(rowValues, ref stamp1, ref stamp2, ref stamp3, false);
								}
							}
						}
					}
				}
			}
			finally
			{
				// Frees the value set first and then the row, whether the loops finish or throw.
				// Each goes through an object variable because a ref argument must match the
				// parameter type exactly, and the as cast writes the result back into the typed
				// local.
				object rowValuesObject = rowValues;
				edbcommon.FreeAndNil(ref rowValuesObject);
				rowValues = rowValuesObject as TEDBRowsetRowValues;
				object rowObject = row;
				edbcommon.FreeAndNil(ref rowObject);
				row = rowObject as TEDBRowsetRow;
			}
		}

		/// <summary>
		/// Loads the indexes table with indexes from the database.
		/// </summary>
		internal void LoadIndexesTable()
		{
			TEDBIndex index;
			int stamp1 = 0;
			int stamp2 = 0;
			int stamp3 = 0;
			TEDBTableManager tableManager = FInformationTableManager;
			TEDBLocalSessionManager localSessionManager = FSessionManager;
			TEDBRowsetRow row = tableManager.CreateNewRow();
			TEDBRowsetRowValues rowValues = new TEDBRowsetRowValues(localSessionManager.Settings.CharacterSet, tableManager.Table.Columns, true);
			rowValues.Row = row;
			try
			{
				TEDBCatalog catalog = FCatalog;
				for(int i = 0;i <= catalog.DefaultSchema.Tables.Count -1 ; i++)
				{
					if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (catalog.DefaultSchema.Tables[i].ObjectVisible(localSessionManager.LastCurrentUser)))
					{
						TEDBBaseTable table = catalog.DefaultSchema.Tables[i];
						// The table is made ready before its Indexes list is read, as in the
						// constraint loader.
						table.CheckDynamicCreation();
						for(int j = 0;j <= table.Indexes.Count -1 ; j++)
						{
							// Hidden indexes get no row.
							if(!table.Indexes[j].Hidden)
							{
								index = table.Indexes[j];
								row.Initialize();
								((TEDBRowValues)rowValues).Clear();
								rowValues.Items[1].AsString = catalog.DefaultSchema.Tables[i].Name;
								rowValues.Items[2].AsString = index.Name;
								// The description is written only when non-empty; otherwise field
								// 3 keeps the state Clear left it in.
								if(!string.IsNullOrEmpty(index.Description))
								{
									rowValues.Items[3].AsString = index.Description;
								}
								// Field 4 gets a label per index type. Primary key, foreign key
								// and unique indexes also name their owning constraint in field 5,
								// while text indexes fill fields 6 to 8 instead. A type not listed
								// here leaves field 4 as cleared.
								switch(index.IndexType)
								{
									case TEDBIndexType.itNormal:
									{
										rowValues.Items[4].AsString = "Index";
										break;
									}
									case TEDBIndexType.itPrimaryKey:
									{
										rowValues.Items[4].AsString = "Primary Key";
										rowValues.Items[5].AsString = index.OwnerConstraint.Name;
										break;
									}
									case TEDBIndexType.itForeignKey:
									{
										rowValues.Items[4].AsString = "Foreign Key";
										rowValues.Items[5].AsString = index.OwnerConstraint.Name;
										break;
									}
									case TEDBIndexType.itUnique:
									{
										rowValues.Items[4].AsString = "Unique";
										rowValues.Items[5].AsString = index.OwnerConstraint.Name;
										break;
									}
									case TEDBIndexType.itText:
									{
										rowValues.Items[4].AsString = "Text Index";
										rowValues.Items[6].AsInteger = index.TextWordLength;
										// A text index without a filter type column leaves field 7
										// cleared.
										if(index.TextFilterTypeColumn != null)
										{
											rowValues.Items[7].AsString = index.TextFilterTypeColumn.Name;
										}
										rowValues.Items[8].AsString = index.WordGenerator.Name;
										break;
									}
								}
								// Create and drop SQL are written for every index row, whatever
								// its type.
								rowValues.Items[9].AsString = index.GetCreateSQL(true, false, false);
								rowValues.Items[10].AsString = index.GetDropSQL(true, false);
								tableManager.Insert(rowValues, ref stamp1, ref stamp2, ref stamp3, false);
							}
						}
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
		/// Loads the index columns table with index columns from the database.
		/// </summary>
		internal void LoadIndexColumnsTable()
		{
			TEDBIndexColumn indexColumn;
			int stamp1 = 0;
			int stamp2 = 0;
			int stamp3 = 0;
			TEDBTableManager tableManager = FInformationTableManager;
			TEDBLocalSessionManager localSessionManager = FSessionManager;
			TEDBRowsetRow row = tableManager.CreateNewRow();
			TEDBRowsetRowValues rowValues = new TEDBRowsetRowValues(localSessionManager.Settings.CharacterSet, tableManager.Table.Columns, true);
			rowValues.Row = row;
			try
			{
				TEDBCatalog catalog = FCatalog;
				for(int i = 0;i <= catalog.DefaultSchema.Tables.Count -1 ; i++)
				{
					if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (catalog.DefaultSchema.Tables[i].ObjectVisible(localSessionManager.LastCurrentUser)))
					{
						TEDBBaseTable table = catalog.DefaultSchema.Tables[i];
						// The table is made ready before its indexes and their columns are read.
						table.CheckDynamicCreation();
						for(int j = 0;j <= table.Indexes.Count -1 ; j++)
						{
							if(!table.Indexes[j].Hidden)
							{
								TEDBIndex index = table.Indexes[j];
								// One row per column of each visible index, with no hidden test on
								// the columns themselves.
								for(int l = 0;l <= index.IndexColumns.Count -1 ; l++)
								{
									indexColumn = index.IndexColumns[l];
									row.Initialize();
									((TEDBRowValues)rowValues).Clear();
									rowValues.Items[1].AsString = catalog.DefaultSchema.Tables[i].Name;
									rowValues.Items[2].AsString = table.Indexes[j].Name;
									rowValues.Items[3].AsString = indexColumn.SourceColumn.Name;
									rowValues.Items[4].AsBoolean = indexColumn.Descending;
									// A collation name is written only for char columns and for
									// blob columns with subtype 150. The collation comes from the
									// index column rather than from its source column, and for any
									// other type field 5 stays cleared.
									if(indexColumn.SourceColumn.DataType == edbtype.TYPE_CHAR || (indexColumn.SourceColumn.DataType == edbtype.TYPE_BLOB && indexColumn.SourceColumn.SubType == 150))
									{
										rowValues.Items[5].AsString = localSessionManager.GetCollationName(indexColumn.Collation);
									}
									// l is the column's zero-based place in the index: an index
									// over (Name, Id) gives Name 0 and Id 1.
									rowValues.Items[6].AsInteger = l;
									tableManager.Insert(rowValues, ref stamp1, ref stamp2, ref stamp3, false);
								}
							}
						}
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
		/// Loads the triggers table with triggers from the database.
		/// </summary>
		internal void LoadTriggersTable()
		{
			int stamp1 = 0;
			int stamp2 = 0;
			int stamp3 = 0;
			TEDBTableManager tableManager = FInformationTableManager;
			TEDBLocalSessionManager localSessionManager = FSessionManager;
			TEDBRowsetRow row = tableManager.CreateNewRow();
			TEDBRowsetRowValues rowValues = new TEDBRowsetRowValues(localSessionManager.Settings.CharacterSet, tableManager.Table.Columns, true);
			rowValues.Row = row;
			try
			{
				TEDBCatalog catalog = FCatalog;
				for(int i = 0;i <= catalog.DefaultSchema.Tables.Count -1 ; i++)
				{
					if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (catalog.DefaultSchema.Tables[i].ObjectVisible(localSessionManager.LastCurrentUser)))
					{
						TEDBBaseTable table = catalog.DefaultSchema.Tables[i];
						// The table is made ready before its Triggers list is read.
						table.CheckDynamicCreation();
						// Unlike constraints and indexes, every trigger is listed, with no Hidden
						// test.
						for(int j = 0;j <= table.Triggers.Count -1 ; j++)
						{
							TEDBTrigger trigger = table.Triggers[j];
							row.Initialize();
							((TEDBRowValues)rowValues).Clear();
							rowValues.Items[1].AsString = catalog.DefaultSchema.Tables[i].Name;
							rowValues.Items[2].AsString = trigger.Name;
							// Description and condition are optional: each is written only when
							// non-empty, so a trigger without a condition leaves field 6 cleared.
							if(!string.IsNullOrEmpty(trigger.Description))
							{
								rowValues.Items[3].AsString = trigger.Description;
							}
							rowValues.Items[4].AsString = trigger.ActionTimeName;
							rowValues.Items[5].AsString = trigger.ActionTypeName;
							if(!string.IsNullOrEmpty(trigger.ConditionExpr.Expression))
							{
								rowValues.Items[6].AsString = trigger.ConditionExpr.Expression;
							}
							// The definition expression is written unconditionally, unlike the
							// optional condition above it.
							rowValues.Items[7].AsString = trigger.Definition.Expression;
							rowValues.Items[8].AsBoolean = trigger.Enabled;
							// j is the trigger's zero-based position in its table's Triggers list;
							// because no trigger is skipped, positions run without gaps.
							rowValues.Items[9].AsInteger = j;
							// Trigger rows carry create and drop SQL for every visible table, with
							// no owner check like the one used for views and procedures.
							rowValues.Items[10].AsString = trigger.GetCreateSQL(true, false, false);
							rowValues.Items[11].AsString = trigger.GetDropSQL(true, false);
							tableManager.Insert(rowValues, ref stamp1, ref stamp2, ref stamp3, false);
						}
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
		/// Loads the trigger columns table with trigger columns from the database.
		/// </summary>
		internal void LoadTriggerColumnsTable()
		{
			TEDBTriggerColumn triggerColumn;
			int stamp1 = 0;
			int stamp2 = 0;
			int stamp3 = 0;
			TEDBTableManager tableManager = FInformationTableManager;
			TEDBLocalSessionManager localSessionManager = FSessionManager;
			TEDBRowsetRow row = tableManager.CreateNewRow();
			TEDBRowsetRowValues rowValues = new TEDBRowsetRowValues(localSessionManager.Settings.CharacterSet, tableManager.Table.Columns, true);
			rowValues.Row = row;
			try
			{
				TEDBCatalog catalog = FCatalog;
				for(int i = 0;i <= catalog.DefaultSchema.Tables.Count -1 ; i++)
				{
					if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (catalog.DefaultSchema.Tables[i].ObjectVisible(localSessionManager.LastCurrentUser)))
					{
						TEDBBaseTable table = catalog.DefaultSchema.Tables[i];
						table.CheckDynamicCreation();
						for(int j = 0;j <= table.Triggers.Count -1 ; j++)
						{
							TEDBTrigger trigger = table.Triggers[j];
							// One row per trigger column, so a trigger with no columns adds
							// nothing to this table.
							for(int k = 0;k <= trigger.TriggerColumns.Count -1 ; k++)
							{
								triggerColumn = trigger.TriggerColumns[k];
								row.Initialize();
								((TEDBRowValues)rowValues).Clear();
								rowValues.Items[1].AsString = catalog.DefaultSchema.Tables[i].Name;
								rowValues.Items[2].AsString = table.Triggers[j].Name;
								rowValues.Items[3].AsString = triggerColumn.Column.Name;
								// k is the column's zero-based place in the trigger's column list.
								rowValues.Items[4].AsInteger = k;
								tableManager.Insert(rowValues, ref stamp1, ref stamp2, ref stamp3, false);
							}
						}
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
		/// Loads the views table with views from the database.
		/// </summary>
		internal void LoadViewsTable()
		{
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
				// Walks the default schema's Views list with the same visibility test as the table
				// loaders.
				for(int i = 0;i <= catalog.DefaultSchema.Views.Count -1 ; i++)
				{
					if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (catalog.DefaultSchema.Views[i].ObjectVisible(localSessionManager.LastCurrentUser)))
					{
						TEDBView view = catalog.DefaultSchema.Views[i];
						row.Initialize();
						((TEDBRowValues)rowValues).Clear();
						rowValues.Items[1].AsString = view.Name;
						if(!string.IsNullOrEmpty(view.Description))
						{
							rowValues.Items[2].AsString = view.Description;
						}
						if(!string.IsNullOrEmpty(view.Attributes))
						{
							rowValues.Items[3].AsString = view.Attributes;
						}
						// The user version is stored through AsCurrency.
						rowValues.Items[4].AsCurrency = view.UserVersion;
						// The definition, and the create and drop SQL below, are written only for
						// an administrator or the view's owner. Other users still get a row, with
						// fields 5, 8 and 9 cleared. Ownership is tested with object.Equals, so it
						// follows the owner type's equality.
						if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (object.Equals(view.Owner, localSessionManager.LastCurrentUser)))
						{
							rowValues.Items[5].AsString = view.Definition.Expression;
						}
						// Updateable and WithCheck are written for every visible view, owner or
						// not.
						rowValues.Items[6].AsBoolean = view.Updateable;
						rowValues.Items[7].AsBoolean = view.WithCheck;
						if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (object.Equals(view.Owner, localSessionManager.LastCurrentUser)))
						{
							rowValues.Items[8].AsString = view.GetCreateSQL(true, false, false);
							rowValues.Items[9].AsString = view.GetDropSQL(true, false);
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
		/// Loads the temporary views table with temporary views from the database.
		/// </summary>
		internal void LoadTemporaryViewsTable()
		{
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
				// Walks the TemporaryViews list rather than Views, and records fewer fields per
				// view.
				for(int i = 0;i <= catalog.DefaultSchema.TemporaryViews.Count -1 ; i++)
				{
					if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (catalog.DefaultSchema.TemporaryViews[i].ObjectVisible(localSessionManager.LastCurrentUser)))
					{
						TEDBView view = catalog.DefaultSchema.TemporaryViews[i];
						row.Initialize();
						((TEDBRowValues)rowValues).Clear();
						// Field 1 takes InternalName rather than Name.
						rowValues.Items[1].AsString = view.InternalName;
						if(!string.IsNullOrEmpty(view.Description))
						{
							rowValues.Items[2].AsString = view.Description;
						}
						// As for views, the definition is written only for an administrator or the
						// owner; other users get field 3 cleared.
						if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (object.Equals(view.Owner, localSessionManager.LastCurrentUser)))
						{
							rowValues.Items[3].AsString = view.Definition.Expression;
						}
						rowValues.Items[4].AsBoolean = view.Updateable;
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
		/// Loads the view privileges table with view privileges from the database.
		/// </summary>
		internal void LoadViewPrivilegesTable()
		{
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
				// The view visibility test comes first; privileges of a view the user cannot see
				// are never examined.
				for(int i = 0;i <= catalog.DefaultSchema.Views.Count -1 ; i++)
				{
					if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (catalog.DefaultSchema.Views[i].ObjectVisible(localSessionManager.LastCurrentUser)))
					{
						TEDBView view = catalog.DefaultSchema.Views[i];
						for(int j = 0;j <= view.Privileges.Count -1 ; j++)
						{
							// Privileges with no GrantedTo are skipped, which also keeps
							// GrantedTo.Name below from being read on null.
							if(view.Privileges[j].GrantedTo != null)
							{
								// A privilege is listed for an administrator, for the user it was
								// granted to, or when it was granted to a role the user holds. For
								// example, a privilege granted to role R shows for user U only
								// when U.HasBeenGrantedRole(R) is true.
								if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (object.Equals(view.Privileges[j].GrantedTo, localSessionManager.LastCurrentUser)) || (view.Privileges[j].GrantedTo is TEDBRole && localSessionManager.LastCurrentUser.HasBeenGrantedRole(((TEDBRole)view.Privileges[j].GrantedTo))))
								{
									TEDBPrivilege privilege = view.Privileges[j];
									row.Initialize();
									((TEDBRowValues)rowValues).Clear();
									rowValues.Items[1].AsString = catalog.DefaultSchema.Views[i].Name;
									// One row per listed privilege, naming the privilege, its
									// grantee and its grantor.
									rowValues.Items[2].AsString = privilege.Name;
									rowValues.Items[3].AsString = privilege.GrantedTo.Name;
									rowValues.Items[4].AsString = privilege.GrantedBy.Name;
									tableManager.Insert(rowValues, ref stamp1, ref stamp2, ref stamp3, false);
								}
							}
						}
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
		/// Loads the view columns table with view columns from the database.
		/// </summary>
		internal void LoadViewColumnsTable()
		{
			TEDBColumn column;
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
				for(int i = 0;i <= catalog.DefaultSchema.Views.Count -1 ; i++)
				{
					if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (catalog.DefaultSchema.Views[i].ObjectVisible(localSessionManager.LastCurrentUser)))
					{
						TEDBView view = catalog.DefaultSchema.Views[i];
						for(int j = 0;j <= view.Columns.Count -1 ; j++)
						{
							// Hidden columns get no row, but the loop counter j still counts them.
							if(!view.Columns[j].Hidden)
							{
								column = view.Columns[j];
								row.Initialize();
								((TEDBRowValues)rowValues).Clear();
								rowValues.Items[1].AsString = catalog.DefaultSchema.Views[i].Name;
								rowValues.Items[2].AsString = column.Name;
								rowValues.Items[3].AsString = column.Origin;
								// The type name is built from both data type and subtype.
								rowValues.Items[4].AsString = edbtypefunc.DataTypeToString(column.DataType, column.SubType);
								// Fields 5 to 8 depend on the data type; any type not listed here
								// leaves all four cleared.
								switch(column.DataType)
								{
									case edbtype.TYPE_CHAR:
									case edbtype.TYPE_BYTE:
									{
										// Char and byte columns both record a length, but only char
										// records a collation.
										if(column.DataType == edbtype.TYPE_CHAR)
										{
											rowValues.Items[5].AsString = localSessionManager.GetCollationName(column.Collation);
										}
										// The length is written for both char and byte columns.
										rowValues.Items[6].AsInteger = column.Length;
										break;
									}
									case edbtype.TYPE_BLOB:
									{
										// A blob column gets a collation only with subtype 150 and
										// never a length.
										if(column.SubType == 150)
										{
											rowValues.Items[5].AsString = localSessionManager.GetCollationName(column.Collation);
										}
										break;
									}
									case edbtype.TYPE_INT16:
									case edbtype.TYPE_INT32:
									case edbtype.TYPE_INT64:
									{
										// The integer types record only a scale, leaving
										// precision in field 7 null.
										rowValues.Items[8].AsInteger = column.Scale;
										break;
									}
									case edbtype.TYPE_FLOAT:
									{
										// Float and decimal columns get a fixed precision
										// rather than one read from the column. Decimal also
										// records its scale.
										rowValues.Items[7].AsInteger = 16;
										break;
									}
									case edbtype.TYPE_DECIMAL:
									{
										rowValues.Items[7].AsInteger = 19;
										rowValues.Items[8].AsInteger = column.Scale;
										break;
									}
								}
								// j counts hidden columns too: columns [A, hidden H, B] give A the
								// value 0 and B the value 2, so positions can skip numbers.
								rowValues.Items[9].AsInteger = j;
								tableManager.Insert(rowValues, ref stamp1, ref stamp2, ref stamp3, false);
							}
						}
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
		/// Loads the view indexes table with view indexes from the database.
		/// </summary>
		internal void LoadViewIndexesTable()
		{
			TEDBIndex index;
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
				for(int i = 0;i <= catalog.DefaultSchema.Views.Count -1 ; i++)
				{
					if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (catalog.DefaultSchema.Views[i].ObjectVisible(localSessionManager.LastCurrentUser)))
					{
						TEDBView view = catalog.DefaultSchema.Views[i];
						// Hidden view indexes get no row; this loader reads view.Indexes without
						// calling CheckDynamicCreation first.
						for(int j = 0;j <= view.Indexes.Count -1 ; j++)
						{
							if(!view.Indexes[j].Hidden)
							{
								index = view.Indexes[j];
								row.Initialize();
								((TEDBRowValues)rowValues).Clear();
								rowValues.Items[1].AsString = catalog.DefaultSchema.Views[i].Name;
								rowValues.Items[2].AsString = index.Name;
								if(!string.IsNullOrEmpty(index.Description))
								{
									rowValues.Items[3].AsString = index.Description;
								}
								// Every view index row gets the fixed label Index; view indexes go
								// through no type switch as table indexes do.
								rowValues.Items[4].AsString = "Index";
								// Create and drop SQL are written for every listed view index.
								rowValues.Items[5].AsString = index.GetCreateSQL(true, false, false);
								rowValues.Items[6].AsString = index.GetDropSQL(true, false);
								tableManager.Insert(rowValues, ref stamp1, ref stamp2, ref stamp3, false);
							}
						}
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
		/// Loads the view index columns table with view index columns from the database.
		/// </summary>
		internal void LoadViewIndexColumnsTable()
		{
			TEDBIndexColumn indexColumn;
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
				for(int i = 0;i <= catalog.DefaultSchema.Views.Count -1 ; i++)
				{
					if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (catalog.DefaultSchema.Views[i].ObjectVisible(localSessionManager.LastCurrentUser)))
					{
						TEDBView view = catalog.DefaultSchema.Views[i];
						// The view is made ready before its indexes and their columns are read.
						view.CheckDynamicCreation();
						for(int j = 0;j <= view.Indexes.Count -1 ; j++)
						{
							if(!view.Indexes[j].Hidden)
							{
								TEDBIndex index = view.Indexes[j];
								for(int l = 0;l <= index.IndexColumns.Count -1 ; l++)
								{
									indexColumn = index.IndexColumns[l];
									row.Initialize();
									((TEDBRowValues)rowValues).Clear();
									rowValues.Items[1].AsString = catalog.DefaultSchema.Views[i].Name;
									rowValues.Items[2].AsString = view.Indexes[j].Name;
									rowValues.Items[3].AsString = indexColumn.SourceColumn.Name;
									rowValues.Items[4].AsBoolean = indexColumn.Descending;
									// The same collation rule as for table index columns: only
									// char, or blob with subtype 150, gets field 5.
									if(indexColumn.SourceColumn.DataType == edbtype.TYPE_CHAR || (indexColumn.SourceColumn.DataType == edbtype.TYPE_BLOB && indexColumn.SourceColumn.SubType == 150))
									{
										rowValues.Items[5].AsString = localSessionManager.GetCollationName(indexColumn.Collation);
									}
									// l is the column's zero-based place in the view index.
									rowValues.Items[6].AsInteger = l;
									tableManager.Insert(rowValues, ref stamp1, ref stamp2, ref stamp3, false);
								}
							}
						}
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
		/// Loads the procedures table with procedures from the database.
		/// </summary>
		internal void LoadProceduresTable()
		{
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
				// Walks the default schema's procedures with the usual visibility test.
				for(int i = 0;i <= catalog.DefaultSchema.Procedures.Count -1 ; i++)
				{
					if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (catalog.DefaultSchema.Procedures[i].ObjectVisible(localSessionManager.LastCurrentUser)))
					{
						TEDBProcedure procedure = catalog.DefaultSchema.Procedures[i];
						row.Initialize();
						((TEDBRowValues)rowValues).Clear();
						rowValues.Items[1].AsString = procedure.Name;
						if(!string.IsNullOrEmpty(procedure.Description))
						{
							rowValues.Items[2].AsString = procedure.Description;
						}
						if(!string.IsNullOrEmpty(procedure.Attributes))
						{
							rowValues.Items[3].AsString = procedure.Attributes;
						}
						// The user version is stored through AsCurrency, as for views.
						rowValues.Items[4].AsCurrency = procedure.UserVersion;
						// The implementation type picks the field 5 label, SQL or External; only
						// external procedures also record a module name in field 7. Any other
						// implementation type leaves fields 5 to 7 cleared.
						switch(procedure.ImplementationType)
						{
							case TEDBRoutineImplType.rtEDBImpl:
							{
								rowValues.Items[5].AsString = "SQL";
								// In both branches the definition is written only for an
								// administrator or the procedure's owner.
								if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (object.Equals(procedure.Owner, localSessionManager.LastCurrentUser)))
								{
									rowValues.Items[6].AsString = procedure.Definition.Expression;
								}
								break;
							}
							case TEDBRoutineImplType.rtEXTImpl:
							{
								rowValues.Items[5].AsString = "External";
								if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (object.Equals(procedure.Owner, localSessionManager.LastCurrentUser)))
								{
									rowValues.Items[6].AsString = procedure.Definition.Expression;
								}
								rowValues.Items[7].AsString = procedure.ModuleName;
								break;
							}
						}
						// The parameter count is written for every visible procedure, even when
						// its definition is withheld.
						rowValues.Items[8].AsInteger = procedure.Params.Count;
						if((localSessionManager.AdministratorUser(localSessionManager.LastCurrentUser)) || (object.Equals(procedure.Owner, localSessionManager.LastCurrentUser)))
						{
							// The cast binds the call to the GetCreateSQL visible on TEDBRoutine;
							// like the drop SQL, it is written only for an administrator or the
							// owner.
							rowValues.Items[9].AsString = ((TEDBRoutine)procedure).GetCreateSQL(true, false, false);
							rowValues.Items[10].AsString = procedure.GetDropSQL(true, false);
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

	}
}
