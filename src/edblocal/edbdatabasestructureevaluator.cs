/*
 * Applies parsed statement tokens to catalog objects: constraints, LIKE-copied columns, triggers,
 * indexes, text indexes, views, functions and procedures. Each method reads a token's operator,
 * name, constant text and numbered argument tokens. Child objects are created through the owning
 * collection's GetNewObject, filled in, and then added; if a step throws before the add completes,
 * the new object is freed and the exception rethrown. Whole statements are dispatched through a
 * delegate table indexed from the token operator, filled by the constructor, while
 * FCurDatabaseManager supplies the catalog and session configuration. A separate context class
 * holds progress, status and log handlers, an abort flag and result row values.
 */
using System.Runtime.CompilerServices;
using Borland.Delphi;
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
namespace edblocal
{
	using Units;
	using Borland.Delphi.Units;
	public partial class TEDBDatabaseEvaluator : edbeval.TEDBExprEvaluator
	{
		/// <summary>
		/// Adds one table constraint described by Token. Each kind first builds and adds the
		/// constraint, then builds and adds an enforcing index and links the two through
		/// EnforcingIndex. CHECK creates no index. FOREIGN KEY also sets its target properties once
		/// the index is in place. Operators other than these four fall through and change nothing.
		/// </summary>
		protected internal void EvaluateTableConstraintAdd(edbconfig.TEDBBaseTable Table, edbexpr.TEDBExprToken Token)
		{
			edbconfig.TEDBConstraint Constraint;
			edbconfig.TEDBIndex Index;
			switch (Token.TokenOperator)
			{
				case edbexpr.TEDBTokenOperator.toPRIMARYKEY:
				{
					// Only the primary-key path calls RemoveSystemConstraint, and it does so
					// before the new constraint is built.
					Table.RemoveSystemConstraint();
					Constraint = Table.Constraints.GetNewObject() as edbconfig.TEDBConstraint;
					try
					{
						EvaluateConstraint(Table, Constraint, Token);
						Table.Constraints.Add(Constraint);
					}
					catch (Exception __ex)
					{
						// Any failure in EvaluateConstraint or Add lands here: the exception is
						// recorded, the new constraint is freed and the exception is rethrown
						// unchanged, so the caller never receives a half-built object.
						AbstractObject.AddTempException(__ex);
						Object __temp3 = Constraint;
						edbcommon.Units.edbcommon.FreeAndNil(ref __temp3);
						Constraint = __temp3 as edbconfig.TEDBConstraint;
						throw;
					}
					// The index is built only after the constraint is in Table.Constraints, so
					// SetConstraintIndexProperties can read the fully evaluated constraint.
					Index = Table.Indexes.GetNewObject() as edbconfig.TEDBIndex;
					try
					{
						SetConstraintIndexProperties(Table, Constraint, Index, Token);
						Table.Indexes.Add(Index);
						// EnforcingIndex is linked only after the index has been added. A failure
						// before this point leaves the constraint without an index link.
						Constraint.EnforcingIndex = Index;
					}
					catch (Exception __ex)
					{
						AbstractObject.AddTempException(__ex);
						Object __temp2 = Index;
						edbcommon.Units.edbcommon.FreeAndNil(ref __temp2);
						Index = __temp2 as edbconfig.TEDBIndex;
						throw;
					}
					break;
				}

				case edbexpr.TEDBTokenOperator.toUNIQUE:
				{
					Constraint = Table.Constraints.GetNewObject() as edbconfig.TEDBConstraint;
					try
					{
						EvaluateConstraint(Table, Constraint, Token);
						Table.Constraints.Add(Constraint);
					}
					catch (Exception __ex)
					{
						AbstractObject.AddTempException(__ex);
						Object __temp5 = Constraint;
						edbcommon.Units.edbcommon.FreeAndNil(ref __temp5);
						Constraint = __temp5 as edbconfig.TEDBConstraint;
						throw;
					}
					Index = Table.Indexes.GetNewObject() as edbconfig.TEDBIndex;
					try
					{
						SetConstraintIndexProperties(Table, Constraint, Index, Token);
						Table.Indexes.Add(Index);
						Constraint.EnforcingIndex = Index;
					}
					catch (Exception __ex)
					{
						AbstractObject.AddTempException(__ex);
						Object __temp4 = Index;
						edbcommon.Units.edbcommon.FreeAndNil(ref __temp4);
						Index = __temp4 as edbconfig.TEDBIndex;
						throw;
					}
					break;
				}

				case edbexpr.TEDBTokenOperator.toFOREIGNKEY:
				{
					Constraint = Table.Constraints.GetNewObject() as edbconfig.TEDBConstraint;
					try
					{
						EvaluateConstraint(Table, Constraint, Token);
						Table.Constraints.Add(Constraint);
					}
					catch (Exception __ex)
					{
						AbstractObject.AddTempException(__ex);
						Object __temp7 = Constraint;
						edbcommon.Units.edbcommon.FreeAndNil(ref __temp7);
						Constraint = __temp7 as edbconfig.TEDBConstraint;
						throw;
					}
					Index = Table.Indexes.GetNewObject() as edbconfig.TEDBIndex;
					try
					{
						SetConstraintIndexProperties(Table, Constraint, Index, Token);
						Table.Indexes.Add(Index);
						Constraint.EnforcingIndex = Index;
					}
					catch (Exception __ex)
					{
						AbstractObject.AddTempException(__ex);
						Object __temp6 = Index;
						edbcommon.Units.edbcommon.FreeAndNil(ref __temp6);
						Index = __temp6 as edbconfig.TEDBIndex;
						throw;
					}
					// Runs after the enforcing index exists. Unlike the index step, it is not
					// wrapped in a handler that frees anything.
					SetConstraintTargetProperties(Table, Constraint, Token);
					break;
				}

				case edbexpr.TEDBTokenOperator.toCHECK:
				{
					Constraint = Table.Constraints.GetNewObject() as edbconfig.TEDBConstraint;
					try
					{
						EvaluateConstraint(Table, Constraint, Token);
						Table.Constraints.Add(Constraint);
					}
					catch (Exception __ex)
					{
						AbstractObject.AddTempException(__ex);
						Object __temp9 = Constraint;
						edbcommon.Units.edbcommon.FreeAndNil(ref __temp9);
						Constraint = __temp9 as edbconfig.TEDBConstraint;
						throw;
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Alters an existing constraint in place. A scratch constraint, given the same ID and
		/// Position, is evaluated from Token and compared with the old one, then copied over it
		/// with Assign. Constraints that have an enforcing index reuse that index and rebuild its
		/// columns. The existing Constraint is expected to have a non-null EnforcingIndex for every
		/// kind except CHECK.
		/// </summary>
		protected internal void EvaluateTableConstraintAlter(edbconfig.TEDBBaseTable Table, edbconfig.TEDBConstraint Constraint, edbexpr.TEDBExprToken Token)
		{
			edbconfig.TEDBConstraint NewConstraint;
			switch (Token.TokenOperator)
			{
				case edbexpr.TEDBTokenOperator.toPRIMARYKEY:
				{
					NewConstraint = Table.Constraints.GetNewObject() as edbconfig.TEDBConstraint;
					try
					{
						// ID and Position are copied in before evaluation, so the scratch object
						// matches the original in identity and differs only in what the token
						// defines. CheckAlterCopy and Assign then compare and copy like with like.
						NewConstraint.ID = Constraint.ID;
						NewConstraint.Position = Constraint.Position;
						EvaluateConstraint(Table, NewConstraint, Token);
						// AlterRequiresCopy only moves from false to true here. Once any earlier
						// alter has set it, the check is skipped and the flag stays true.
						if (!Table.AlterRequiresCopy)
							Table.AlterRequiresCopy = NewConstraint.CheckAlterCopy(Constraint);
						// Assign is the last step in the try block, so the live constraint is
						// overwritten only when evaluation and the copy check both succeed.
						Constraint.Assign(NewConstraint);
					}
					finally
					{
						// This always runs. The scratch constraint is never added to
						// Table.Constraints, so it is freed whether or not evaluation threw.
						Object __temp10 = NewConstraint;
						edbcommon.Units.edbcommon.FreeAndNil(ref __temp10);
						NewConstraint = __temp10 as edbconfig.TEDBConstraint;
					}
					// The index is kept and its columns are cleared, so after
					// SetConstraintIndexProperties they reflect only the altered definition.
					Constraint.EnforcingIndex.IndexColumns.Clear();
					SetConstraintIndexProperties(Table, Constraint, Constraint.EnforcingIndex, Token);
					break;
				}

				case edbexpr.TEDBTokenOperator.toUNIQUE:
				{
					NewConstraint = Table.Constraints.GetNewObject() as edbconfig.TEDBConstraint;
					try
					{
						NewConstraint.ID = Constraint.ID;
						NewConstraint.Position = Constraint.Position;
						EvaluateConstraint(Table, NewConstraint, Token);
						if (!Table.AlterRequiresCopy)
							Table.AlterRequiresCopy = NewConstraint.CheckAlterCopy(Constraint);
						Constraint.Assign(NewConstraint);
					}
					finally
					{
						Object __temp11 = NewConstraint;
						edbcommon.Units.edbcommon.FreeAndNil(ref __temp11);
						NewConstraint = __temp11 as edbconfig.TEDBConstraint;
					}
					Constraint.EnforcingIndex.IndexColumns.Clear();
					SetConstraintIndexProperties(Table, Constraint, Constraint.EnforcingIndex, Token);
					break;
				}

				case edbexpr.TEDBTokenOperator.toFOREIGNKEY:
				{
					NewConstraint = Table.Constraints.GetNewObject() as edbconfig.TEDBConstraint;
					try
					{
						NewConstraint.ID = Constraint.ID;
						NewConstraint.Position = Constraint.Position;
						EvaluateConstraint(Table, NewConstraint, Token);
						if (!Table.AlterRequiresCopy)
							Table.AlterRequiresCopy = NewConstraint.CheckAlterCopy(Constraint);
						Constraint.Assign(NewConstraint);
					}
					finally
					{
						Object __temp12 = NewConstraint;
						edbcommon.Units.edbcommon.FreeAndNil(ref __temp12);
						NewConstraint = __temp12 as edbconfig.TEDBConstraint;
					}
					Constraint.EnforcingIndex.IndexColumns.Clear();
					SetConstraintIndexProperties(Table, Constraint, Constraint.EnforcingIndex, Token);
					SetConstraintTargetProperties(Table, Constraint, Token);
					break;
				}

				case edbexpr.TEDBTokenOperator.toCHECK:
				{
					NewConstraint = Table.Constraints.GetNewObject() as edbconfig.TEDBConstraint;
					try
					{
						NewConstraint.ID = Constraint.ID;
						NewConstraint.Position = Constraint.Position;
						EvaluateConstraint(Table, NewConstraint, Token);
						if (!Table.AlterRequiresCopy)
							Table.AlterRequiresCopy = NewConstraint.CheckAlterCopy(Constraint);
						Constraint.Assign(NewConstraint);
					}
					finally
					{
						Object __temp13 = NewConstraint;
						edbcommon.Units.edbcommon.FreeAndNil(ref __temp13);
						NewConstraint = __temp13 as edbconfig.TEDBConstraint;
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Drops the constraint named by Token.Name. It calls CheckDependencies first, then removes
		/// the enforcing index (when the constraint type has one) and any link on the target side.
		/// Last, it deletes and frees the constraint itself.
		/// </summary>
		protected internal void EvaluateTableConstraintDrop(edbconfig.TEDBBaseTable Table, edbexpr.TEDBExprToken Token)
		{
			edbconfig.TEDBConstraint Constraint;
			edbconfig.TEDBIndex Index;

			Constraint = Table.Constraints.FindByName(Token.Name, true) as edbconfig.TEDBConstraint;
			// Runs before anything is deleted, so if it throws, the table's constraints and
			// indexes are left untouched.
			Constraint.CheckDependencies();
			// Every constraint type except 4 is treated as owning an enforcing index. That index
			// is deleted by its Position and then freed.
			if (Constraint.ConstraintType != 4)
			{
				Index = Constraint.EnforcingIndex;
				Table.Indexes.Delete(Index.Position);
				Object __temp16 = Index;
				edbcommon.Units.edbcommon.FreeAndNil(ref __temp16);
				Index = __temp16 as edbconfig.TEDBIndex;
			}
			// For type 2 the target table is flagged with AlteringConstraint, and this constraint
			// is removed from the target constraint's source list before its own deletion.
			if (Constraint.ConstraintType == 2)
			{
				Constraint.TargetTable.AlteringConstraint = true;
				Constraint.TargetTableConstraint.RemoveSourceConstraint(Constraint);
			}
			// Deletion goes by Position, so Position must match the constraint's current slot in
			// Table.Constraints.
			Table.Constraints.Delete(Constraint.Position);
			Object __temp15 = Constraint;
			edbcommon.Units.edbcommon.FreeAndNil(ref __temp15);
			Constraint = __temp15 as edbconfig.TEDBConstraint;
		}
		
		/// <summary>
		/// Copies every non-hidden column of the table named by Token.Name, found in the default
		/// schema of the current catalog, onto Table. Argument tokens 0, 1 and 2 decide whether
		/// identity, default and generated settings are carried over.
		/// </summary>
		protected internal void EvaluateTableLike(edbconfig.TEDBBaseTable Table, edbexpr.TEDBExprToken Token)
		{
			int ColumnIndex;
			edbconfig.TEDBBaseTable LikeTable;
			edbconfig.TEDBColumn NewColumn;
			int iHigh;
			TEDBLocalDatabaseManager __with1 = FCurDatabaseManager;
			LikeTable = __with1.Catalog.DefaultSchema.Tables.FindByName(Token.Name, true) as edbconfig.TEDBBaseTable;
			// iHigh starts as the last index and then becomes Count, the exclusive end of the
			// loop. For example, with 3 columns iHigh goes 2 → 3 and the loop visits 0, 1 and 2.
			// With zero columns the guard skips the loop.
			iHigh = LikeTable.Columns.Count - 1;
			ColumnIndex = 0;
			if (iHigh >= ColumnIndex)
			{
				iHigh = iHigh + 1;
				do
				{
					if (!LikeTable.Columns[ColumnIndex].Hidden)
					{
						NewColumn = Table.Columns.GetNewObject() as edbconfig.TEDBColumn;
						try
						{
							NewColumn.Assign(LikeTable.Columns[ColumnIndex]);
							// The ID is reset to 0 so the copy does not carry the source column's
							// ID.
							NewColumn.ID = 0;
							// This is an else-if chain, so at most one kind of setting is stripped
							// per column. A column that is both Identity and Defaulted, with
							// neither argument present, loses only its identity settings and keeps
							// its default.
							if (LikeTable.Columns[ColumnIndex].Identity && Token.ArgumentTokens[0] == null)
							{
								NewColumn.Identity = false;
								NewColumn.DefaultIdentity = false;
								NewColumn.SeedValue = 0;
								NewColumn.IncrementValue = 0;
							}
							else if (LikeTable.Columns[ColumnIndex].Defaulted && Token.ArgumentTokens[1] == null)
							{
								NewColumn.Defaulted = false;
								NewColumn.DefaultExpr.Expression = "";
							}
							else if (LikeTable.Columns[ColumnIndex].Generated && Token.ArgumentTokens[2] == null)
							{
								NewColumn.Generated = false;
								NewColumn.GenerateExpr.Expression = "";
							}
							Table.Columns.Add(NewColumn);
						}
						catch (Exception __ex)
						{
							AbstractObject.AddTempException(__ex);
							Object __temp17 = NewColumn;
							edbcommon.Units.edbcommon.FreeAndNil(ref __temp17);
							NewColumn = __temp17 as edbconfig.TEDBColumn;
							throw;
						}
					}
					ColumnIndex = ColumnIndex + 1;
				}
				while (!(ColumnIndex == iHigh));
			}
		}
		
		/// <summary>
		/// Resolves Token.Name to a column of Table and appends it to the trigger's column list. If
		/// the lookup or the add throws, the new entry is freed and the exception rethrown.
		/// </summary>
		protected internal void EvaluateTriggerColumn(edbconfig.TEDBBaseTable Table, edbconfig.TEDBTrigger Trigger, edbexpr.TEDBExprToken Token)
		{
			TEDBLocalDatabaseManager __with2 = FCurDatabaseManager;
			edbconfig.TEDBTriggerColumn TriggerColumn;
			TriggerColumn = Trigger.TriggerColumns.GetNewObject() as edbconfig.TEDBTriggerColumn;
			try
			{
				TriggerColumn.Column = Table.Columns.FindByName(Token.Name, true) as edbconfig.TEDBColumn;
				Trigger.TriggerColumns.Add(TriggerColumn);
			}
			catch (Exception __ex)
			{
				AbstractObject.AddTempException(__ex);
				Object __temp18 = TriggerColumn;
				edbcommon.Units.edbcommon.FreeAndNil(ref __temp18);
				TriggerColumn = __temp18 as edbconfig.TEDBTriggerColumn;
				throw;
			}
		}
		
		/// <summary>
		/// Fills a trigger from Token. Argument 0 gives timing and event, argument 1 an optional
		/// column list, argument 3 an optional condition and argument 4 an optional description.
		/// TokenConstant holds the body, which is compiled here.
		/// </summary>
		protected internal void EvaluateTrigger(edbconfig.TEDBBaseTable Table, edbconfig.TEDBTrigger Trigger, edbexpr.TEDBExprToken Token)
		{
			// BEFORE sets ActionTime 1 and AFTER sets 2; INSERT, UPDATE and DELETE set ActionType
			// 1, 2 and 3. Any other operator leaves both values as they were.
			switch (Token.ArgumentTokens[0].TokenOperator)
			{
				case edbexpr.TEDBTokenOperator.toBEFOREINSERT:
				{
					Trigger.ActionTime = 1;
					Trigger.ActionType = 1;
					break;
				}

				case edbexpr.TEDBTokenOperator.toBEFOREUPDATE:
				{
					Trigger.ActionTime = 1;
					Trigger.ActionType = 2;
					break;
				}

				case edbexpr.TEDBTokenOperator.toBEFOREDELETE:
				{
					Trigger.ActionTime = 1;
					Trigger.ActionType = 3;
					break;
				}

				case edbexpr.TEDBTokenOperator.toAFTERINSERT:
				{
					Trigger.ActionTime = 2;
					Trigger.ActionType = 1;
					break;
				}

				case edbexpr.TEDBTokenOperator.toAFTERUPDATE:
				{
					Trigger.ActionTime = 2;
					Trigger.ActionType = 2;
					break;
				}

				case edbexpr.TEDBTokenOperator.toAFTERDELETE:
				{
					Trigger.ActionTime = 2;
					Trigger.ActionType = 3;
					break;
				}
			}
			// The list is cleared first, so re-evaluating an existing trigger replaces its columns
			// instead of adding to them.
			Trigger.TriggerColumns.Clear();
			if (Token.ArgumentTokens[1] != null)
			{
				int iArgument;
				int iHigh;
				edbexpr.TEDBExprToken __with3 = Token.ArgumentTokens[1];
				int tmp19 = 0;
				iHigh = __with3.NumArguments - 1;
				iArgument = tmp19;
				if (iHigh >= iArgument)
				{
					iHigh = iHigh + 1;
					do
					{
						EvaluateTriggerColumn(Table, Trigger, __with3.ArgumentTokens[iArgument]);
						iArgument = iArgument + 1;
					}
					while (!(iArgument == iHigh));
				}
			}
			// A missing condition token resets the condition to empty text. This matters when an
			// existing trigger is redefined.
			if (Token.ArgumentTokens[3] != null)
				Trigger.ConditionExpr.Expression = Token.ArgumentTokens[3].TokenConstant;
			else
				Trigger.ConditionExpr.Expression = "";
			// Definition and condition are both set before Compile, so compilation sees the new
			// text.
			Trigger.Definition.Expression = Token.TokenConstant;
			Trigger.Compile();
			// The description token is evaluated first, and its computed Value is read as a
			// string. The raw token is not read directly.
			if (Token.ArgumentTokens[4] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[4]);
				Trigger.Description = Token.ArgumentTokens[4].Value.AsString;
			}
			else
				Trigger.Description = "";
		}
		
		/// <summary>
		/// Appends one column to Index. Token.Name is resolved against Table's columns, and each
		/// argument is applied: COLLATE evaluates its nested collation token and copies the result,
		/// DESC marks the column descending, and any other operator is ignored.
		/// </summary>
		protected internal void EvaluateIndexColumn(edbconfig.TEDBBaseTable Table, edbconfig.TEDBIndex Index, edbexpr.TEDBExprToken Token)
		{
			int iArgument;
			int iHigh;
			TEDBLocalDatabaseManager __with4 = FCurDatabaseManager;
			edbconfig.TEDBIndexColumn IndexColumn;
			IndexColumn = Index.IndexColumns.GetNewObject() as edbconfig.TEDBIndexColumn;
			try
			{
				IndexColumn.SourceColumn = Table.Columns.FindByName(Token.Name, true) as edbconfig.TEDBColumn;
				if (Token.NumArguments > 0)
				{
					int tmp20 = 0;
					iHigh = Token.NumArguments - 1;
					iArgument = tmp20;
					if (iHigh >= iArgument)
					{
						iHigh = iHigh + 1;
						do
						{
							// Arguments are applied in order. If COLLATE appears twice, the later
							// collation replaces the earlier one.
							switch (Token.ArgumentTokens[iArgument].TokenOperator)
							{
								case edbexpr.TEDBTokenOperator.toCOLLATE:
								{
									EvaluateCollation(Token.ArgumentTokens[iArgument].ArgumentTokens[0]);
									IndexColumn.Collation = Token.ArgumentTokens[iArgument].ArgumentTokens[0].Collation;
									break;
								}

								case edbexpr.TEDBTokenOperator.toDESC:
								{
									IndexColumn.Descending = true;
									break;
								}
							}
							iArgument = iArgument + 1;
						}
						while (!(iArgument == iHigh));
					}
				}
				Index.IndexColumns.Add(IndexColumn);
			}
			catch (Exception __ex)
			{
				AbstractObject.AddTempException(__ex);
				Object __temp21 = IndexColumn;
				edbcommon.Units.edbcommon.FreeAndNil(ref __temp21);
				IndexColumn = __temp21 as edbconfig.TEDBIndexColumn;
				throw;
			}
		}
		
		/// <summary>
		/// Rebuilds a normal index from Token: the type is set to 0, the columns are cleared and
		/// rebuilt from the list in argument 2, and the description comes from argument 3 (empty
		/// when that argument is absent).
		/// </summary>
		protected internal void EvaluateIndex(edbconfig.TEDBBaseTable Table, edbconfig.TEDBIndex Index, edbexpr.TEDBExprToken Token)
		{
			// Argument 2 is dereferenced without a null check, so callers must always supply the
			// column list.
			Index.IndexType = 0;
			Index.IndexColumns.Clear();
			int iArgument;
			int iHigh;
			edbexpr.TEDBExprToken __with5 = Token.ArgumentTokens[2];
			int tmp22 = 0;
			iHigh = __with5.NumArguments - 1;
			iArgument = tmp22;
			if (iHigh >= iArgument)
			{
				iHigh = iHigh + 1;
				do
				{
					EvaluateIndexColumn(Table, Index, __with5.ArgumentTokens[iArgument]);
					iArgument = iArgument + 1;
				}
				while (!(iArgument == iHigh));
			}
			if (Token.ArgumentTokens[3] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[3]);
				Index.Description = Token.ArgumentTokens[3].Value.AsString;
			}
			else
				Index.Description = "";
		}
		
		/// <summary>
		/// Does the same as EvaluateIndex but sets IndexType 4 and adds the text-index settings.
		/// Word length comes from argument 4, the filter-type column from argument 5 and the word
		/// generator from argument 6.
		/// </summary>
		protected internal void EvaluateTextIndex(edbconfig.TEDBBaseTable Table, edbconfig.TEDBIndex Index, edbexpr.TEDBExprToken Token)
		{
			Index.IndexType = 4;
			Index.IndexColumns.Clear();
			int iArgument;
			int iHigh;
			edbexpr.TEDBExprToken __with6 = Token.ArgumentTokens[2];
			int tmp23 = 0;
			iHigh = __with6.NumArguments - 1;
			iArgument = tmp23;
			if (iHigh >= iArgument)
			{
				iHigh = iHigh + 1;
				do
				{
					EvaluateIndexColumn(Table, Index, __with6.ArgumentTokens[iArgument]);
					iArgument = iArgument + 1;
				}
				while (!(iArgument == iHigh));
			}
			if (Token.ArgumentTokens[3] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[3]);
				Index.Description = Token.ArgumentTokens[3].Value.AsString;
			}
			else
				Index.Description = "";
			// Without argument 4, the word length falls back to 30.
			if (Token.ArgumentTokens[4] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[4]);
				Index.TextWordLength = Token.ArgumentTokens[4].Value.AsInteger;
			}
			else
				Index.TextWordLength = 30;
			// The filter-type column must be a column of this same table. When argument 5 is
			// absent, the setting is cleared to null.
			if (Token.ArgumentTokens[5] != null)
			{
				edbconfig.TEDBColumns __with7 = Table.Columns;
				Index.TextFilterTypeColumn = __with7.FindByName(Token.ArgumentTokens[5].Name, true) as edbconfig.TEDBColumn;
			}
			else
				Index.TextFilterTypeColumn = null;
			// Named generators are looked up in the session configuration's WordGenerators. When
			// argument 6 is absent, the configuration's DefaultWordGenerator is used.
			if (Token.ArgumentTokens[6] != null)
			{
				edbconfig.TEDBWordGenerators __with8 = FCurDatabaseManager.SessionManager.Config.WordGenerators;
				Index.WordGenerator = __with8.FindByName(Token.ArgumentTokens[6].Name, true) as edbconfig.TEDBWordGenerator;
			}
			else
			{
				TEDBLocalSessionManager __with9 = FCurDatabaseManager.SessionManager;
				Index.WordGenerator = __with9.Config.DefaultWordGenerator;
			}
		}
		
		/// <summary>
		/// Redefines a view from Token. Columns and indexes are cleared, the definition is
		/// compiled, and the result shape is rebuilt by the catalog. Updateable is set according to
		/// whether the query returns a live result.
		/// </summary>
		protected internal void EvaluateView(edbconfig.TEDBView View, edbexpr.TEDBExprToken Token)
		{
			int NumParameters = 0;
			View.Columns.Clear();
			View.Indexes.Clear();
			View.Definition.Expression = Token.TokenConstant;
			// Compile must run before ReturnsLiveResult, because both builders read
			// View.Definition.Tokens.
			View.Compile();
			// NumParameters is only filled by this call and is not used afterwards. The branch
			// decides between a live result table, which makes the view updateable, and a plain
			// result table, which does not.
			if (View.Catalog.ReturnsLiveResult(View.Definition.Tokens, ref NumParameters))
			{
				View.Catalog.BuildLiveResultTable(View.Definition.Tokens, View);
				View.Updateable = true;
			}
			else
			{
				View.Catalog.BuildResultTable(View.Definition.Tokens, View, false, true);
				View.Updateable = false;
			}
			// WithCheck depends only on whether argument 2 is present, not on its content.
			if (Token.ArgumentTokens[2] != null)
				View.WithCheck = true;
			else
				View.WithCheck = false;
			if (Token.ArgumentTokens[3] != null)
			{
				EvaluateNextToken(Token.ArgumentTokens[3]);
				View.Description = Token.ArgumentTokens[3].Value.AsString;
			}
			else
				View.Description = "";
		}
		
		/// <summary>
		/// Stores the function text, compiles it, builds the parameters, result parameter and
		/// module, and sets the description from argument 1.
		/// </summary>
		protected internal void EvaluateFunction(edbconfig.TEDBFunction FunctionObject, edbexpr.TEDBExprToken Token)
		{
			FunctionObject.Definition.Expression = Token.TokenConstant;
			(FunctionObject as edbconfig.TEDBRoutine).Compile();
            try
            {
                FunctionObject.BuildParams();
                FunctionObject.BuildResultParam();
                FunctionObject.BuildModule();
                if (Token.ArgumentTokens[1] != null)
                {
                    EvaluateNextToken(Token.ArgumentTokens[1]);
                    FunctionObject.Description = Token.ArgumentTokens[1].Value.AsString;
                }
                else
                    FunctionObject.Description = "";
            }
            finally
            {
                (FunctionObject as edbconfig.TEDBRoutine).Decompile();
            }
		}
		
		protected internal void EvaluateProcedure(edbconfig.TEDBProcedure ProcedureObject, edbexpr.TEDBExprToken Token)
		{
			ProcedureObject.Definition.Expression = Token.TokenConstant;
			(ProcedureObject as edbconfig.TEDBRoutine).Compile();
            try
            {
                ProcedureObject.BuildParams();
                ProcedureObject.BuildResultParam();
                ProcedureObject.BuildModule();
                if (Token.ArgumentTokens[1] != null)
                {
                    EvaluateNextToken(Token.ArgumentTokens[1]);
                    ProcedureObject.Description = Token.ArgumentTokens[1].Value.AsString;
                }
                else
                    ProcedureObject.Description = "";
            }
            finally
            {
                (ProcedureObject as edbconfig.TEDBRoutine).Decompile();
            }
		}
		
		/// <summary>
		/// Dispatches a whole statement token to its handler and returns that handler's token.
		/// </summary>
		protected internal edbexpr.TEDBExprToken EvaluateStatement(edbexpr.TEDBExprToken Token)
		{
			edbexpr.TEDBExprToken RESULT;
			// The index is the operator's byte value minus 156. For example, value 160 selects
			// entry 4, and values 156 through 203 cover the 48 slots. A smaller value gives a
			// negative index and throws, and an empty slot fails when invoked.
			RESULT = FStatementsTable[(byte )Token.TokenOperator-156](Token);
			return RESULT;
		}

		/// <summary>
		/// Holds 48 handlers, filled by BuildStatementsTable in the DatabaseManagerToUse
		/// constructor.
		/// </summary>
		internal TEDBStatementEvaluator[] FStatementsTable = new TEDBStatementEvaluator[48];

		/// <summary>
		/// The create, alter and drop tables each hold 17 handlers, filled by their matching Build
		/// methods in the same constructor.
		/// </summary>
		internal TEDBStatementEvaluator[] FCreateStatementsTable = new TEDBStatementEvaluator[17];

		internal TEDBStatementEvaluator[] FAlterStatementsTable = new TEDBStatementEvaluator[17];

		internal TEDBStatementEvaluator[] FDropStatementsTable = new TEDBStatementEvaluator[17];

		/// <summary>
		/// FCurDatabaseManager starts equal to FDatabaseManager. The CurDatabaseManager setter can
		/// later point evaluation at another manager, while DatabaseManager keeps the original.
		/// </summary>
		public TEDBDatabaseEvaluator(TEDBLocalDatabaseManager DatabaseManagerToUse)
		{
			FDatabaseManager = DatabaseManagerToUse;
			FCurDatabaseManager = FDatabaseManager;
			FContextStack = new edbcommon.TEDBObjectStack();
			// The tables must be built before EvaluateStatement is called, because an unfilled
			// slot holds null.
			BuildStatementsTable();
			BuildCreateStatementsTable();
			BuildAlterStatementsTable();
			BuildDropStatementsTable();
		}
		
		/// <summary>
		/// The Disposed_ guard makes repeated calls do nothing. FContextStack is freed before the
		/// base class disposes.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				Object __temp24 = FContextStack;
				edbcommon.Units.edbcommon.FreeAndNil(ref __temp24);
				FContextStack = __temp24 as edbcommon.TEDBObjectStack;
				base.Dispose();
				Disposed_ = true;
			}
		}


		#region Browsable(false) Properties

		[Browsable(false)]
		public TEDBLocalDatabaseManager DatabaseManager
		{
			get
			{
				return FDatabaseManager;
			}
		}

		[Browsable(false)]
		public TEDBLocalDatabaseManager CurDatabaseManager
		{
			get
			{
				return FCurDatabaseManager;
			}
			set
			{
				FCurDatabaseManager = value;
			}
		}

		#endregion
		/// <summary>
		/// Forces the unit's class constructor to run before this type is first used.
		/// </summary>
		static TEDBDatabaseEvaluator()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		/// <summary>
		/// Sets no database managers, creates no context stack and fills no dispatch tables. The
		/// arrays exist from their field initializers, but every entry stays null.
		/// </summary>
		public TEDBDatabaseEvaluator()
		{
		}

		#region TEDBDatabaseEvaluator.TMF
		/// <summary>
		/// Exposes TEDBDatabaseEvaluator's type handle, its parent's TMF instance and factory
		/// Create methods through a single static instance.
		/// </summary>
		[CLSCompliant(false), ComVisible(false)]
		public new class TMF:edbeval.TEDBExprEvaluator.TMF
		{
			public static TEDBDatabaseEvaluator.TMF sm_instance;
			public TMF()
			{
				FInstanceTypeHandle = typeof(TEDBDatabaseEvaluator).TypeHandle;
				// Links to the base evaluator's TMF instance, which parent lookups through this
				// class data can follow.
				FClassParent = edbeval.TEDBExprEvaluator.TMF.sm_instance;
			}
			static TMF()
			{
				sm_instance = new TEDBDatabaseEvaluator.TMF();
				
				RuntimeHelpers.RunClassConstructor(typeof(TEDBDatabaseEvaluator).TypeHandle);
			}
			
			public override Object Create(TEDBLocalDatabaseManager DatabaseManagerToUse)
			{
				Object RESULT = default(TEDBDatabaseEvaluator);
					RESULT = new TEDBDatabaseEvaluator(DatabaseManagerToUse);
				return RESULT;
			}
			
			public override Object Create()
			{
				Object RESULT = default(TEDBDatabaseEvaluator);
					RESULT = new TEDBDatabaseEvaluator();
				return RESULT;
			}
		}
		#endregion
	} // TEDBDatabaseEvaluator
	/// <summary>
	/// Per-evaluation context: up to one handler each for progress, status and log messages, plus
	/// an abort flag and the row values of a result.
	/// </summary>
	[Borland.Delphi.TUnitName("edblocal")]
	public class TEDBEvaluatorContext
	{
		internal edbsessionmgr.TEDBProgressEvent FOnProgress;
		internal edbsessionmgr.TEDBStatusMessageEvent FOnStatusMessage;
		internal edbsessionmgr.TEDBLogMessageEvent FOnLogMessage;

		/// <summary>
		/// Unlike the handler accessors, Aborted is read and written without synchronization.
		/// </summary>
		internal bool FAborted;

		/// <summary>
		/// The property only stores and returns this reference. Nothing in this class creates or
		/// frees the row values.
		/// </summary>
		internal edbrow.TEDBRowValues FResultRowValues;
		#region Event Accessors

		/// <summary>
		/// Accessors are synchronized on the instance. Each add replaces the single stored handler
		/// instead of combining handlers, and remove clears it when it is the stored handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public edbsessionmgr.TEDBProgressEvent get_OnProgress()
		{
			edbsessionmgr.TEDBProgressEvent RESULT = default(edbsessionmgr.TEDBProgressEvent);
			RESULT = FOnProgress;
			return RESULT;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnProgress(edbsessionmgr.TEDBProgressEvent Value)
		{
			FOnProgress = Value;
		}


		[Browsable(false)]
		public event edbsessionmgr.TEDBProgressEvent OnProgress
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.set_OnProgress(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if (FOnProgress == value)
					this.set_OnProgress(null);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public edbsessionmgr.TEDBStatusMessageEvent get_OnStatusMessage()
		{
			edbsessionmgr.TEDBStatusMessageEvent RESULT = default(edbsessionmgr.TEDBStatusMessageEvent);
			RESULT = FOnStatusMessage;
			return RESULT;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnStatusMessage(edbsessionmgr.TEDBStatusMessageEvent Value)
		{
			FOnStatusMessage = Value;
		}


		[Browsable(false)]
		public event edbsessionmgr.TEDBStatusMessageEvent OnStatusMessage
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.set_OnStatusMessage(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if (FOnStatusMessage == value)
					this.set_OnStatusMessage(null);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public edbsessionmgr.TEDBLogMessageEvent get_OnLogMessage()
		{
			edbsessionmgr.TEDBLogMessageEvent RESULT = default(edbsessionmgr.TEDBLogMessageEvent);
			RESULT = FOnLogMessage;
			return RESULT;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnLogMessage(edbsessionmgr.TEDBLogMessageEvent Value)
		{
			FOnLogMessage = Value;
		}


		[Browsable(false)]
		public event edbsessionmgr.TEDBLogMessageEvent OnLogMessage
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				this.set_OnLogMessage(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if (FOnLogMessage == value)
					this.set_OnLogMessage(null);
			}
		}

        #endregion Event Accessors
		#region Browsable(false) Properties

		[Browsable(false)]
		public bool Aborted
		{
			get
			{
				return FAborted;
			}
			set
			{
				FAborted = value;
			}
		}

		[Browsable(false)]
		public edbrow.TEDBRowValues ResultRowValues
		{
			get
			{
				return FResultRowValues;
			}
			set
			{
				FResultRowValues = value;
			}
		}

        #endregion
        #region TObject methods

        #region Methods calling RTL

        /// <summary>
        /// These members forward to TObjectHelper. The static ones take the TMF instance as Self in
        /// place of an object.
        /// </summary>
        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
        public Borland.Delphi.g ClassType()
        {
            return TObjectHelper.ClassType(this);
        }


        [Borland.Delphi.TMethod(4u)]
        public static string ClassName(TMF Self)
        {
            return TObjectHelper.ClassName(Self);
        }


        [Borland.Delphi.TMethod(4u)]
        public static bool ClassNameIs(TMF Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }


        [Borland.Delphi.TMethod(4u)]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
        public static Borland.Delphi.g ClassParent(TMF Self)
        {
            return TObjectHelper.ClassParent(Self);
        }


        [Borland.Delphi.TMethod(4u)]
        public static System.Type ClassInfo(TMF Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }


        [Borland.Delphi.TMethod(4u)]
        public static bool InheritsFrom(TMF Self, Borland.Delphi.g AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }


        [Borland.Delphi.TMethod(4u)]
        public static System.Reflection.MemberInfo MethodAddress(TMF Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }


        [Borland.Delphi.TMethod(4u)]
        public static string MethodName(TMF Self, System.Reflection.MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }


        public object FieldAddress([In] string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }

        #endregion
        #endregion
        /// <summary>
        /// Makes sure the unit's class constructor has run before this class is used.
        /// </summary>
        static TEDBEvaluatorContext()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		public TEDBEvaluatorContext()
		{
		}

		#region TEDBEvaluatorContext.TMF
		/// <summary>
		/// Holds only TEDBEvaluatorContext's type handle, with no parent link, and a single static
		/// instance. Create builds a context with the parameterless constructor.
		/// </summary>
		[CLSCompliant(false), ComVisible(false)]
		public class TMF:Borland.Delphi.g
		{
			
			public static TEDBEvaluatorContext.TMF sm_instance;
			public TMF()
			{
				FInstanceTypeHandle = typeof(TEDBEvaluatorContext).TypeHandle;
			}
			static TMF()
			{
				sm_instance = new TEDBEvaluatorContext.TMF();
				
				RuntimeHelpers.RunClassConstructor(typeof(TEDBEvaluatorContext).TypeHandle);
			}
			
			public virtual Object Create()
			{
				Object RESULT = default(TEDBEvaluatorContext);
					RESULT = new TEDBEvaluatorContext();
				return RESULT;
			}
		}
		#endregion
	} // TEDBEvaluatorContext
} // edblocal
