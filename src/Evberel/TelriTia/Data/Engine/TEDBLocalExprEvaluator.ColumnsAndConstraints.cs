/*
 * Turns parsed column and constraint tokens into table metadata for CREATE and ALTER TABLE work:
 * column definitions, column-level and table-level constraints, the indexes that back them, and
 * foreign-key targets. EvaluateTableColumnAdd and EvaluateTableColumnAlter fill a column through
 * EvaluateColumn and then hand the same token to EvaluateTableColumnConstraintAdd. For foreign
 * keys that method also calls SetConstraintTargetProperties. Each step ORs flags into
 * Table.AlterState, which records what the table change needs, such as a row or index rebuild. New
 * child objects come from each collection's GetNewObject; on failure they are passed to FreeAndNil
 * and the exception is rethrown.
 */
using System;
using System.Runtime.InteropServices;
namespace Evberel.TelriTia.Data.Engine
{
	using System.Data;
	using System;
	using System.Data.Common;
	
	/// <summary>edblocal.pas</summary>
	public partial class TEDBLocalExprEvaluator : Evberel.TelriTia.Data.Engine.TEDBExprEvaluator
	{
		/// <summary>
		/// Copies the type attributes already on Token, then reads optional argument slots: 1 holds
		/// blob compression, 2 one default/generated/identity/computed clause, 3 a NOT NULL clause
		/// with an optional error, and 5 a description. Slot values are evaluated with
		/// EvaluateNextToken before their Value is read.
		/// </summary>
		protected internal void EvaluateColumn(Evberel.TelriTia.Data.Engine.TEDBColumn Column, Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
		{
			// Token carries the type here only because callers run AssignType from the column-type
			// token first.
			Column.Name = Token.Name;
			Column.DataType = Token.DataType;
			Column.SubType = Token.SubType;
			Column.Length = Token.Length;
			Column.Scale = Token.Scale;
			Column.Collation = Token.Collation;
			// Compression is an integer nested one level down, inside the slot-1 token's own first
			// argument.
			if (Token.ArgumentTokens[1] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[1].ArgumentTokens[0]);
				Column.BlobCompression = Token.ArgumentTokens[1].ArgumentTokens[0].Value.AsInteger;
			}
			if (Token.ArgumentTokens[2] != null)
			{
				// At most one of these clauses applies per column, so a generated column is never
				// also defaulted by this method.
				Evberel.TelriTia.Data.Engine.TEDBExprToken LToken = Token.ArgumentTokens[2];
				switch (LToken.TokenOperator)
				{
					case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toDEFAULT:
					{
						Column.Defaulted = true;
						// The expression text is stored unevaluated as TokenConstant and is
						// evaluated later, per row.
						Column.DefaultExpr.Expression = LToken.TokenConstant;
						break;
					}
					case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toGENERATED:
					{
						Column.Generated = true;
						Column.GenerateExpr.Expression = LToken.TokenConstant;
						// Generated, plain identity and computed columns are marked read-only; a
						// defaulted column stays writable.
						Column.ReadOnly = true;
						break;
					}
					case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toDEFAULTIDENTITY:
					case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toIDENTITY:
					{
						Column.Identity = true;
						// DEFAULT IDENTITY only supplies a value when none is given, so the column
						// stays writable; plain IDENTITY makes it read-only.
						if (LToken.TokenOperator == Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toDEFAULTIDENTITY)
							Column.DefaultIdentity = true;
						else
							Column.ReadOnly = true;
						// Seed and increment are each optional; any part not given keeps the value
						// the new column object already has.
						if (LToken.ArgumentTokens[0] != null)
						{
							EvaluateNextToken(LToken.ArgumentTokens[0]);
							Column.SeedValue = LToken.ArgumentTokens[0].Value.AsInteger;
						}
						if (LToken.ArgumentTokens[1] != null)
						{
							EvaluateNextToken(LToken.ArgumentTokens[1]);
							Column.IncrementValue = LToken.ArgumentTokens[1].Value.AsInteger;
						}
						break;
					}
					case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toCOMPUTED:
					{
						Column.Computed = true;
						Column.ComputeExpr.Expression = LToken.TokenConstant;
						Column.ReadOnly = true;
						break;
					}
					default:
					break;
				}
			}
			if (Token.ArgumentTokens[3] != null)
			{
				// Any slot-3 token marks the column required, whether or not a custom error
				// follows.
				Column.Required = true;
				Evberel.TelriTia.Data.Engine.TEDBExprToken LToken = Token.ArgumentTokens[3];
				// The custom error code and message are given as a pair, so slot 1 is read
				// whenever slot 0 is present.
				if (LToken.ArgumentTokens[0] != null)
				{
					EvaluateNextToken(LToken.ArgumentTokens[0]);
					EvaluateNextToken(LToken.ArgumentTokens[1]);
					Column.ErrorCode = LToken.ArgumentTokens[0].Value.AsInteger;
					Column.ErrorMessage = LToken.ArgumentTokens[1].Value.AsString;
				}
			}
			if (Token.ArgumentTokens[5] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[5]);
				Column.Description = Token.ArgumentTokens[5].Value.AsString;
			}
		}
		
		/// <summary>
		/// Builds constraints declared inline on a single column; every one of them covers just
		/// that column. When Altering is true, only the constraint is recorded and no enforcing
		/// index is created. Each constraint token may carry a custom error in its slot 5.
		/// </summary>
		protected internal void EvaluateTableColumnConstraintAdd(Evberel.TelriTia.Data.Engine.TEDBBaseTable Table, Evberel.TelriTia.Data.Engine.TEDBColumn Column, Evberel.TelriTia.Data.Engine.TEDBExprToken Token, [DefaultParameterValue(false)] bool Altering)
		{
			if (Token.ArgumentTokens[4] != null)
			{
				{
					// Slot 4 holds a list token whose arguments are the column's constraint
					// clauses, each processed in order.
					Evberel.TelriTia.Data.Engine.TEDBExprToken ConstraintTokens = Token.ArgumentTokens[4];
					int LastIndex = ConstraintTokens.NumArguments - 1;
					for (int I = 0; I <= LastIndex; I++)
					{
						// A constraint object is created before its kind is known; its Name comes
						// from the clause and may be empty.
						Evberel.TelriTia.Data.Engine.TEDBConstraint Constraint = Table.Constraints.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBConstraint;
						Constraint.Name = ConstraintTokens.ArgumentTokens[I].Name;
						Evberel.TelriTia.Data.Engine.TEDBExprToken LToken = ConstraintTokens.ArgumentTokens[I];
						switch (LToken.TokenOperator)
						{
							case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toPRIMARYKEY:
							{
								try
								{
									Constraint.ConstraintType = Evberel.TelriTia.Data.Engine.TEDBConstraintType.ctPrimaryKey;
									if (string.IsNullOrEmpty(Constraint.Name))
									{
										// The inline primary-key default name is the fixed
										// "PrimaryKey", not based on the column name.
										Constraint.Name = "PrimaryKey";
									}
									Evberel.TelriTia.Data.Engine.TEDBConstraintColumn ConstraintColumn = Constraint.ConstraintColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBConstraintColumn;
									ConstraintColumn.Column = Column;
									Constraint.ConstraintColumns.Add(ConstraintColumn);
									Table.Constraints.Add(Constraint);
									// asKeyConstraintAdded separates key constraints from check
									// constraints, which set asCheckConstraintAdded instead.
									Table.AlterState |= Evberel.TelriTia.Data.Engine.TEDBAlterStates.asConstraintsAltered | Evberel.TelriTia.Data.Engine.TEDBAlterStates.asKeyConstraintAdded;
								}
								catch (System.Exception)
								{
									object Obj = Constraint;
									Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
									throw;
								}
								// With Altering false, an index of the same name and a matching
								// index type is built on the column. Its OwnerConstraint and the
								// constraint's EnforcingIndex point at each other, and the table
								// is flagged for an index rebuild.
								if (Altering == false)
								{
									Evberel.TelriTia.Data.Engine.TEDBIndex Index = Table.Indexes.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndex;
									try
									{
										Index.Name = Constraint.Name;
										Index.IndexType = Evberel.TelriTia.Data.Engine.TEDBIndexType.itPrimaryKey;
										Index.OwnerConstraint = Constraint;
										Evberel.TelriTia.Data.Engine.TEDBIndexColumn IndexColumn = Index.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn;
										IndexColumn.SourceColumn = Column;
										Index.IndexColumns.Add(IndexColumn);
										Table.Indexes.Add(Index);
										Table.AlterState |= Evberel.TelriTia.Data.Engine.TEDBAlterStates.asRebuild | Evberel.TelriTia.Data.Engine.TEDBAlterStates.asRebuildIndexes;
									}
									catch (System.Exception)
									{
										object Obj = Index;
										Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
										throw;
									}
									// EnforcingIndex is set only after the index was added without
									// error, so a failed index build never leaves the constraint
									// pointing at a freed index.
									Constraint.EnforcingIndex = Index;
								}
							}
							break;
							case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toUNIQUE:
							{
								try
								{
									Constraint.ConstraintType = Evberel.TelriTia.Data.Engine.TEDBConstraintType.ctUnique;
									if (string.IsNullOrEmpty(Constraint.Name))
									{
										// For a column named Qty, an unnamed unique constraint
										// becomes "UniqueKey_Qty".
										Constraint.Name = "UniqueKey_" + Column.Name;
									}
									Evberel.TelriTia.Data.Engine.TEDBConstraintColumn ConstraintColumn = Constraint.ConstraintColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBConstraintColumn;
									ConstraintColumn.Column = Column;
									Constraint.ConstraintColumns.Add(ConstraintColumn);
									Table.Constraints.Add(Constraint);
									Table.AlterState |= Evberel.TelriTia.Data.Engine.TEDBAlterStates.asConstraintsAltered | Evberel.TelriTia.Data.Engine.TEDBAlterStates.asKeyConstraintAdded;
								}
								catch (System.Exception)
								{
									object Obj = Constraint;
									Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
									throw;
								}
								if (Altering == false)
								{
									Evberel.TelriTia.Data.Engine.TEDBIndex Index = Table.Indexes.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndex;
									try
									{
										Index.Name = Constraint.Name;
										Index.IndexType = Evberel.TelriTia.Data.Engine.TEDBIndexType.itUnique;
										Index.OwnerConstraint = Constraint;
										Evberel.TelriTia.Data.Engine.TEDBIndexColumn IndexColumn = Index.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn;
										IndexColumn.SourceColumn = Column;
										Index.IndexColumns.Add(IndexColumn);
										Table.Indexes.Add(Index);
										Table.AlterState |= Evberel.TelriTia.Data.Engine.TEDBAlterStates.asRebuild | Evberel.TelriTia.Data.Engine.TEDBAlterStates.asRebuildIndexes;
									}
									catch (System.Exception)
									{
										object Obj = Index;
										Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
										throw;
									}
									Constraint.EnforcingIndex = Index;
								}
							}
							break;
							case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toFOREIGNKEY:
							{
								try
								{
									Constraint.ConstraintType = Evberel.TelriTia.Data.Engine.TEDBConstraintType.ctForeignKey;
									if (string.IsNullOrEmpty(Constraint.Name))
									{
										// Named like unique keys, with the prefix "ForeignKey_",
										// so Qty gives "ForeignKey_Qty".
										Constraint.Name = "ForeignKey_" + Column.Name;
									}
									Evberel.TelriTia.Data.Engine.TEDBConstraintColumn ConstraintColumn = Constraint.ConstraintColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBConstraintColumn;
									ConstraintColumn.Column = Column;
									Constraint.ConstraintColumns.Add(ConstraintColumn);
									Table.Constraints.Add(Constraint);
									Table.AlterState |= Evberel.TelriTia.Data.Engine.TEDBAlterStates.asConstraintsAltered | Evberel.TelriTia.Data.Engine.TEDBAlterStates.asKeyConstraintAdded;
								}
								catch (System.Exception)
								{
									object Obj = Constraint;
									Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
									throw;
								}
								if (Altering == false)
								{
									Evberel.TelriTia.Data.Engine.TEDBIndex Index = Table.Indexes.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndex;
									try
									{
										Index.Name = Constraint.Name;
										Index.IndexType = Evberel.TelriTia.Data.Engine.TEDBIndexType.itForeignKey;
										Index.OwnerConstraint = Constraint;
										Evberel.TelriTia.Data.Engine.TEDBIndexColumn IndexColumn = Index.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn;
										IndexColumn.SourceColumn = Column;
										Index.IndexColumns.Add(IndexColumn);
										Table.Indexes.Add(Index);
										Table.AlterState |= Evberel.TelriTia.Data.Engine.TEDBAlterStates.asRebuild | Evberel.TelriTia.Data.Engine.TEDBAlterStates.asRebuildIndexes;
									}
									catch (System.Exception)
									{
										object Obj = Index;
										Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
										throw;
									}
									Constraint.EnforcingIndex = Index;
								}
								// This is the same clause token as LToken; its referenced table,
								// columns and ON UPDATE / ON DELETE actions are resolved after the
								// local side and its index are in place.
								this.SetConstraintTargetProperties(Table, Constraint, Token.ArgumentTokens[4].ArgumentTokens[I]);
							}
							break;
							case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toCHECK:
							{
								try
								{
									Constraint.ConstraintType = Evberel.TelriTia.Data.Engine.TEDBConstraintType.ctCheck;
									if (string.IsNullOrEmpty(Constraint.Name))
									{
										Constraint.Name = "Check_" + Column.Name;
									}
									// A check has no constraint columns and no index; only the
									// expression text is kept.
									Constraint.CheckExpr.Expression = LToken.TokenConstant;
									Table.Constraints.Add(Constraint);
									Table.AlterState |= Evberel.TelriTia.Data.Engine.TEDBAlterStates.asConstraintsAltered | Evberel.TelriTia.Data.Engine.TEDBAlterStates.asCheckConstraintAdded;
								}
								catch (System.Exception)
								{
									object Obj = Constraint;
									Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
									throw;
								}
							}
							break;
						}
						// The custom error is read after the switch, so it applies to whichever
						// constraint kind was built.
						if (LToken.ArgumentTokens[5] != null)
						{
							Evberel.TelriTia.Data.Engine.TEDBExprToken Error = LToken.ArgumentTokens[5];
							EvaluateNextToken(Error.ArgumentTokens[0]);
							EvaluateNextToken(Error.ArgumentTokens[1]);
							Constraint.ErrorCode = Error.ArgumentTokens[0].Value.AsInteger;
							Constraint.ErrorMessage = Error.ArgumentTokens[1].Value.AsString;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Adds a column to Table from a column-definition token, places it at the requested
		/// position, and then adds any inline constraints. Token slot 0 is the column-type token
		/// and slot 6 the optional position.
		/// </summary>
		protected internal void EvaluateTableColumnAdd(Evberel.TelriTia.Data.Engine.TEDBBaseTable Table, Evberel.TelriTia.Data.Engine.TEDBExprToken Token, [DefaultParameterValue(false)] bool Altering)
		{
			Evberel.TelriTia.Data.Engine.TEDBExprToken ColumnToken = Token.ArgumentTokens[0];
			// Collation is evaluated only for string and CLOB types; other types never read the
			// collation slot of the type token.
			if ((ColumnToken.DataType == Evberel.TelriTia.Data.Engine.EDBDataType.dtString) || ((ColumnToken.DataType == Evberel.TelriTia.Data.Engine.EDBDataType.dtBlob) && (ColumnToken.SubType == Evberel.TelriTia.Data.Engine.TEDBDataSubType.stClob)))
			{
				if (ColumnToken.ArgumentTokens[1] != null)
				{
					EvaluateCollation(ColumnToken.ArgumentTokens[1]);
					ColumnToken.Collation = ColumnToken.ArgumentTokens[1].Collation;
				}
			}
			// Done after the collation step, so the type token is complete when AssignType takes
			// the type from it, and before EvaluateColumn, which reads the type from Token.
			Token.AssignType(Token.ArgumentTokens[0]);
			int Position;
			Evberel.TelriTia.Data.Engine.TEDBColumn Column = Table.Columns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBColumn;
			try
			{
				EvaluateColumn(Column, Token);
				if (Token.ArgumentTokens[6] != null)
				{
					EvaluateNextToken(Token.ArgumentTokens[6]);
					Position = Token.ArgumentTokens[6].Value.AsInteger;
					// Clamps the position into range: with 3 existing columns, a position of 7
					// becomes 3, and 0 or -2 becomes 1.
					if (Position <= 0L)
					{
						Position = 1;
					}
					else if (Position > Table.Columns.Count)
					{
						Position = Table.Columns.Count;
					}
				}
				else
				{
					// With no position given, the column goes in at index Columns.Count.
					Position = Table.Columns.Count;
				}
				// OldPosition -1 marks the column as new, with no prior place in the stored rows.
				Column.OldPosition = -1;
				Table.Columns.Insert(Position, Column);
				// Existing rows lack the new column's data, so the rows must be rebuilt as well as
				// the metadata.
				Table.AlterState |= Evberel.TelriTia.Data.Engine.TEDBAlterStates.asRebuild | Evberel.TelriTia.Data.Engine.TEDBAlterStates.asRebuildRows | Evberel.TelriTia.Data.Engine.TEDBAlterStates.asColumnsAltered | Evberel.TelriTia.Data.Engine.TEDBAlterStates.asColumnAdded;
			}
			catch (System.Exception)
			{
				object Obj = Column;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
				throw;
			}
			// Runs outside the try, after the column is in Table.Columns, so a constraint failure
			// does not free the column.
			EvaluateTableColumnConstraintAdd(Table, Column, Token, Altering);
		}
		
		/// <summary>
		/// Applies a new definition to an existing column. The definition is built into a temporary
		/// column, and the differences between the two decide the AlterState flags. The result is
		/// then copied into the existing column object, so anything holding a reference to Column
		/// still sees the same object.
		/// </summary>
		protected internal void EvaluateTableColumnAlter(Evberel.TelriTia.Data.Engine.TEDBBaseTable Table, Evberel.TelriTia.Data.Engine.TEDBColumn Column, Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
		{
			Evberel.TelriTia.Data.Engine.TEDBExprToken ColumnToken = Token.ArgumentTokens[0];
			if ((ColumnToken.DataType == Evberel.TelriTia.Data.Engine.EDBDataType.dtString) || ((ColumnToken.DataType == Evberel.TelriTia.Data.Engine.EDBDataType.dtBlob) && (ColumnToken.SubType == Evberel.TelriTia.Data.Engine.TEDBDataSubType.stClob)))
			{
				if (ColumnToken.ArgumentTokens[1] != null)
				{
					EvaluateCollation(ColumnToken.ArgumentTokens[1]);
					ColumnToken.Collation = ColumnToken.ArgumentTokens[1].Collation;
				}
			}
			Token.AssignType(Token.ArgumentTokens[0]);
			Evberel.TelriTia.Data.Engine.TEDBColumn NewColumn = Table.Columns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBColumn;
			try {
				// ID and Position come from the existing column because the definition token does
				// not supply them, and GetAlterState compares against them.
				NewColumn.ID = Column.ID;
				NewColumn.Position = Column.Position;
				EvaluateColumn(NewColumn, Token);
				// The flags are taken before Assign, while Column still holds the old definition
				// to compare against.
				Table.AlterState |= NewColumn.GetAlterState(Column);
				Column.Assign(NewColumn, true);
				// OldPosition is copied separately after Assign, taken from the temporary column.
				Column.OldPosition = NewColumn.OldPosition;
			} finally {
				object Obj = NewColumn;
				// The temporary column is freed whether or not the alter succeeds; only Column
				// stays in the table.
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
			}
			// Altering is forced to false, so any constraint added here also gets an enforcing
			// index.
			EvaluateTableColumnConstraintAdd(Table, Column, Token, false);
		}
		
		/// <summary>
		/// Renames a column. Token.Name is the current name and argument 0 holds the new one.
		/// </summary>
		protected internal void EvaluateTableColumnRename(Evberel.TelriTia.Data.Engine.TEDBBaseTable Table, Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
		{
			Evberel.TelriTia.Data.Engine.TEDBColumn Column = Table.Columns.FindByName(Token.Name, true) as Evberel.TelriTia.Data.Engine.TEDBColumn;
			Column.CheckSystemObject();
			// Checks come first, then dependents are updated while the column still has its old
			// name, and the name itself changes last.
			Table.Columns.CheckRename(Column, Token.ArgumentTokens[0].Name);
			Column.AlterDependencies(Token.ArgumentTokens[0].Name);
			Column.Name = Token.ArgumentTokens[0].Name;
			// A rename alters only metadata, so no row or index rebuild flag is set.
			Table.AlterState |= Evberel.TelriTia.Data.Engine.TEDBAlterStates.asColumnsAltered | Evberel.TelriTia.Data.Engine.TEDBAlterStates.asColumnAltered;
		}
		
		/// <summary>
		/// Drops a column by name after the system-object and dependency checks pass. It then
		/// deletes it by position and frees it.
		/// </summary>
		protected internal void EvaluateTableColumnDrop(Evberel.TelriTia.Data.Engine.TEDBBaseTable Table, Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
		{
			Evberel.TelriTia.Data.Engine.TEDBColumn Column = Table.Columns.FindByName(Token.Name, true) as Evberel.TelriTia.Data.Engine.TEDBColumn;
			Column.CheckSystemObject();
			Column.CheckDependencies("dropped");
			// Deletion goes by Position, so the column's Position must match its place in
			// Table.Columns.
			Table.Columns.Delete(Column.Position);
			// The stored rows still contain the dropped column's data, so a row rebuild is
			// flagged.
			Table.AlterState |= Evberel.TelriTia.Data.Engine.TEDBAlterStates.asRebuild | Evberel.TelriTia.Data.Engine.TEDBAlterStates.asRebuildRows | Evberel.TelriTia.Data.Engine.TEDBAlterStates.asColumnsAltered | Evberel.TelriTia.Data.Engine.TEDBAlterStates.asColumnDropped;
			object Obj = Column;
			Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
		}
		
		/// <summary>
		/// Fills a table-level constraint from its clause token; unlike the inline path, one
		/// constraint may cover several columns, listed by name in argument 0. It does not add the
		/// constraint to the table, build an index or set AlterState; SetConstraintIndexProperties
		/// and SetConstraintTargetProperties handle the index and foreign-key target.
		/// </summary>
		protected internal void EvaluateConstraint(Evberel.TelriTia.Data.Engine.TEDBBaseTable Table, Evberel.TelriTia.Data.Engine.TEDBConstraint Constraint, Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
		{
			switch (Token.TokenOperator)
			{
				case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toPRIMARYKEY:
				{
					Constraint.ConstraintType = Evberel.TelriTia.Data.Engine.TEDBConstraintType.ctPrimaryKey;
					Constraint.Name = Token.Name;
					if (string.IsNullOrEmpty(Constraint.Name))
					{
						// A primary key gets the fixed name "PrimaryKey", while other unnamed
						// kinds get a generated name from GetUniqueName.
						Constraint.Name = "PrimaryKey";
					}
					Evberel.TelriTia.Data.Engine.TEDBExprToken PrimaryKey = Token.ArgumentTokens[0];
					int LastIndex = PrimaryKey.NumArguments - 1;
					for (int I = 0; I <= LastIndex; I++)
					{
						Evberel.TelriTia.Data.Engine.TEDBConstraintColumn ConstraintColumn = Constraint.ConstraintColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBConstraintColumn;
						try
						{
							// Each listed name is looked up among the table's current columns, so
							// the columns must already exist; a failed lookup frees the pending
							// constraint column before rethrowing.
							ConstraintColumn.Column = Table.Columns.FindByName(PrimaryKey.ArgumentTokens[I].Name, true) as Evberel.TelriTia.Data.Engine.TEDBColumn;
							Constraint.ConstraintColumns.Add(ConstraintColumn);
						}
						catch (System.Exception)
						{
							object Obj = ConstraintColumn;
							Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
							throw;
						}
					}
				}
				break;
				case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toUNIQUE:
				{
					Constraint.ConstraintType = Evberel.TelriTia.Data.Engine.TEDBConstraintType.ctUnique;
					Constraint.Name = Token.Name;
					if (string.IsNullOrEmpty(Constraint.Name))
					{
						// GetUniqueName builds a name from the "UniqueKey_" prefix that does not
						// clash with the table's other constraints.
						Constraint.Name = Table.Constraints.GetUniqueName("UniqueKey_");
					}
					Evberel.TelriTia.Data.Engine.TEDBExprToken UniqueKey = Token.ArgumentTokens[0];
					int LastIndex = UniqueKey.NumArguments - 1;
					for (int I = 0; I <= LastIndex; I++)
					{
						Evberel.TelriTia.Data.Engine.TEDBConstraintColumn ConstraintColumn = Constraint.ConstraintColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBConstraintColumn;
						try
						{
							ConstraintColumn.Column = Table.Columns.FindByName(UniqueKey.ArgumentTokens[I].Name, true) as Evberel.TelriTia.Data.Engine.TEDBColumn;
							Constraint.ConstraintColumns.Add(ConstraintColumn);
						}
						catch (System.Exception)
						{
							object Obj = ConstraintColumn;
							Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
							throw;
						}
					}
				}
				break;
				case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toFOREIGNKEY:
				{
					Constraint.ConstraintType = Evberel.TelriTia.Data.Engine.TEDBConstraintType.ctForeignKey;
					Constraint.Name = Token.Name;
					if (string.IsNullOrEmpty(Constraint.Name))
					{
						Constraint.Name = Table.Constraints.GetUniqueName("ForeignKey_");
					}
					Evberel.TelriTia.Data.Engine.TEDBExprToken ForeignKey = Token.ArgumentTokens[0];
					int LastIndex = ForeignKey.NumArguments - 1;
					for (int I = 0; I <= LastIndex; I++)
					{
						Evberel.TelriTia.Data.Engine.TEDBConstraintColumn ConstraintColumn = Constraint.ConstraintColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBConstraintColumn;
						try
						{
							ConstraintColumn.Column = Table.Columns.FindByName(ForeignKey.ArgumentTokens[I].Name, true) as Evberel.TelriTia.Data.Engine.TEDBColumn;
							Constraint.ConstraintColumns.Add(ConstraintColumn);
						}
						catch (System.Exception)
						{
							object Obj = ConstraintColumn;
							Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
							throw;
						}
					}
				}
				break;
				case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toCHECK:
				{
					Constraint.ConstraintType = Evberel.TelriTia.Data.Engine.TEDBConstraintType.ctCheck;
					Constraint.Name = Token.Name;
					if (string.IsNullOrEmpty(Constraint.Name))
					{
						Constraint.Name = Table.Constraints.GetUniqueName("Check_");
					}
					// A check keeps only its expression text and has no constraint columns.
					Constraint.CheckExpr.Expression = Token.TokenConstant;
				}
				break;
			}
			// Slots 5 and 6 hold the optional custom error and description, read for every
			// constraint kind.
			if (Token.ArgumentTokens[5] != null)
			{
				Evberel.TelriTia.Data.Engine.TEDBExprToken Error = Token.ArgumentTokens[5];
				EvaluateNextToken(Error.ArgumentTokens[0]);
				EvaluateNextToken(Error.ArgumentTokens[1]);
				Constraint.ErrorCode = Error.ArgumentTokens[0].Value.AsInteger;
				Constraint.ErrorMessage = Error.ArgumentTokens[1].Value.AsString;
			}
			if (Token.ArgumentTokens[6] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[6]);
				Constraint.Description = Token.ArgumentTokens[6].Value.AsString;
			}
		}
		
		/// <summary>
		/// Sets up the index that enforces a key constraint: its name, its type, its owner link and
		/// one index column per listed column. A check token matches no case, so the index is left
		/// unchanged.
		/// </summary>
		protected internal void SetConstraintIndexProperties(Evberel.TelriTia.Data.Engine.TEDBBaseTable Table, Evberel.TelriTia.Data.Engine.TEDBConstraint Constraint, Evberel.TelriTia.Data.Engine.TEDBIndex Index, Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
		{
			switch (Token.TokenOperator)
			{
				case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toPRIMARYKEY:
				{
					// The index takes the constraint's name unless a different index of that name
					// already exists. In that case GetUniqueName produces a name that does not
					// clash.
					Index.Name = Constraint.Name;
					Evberel.TelriTia.Data.Engine.TEDBIndex SI = Table.Indexes.FindByName(Index.Name, false) as Evberel.TelriTia.Data.Engine.TEDBIndex;
					// The object.Equals check lets an index that is already in the table under
					// this name keep it, instead of being renamed against itself.
					if ((SI != null) && (object.Equals(SI, Index) == false))
					{
						Index.Name = Table.Indexes.GetUniqueName(Index.Name);
					}
					Index.IndexType = Evberel.TelriTia.Data.Engine.TEDBIndexType.itPrimaryKey;
					Index.OwnerConstraint = Constraint;
					Evberel.TelriTia.Data.Engine.TEDBExprToken PrimaryKey = Token.ArgumentTokens[0];
					int LastIndex = PrimaryKey.NumArguments - 1;
					// Index columns follow the order of the names in the clause, the same order
					// EvaluateConstraint used for the constraint columns.
					for (int I = 0; I <= LastIndex; I++)
					{
						Evberel.TelriTia.Data.Engine.TEDBIndexColumn IndexColumn = Index.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn;
						try
						{
							IndexColumn.SourceColumn = Table.Columns.FindByName(PrimaryKey.ArgumentTokens[I].Name, true) as Evberel.TelriTia.Data.Engine.TEDBColumn;
							Index.IndexColumns.Add(IndexColumn);
						}
						catch (System.Exception)
						{
							object Obj = IndexColumn;
							Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
							throw;
						}
					}
				}
				break;
				case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toUNIQUE:
				{
					Index.Name = Constraint.Name;
					Evberel.TelriTia.Data.Engine.TEDBIndex SI = Table.Indexes.FindByName(Index.Name, false) as Evberel.TelriTia.Data.Engine.TEDBIndex;
					if ((SI != null) && (object.Equals(SI, Index) == false))
					{
						Index.Name = Table.Indexes.GetUniqueName(Index.Name);
					}
					Index.IndexType = Evberel.TelriTia.Data.Engine.TEDBIndexType.itUnique;
					Index.OwnerConstraint = Constraint;
					Evberel.TelriTia.Data.Engine.TEDBExprToken UniqueKey = Token.ArgumentTokens[0];
					int LastIndex = UniqueKey.NumArguments - 1;
					for (int I = 0; I <= LastIndex; I++)
					{
						Evberel.TelriTia.Data.Engine.TEDBIndexColumn IndexColumn = Index.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn;
						try
						{
							IndexColumn.SourceColumn = Table.Columns.FindByName(UniqueKey.ArgumentTokens[I].Name, true) as Evberel.TelriTia.Data.Engine.TEDBColumn;
							Index.IndexColumns.Add(IndexColumn);
						}
						catch (System.Exception)
						{
							object Obj = IndexColumn;
							Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
							throw;
						}
					}
				}
				break;
				case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toFOREIGNKEY:
				{
					Index.Name = Constraint.Name;
					Evberel.TelriTia.Data.Engine.TEDBIndex SI = Table.Indexes.FindByName(Index.Name, false) as Evberel.TelriTia.Data.Engine.TEDBIndex;
					if ((SI != null) && (object.Equals(SI, Index) == false))
					{
						Index.Name = Table.Indexes.GetUniqueName(Index.Name);
					}
					Index.IndexType = Evberel.TelriTia.Data.Engine.TEDBIndexType.itForeignKey;
					Index.OwnerConstraint = Constraint;
					Evberel.TelriTia.Data.Engine.TEDBExprToken ForeignKey = Token.ArgumentTokens[0];
					int LastIndex = ForeignKey.NumArguments - 1;
					for (int I = 0; I <= LastIndex; I++)
					{
						Evberel.TelriTia.Data.Engine.TEDBIndexColumn IndexColumn = Index.IndexColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBIndexColumn;
						try
						{
							IndexColumn.SourceColumn = Table.Columns.FindByName(ForeignKey.ArgumentTokens[I].Name, true) as Evberel.TelriTia.Data.Engine.TEDBColumn;
							Index.IndexColumns.Add(IndexColumn);
						}
						catch (System.Exception)
						{
							object Obj = IndexColumn;
							Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
							throw;
						}
					}
				}
				break;
			}
		}
		
		/// <summary>
		/// Resolves the referenced side of a foreign key: the target table, its columns, the
		/// matching key constraint there, and the update and delete actions. Other constraint kinds
		/// are ignored.
		/// </summary>
		protected internal void SetConstraintTargetProperties(Evberel.TelriTia.Data.Engine.TEDBBaseTable Table, Evberel.TelriTia.Data.Engine.TEDBConstraint Constraint, Evberel.TelriTia.Data.Engine.TEDBExprToken Token)
		{
			switch (Token.TokenOperator)
			{
				case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toFOREIGNKEY:
				{
					// A reference to the table's own name resolves to Table itself, so a table
					// that refers to itself uses the object being defined rather than a catalog
					// lookup.
					if (Evberel.TelriTia.Data.Engine.Units.edbstring.SameString(Token.ArgumentTokens[1].Name, Table.Name) != false)
					{
						Constraint.TargetTable = Table;
					}
					else
					{
						// Other targets are looked up in the catalog's default schema for the
						// session's current user.
						Constraint.TargetTable = Constraint.Catalog.DefaultSchema.Tables.FindByName(Token.ArgumentTokens[1].Name, FContext.CurrentDatabaseManager.SessionManager.CurrentUser, true) as Evberel.TelriTia.Data.Engine.TEDBBaseTable;
					}
					// The target table is flagged as having a constraint change, because a source
					// constraint is added to it below.
					Constraint.TargetTable.AlteringConstraint = true;
					{
						Evberel.TelriTia.Data.Engine.TEDBExprToken ColumnTokens = Token.ArgumentTokens[2];
						int LastIndex = ColumnTokens.NumArguments - 1;
						for (int I = 0; I <= LastIndex; I++)
						{
							Evberel.TelriTia.Data.Engine.TEDBTargetTableColumn Column = Constraint.TargetTableColumns.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBTargetTableColumn;
							try
							{
								// Target columns are looked up by name on the target table, in the
								// order written in the clause.
								Column.TargetColumn = Constraint.TargetTable.Columns.FindByName(ColumnTokens.ArgumentTokens[I].Name, true) as Evberel.TelriTia.Data.Engine.TEDBColumn;
								Constraint.TargetTableColumns.Add(Column);
							}
							catch (System.Exception)
							{
								object Obj = Column;
								Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref Obj);
								throw;
							}
						}
					}
					// The target table must have a constraint over exactly these target columns;
					// the foreign key is linked to it.
					Constraint.TargetTableConstraint = Constraint.TargetTable.GetConstraintForColumns(Constraint.TargetTableColumns);
					{
						Evberel.TelriTia.Data.Engine.TEDBConstraint TargetConstraint = Constraint.TargetTableConstraint;
						// Registers this foreign key as a source constraint on the target, so the
						// target side can find the constraints that reference it.
						Evberel.TelriTia.Data.Engine.TEDBSourceConstraint SourceConstraint = TargetConstraint.SourceConstraints.GetNewObject() as Evberel.TelriTia.Data.Engine.TEDBSourceConstraint;
						SourceConstraint.SourceTable = Table;
						SourceConstraint.SourceTableConstraint = Constraint;
						TargetConstraint.SourceConstraints.Add(SourceConstraint);
					}
					// Slot 3 holds ON UPDATE and slot 4 ON DELETE; when a slot is absent or holds
					// another operator, the action keeps its current value.
					if (Token.ArgumentTokens[3] != null)
					{
						switch (Token.ArgumentTokens[3].TokenOperator)
						{
							case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toCASCADE:
							{
								Constraint.UpdateAction = Evberel.TelriTia.Data.Engine.TEDBConstraintActionTypes.caCascade;
							}
							break;
							case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toSETNULL:
							{
								Constraint.UpdateAction = Evberel.TelriTia.Data.Engine.TEDBConstraintActionTypes.caSetNull;
							}
							break;
							case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toSETDEFAULT:
							{
								Constraint.UpdateAction = Evberel.TelriTia.Data.Engine.TEDBConstraintActionTypes.caSetDefault;
							}
							break;
							case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toRESTRICT:
							{
								Constraint.UpdateAction = Evberel.TelriTia.Data.Engine.TEDBConstraintActionTypes.caRestrict;
							}
							break;
						}
					}
					if (Token.ArgumentTokens[4] != null)
					{
						switch (Token.ArgumentTokens[4].TokenOperator)
						{
							case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toCASCADE:
							{
								Constraint.DeleteAction = Evberel.TelriTia.Data.Engine.TEDBConstraintActionTypes.caCascade;
							}
							break;
							case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toSETNULL:
							{
								Constraint.DeleteAction = Evberel.TelriTia.Data.Engine.TEDBConstraintActionTypes.caSetNull;
							}
							break;
							case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toSETDEFAULT:
							{
								Constraint.DeleteAction = Evberel.TelriTia.Data.Engine.TEDBConstraintActionTypes.caSetDefault;
							}
							break;
							case Evberel.TelriTia.Data.Engine.TEDBTokenOperator.toRESTRICT:
							{
								Constraint.DeleteAction = Evberel.TelriTia.Data.Engine.TEDBConstraintActionTypes.caRestrict;
							}
							break;
						}
					}
				}
				break;
			}
		}
	}
}
