/*
 * Turns parsed DDL tokens into catalog changes on a table. It adds, alters and drops columns, and
 * builds primary key, unique, foreign key and check constraints along with the indexes that
 * enforce the key constraints. Adding and altering a column both end in
 * EvaluateTableColumnConstraintAdd. That method reads the inline constraint list in slot 4 of the
 * column token and links each key constraint and its index both ways. A table-level constraint is
 * built in separate steps: EvaluateConstraint fills type, name, columns and description,
 * SetConstraintIndexProperties fills the index, and SetConstraintTargetProperties resolves foreign
 * key targets. New objects come from a collection's GetNewObject and are usually handed to
 * FreeObject if a step throws before they join a collection.
 */
namespace edblocal;
using System;
using System.Data;

public partial class TEDBDatabaseEvaluator : edbeval.TEDBExprEvaluator
{
	/// <summary>
	/// AObject is a by-value parameter, so the ref passed to FreeAndNil refers to this local copy
	/// only. Whatever FreeAndNil does to the reference, the caller's variable keeps its value.
	/// </summary>
	private static void FreeObject(object AObject)
	{
		edbcommon.Units.edbcommon.FreeAndNil(ref AObject);
	}
	
	// TEDBDatabaseEvaluator
	protected internal void EvaluateTableColumnConstraintAdd(edbconfig.TEDBBaseTable Table, edbconfig.TEDBColumn Column, edbexpr.TEDBExprToken Token)
	{
		// Slot 4 of the column token holds the inline constraints and may be null, in which case
		// nothing is added. Each child token makes one constraint, named from the child token. Its
		// operator picks the branch.
		if (Token.ArgumentTokens[4] != null) {
			for (int LIndex = 0; LIndex <= Token.ArgumentTokens[4].NumArguments - 1; LIndex++) {
				edbconfig.TEDBConstraint LConstraint = Table.Constraints.GetNewObject() as edbconfig.TEDBConstraint;
				LConstraint.Name = Token.ArgumentTokens[4].ArgumentTokens[LIndex].Name;
				if (edbexpr.TEDBTokenOperator.toPRIMARYKEY == Token.ArgumentTokens[4].ArgumentTokens[LIndex].TokenOperator)
				{
					try {
						LConstraint.ConstraintType = edbdata.TEDBConstraintType.ctPrimaryKey;
						// A primary key falls back to the fixed name "PrimaryKey". The other three
						// branches append the column name, so for a column "Code" the fallbacks
						// are "UniqueKey_Code", "ForeignKey_Code" and "Check_Code".
						if (string.IsNullOrEmpty(LConstraint.Name)) {
							LConstraint.Name = @"PrimaryKey";
						}
						edbconfig.TEDBConstraintColumn LConstraintColumn = LConstraint.ConstraintColumns.GetNewObject() as edbconfig.TEDBConstraintColumn;
						LConstraintColumn.Column = Column;
						LConstraint.ConstraintColumns.Add(LConstraintColumn);
						// The constraint is added as the last step of its try block, so the catch
						// frees it only while no collection holds it. Later failures in the index
						// block free the index, not the constraint.
						Table.Constraints.Add(LConstraint);
					} catch {
						FreeObject(LConstraint);
						throw;
					}
					// The index copies the constraint's name and points back to it as owner.
					// EnforcingIndex is set only after the index is in Table.Indexes, so a failure
					// before that leaves the constraint without an enforcing index.
					edbconfig.TEDBIndex LIndex2 = Table.Indexes.GetNewObject() as edbconfig.TEDBIndex;
					try {
						LIndex2.Name = LConstraint.Name;
						LIndex2.IndexType = edbdata.TEDBIndexType.itPrimaryKey;
						LIndex2.OwnerConstraint = LConstraint;
						edbconfig.TEDBIndexColumn LIndexColumn = LIndex2.IndexColumns.GetNewObject() as edbconfig.TEDBIndexColumn;
						LIndexColumn.SourceColumn = Column;
						LIndex2.IndexColumns.Add(LIndexColumn);
						Table.Indexes.Add(LIndex2);
						LConstraint.EnforcingIndex = LIndex2;
					} catch {
						FreeObject(LIndex2);
						throw;
					}
				}
				else
				if (edbexpr.TEDBTokenOperator.toUNIQUE == Token.ArgumentTokens[4].ArgumentTokens[LIndex].TokenOperator)
				{
					try {
						LConstraint.ConstraintType = edbdata.TEDBConstraintType.ctUnique;
						if (string.IsNullOrEmpty(LConstraint.Name)) {
							LConstraint.Name = @"UniqueKey_"+Column.Name;
						}
						edbconfig.TEDBConstraintColumn LConstraintColumn = LConstraint.ConstraintColumns.GetNewObject() as edbconfig.TEDBConstraintColumn;
						LConstraintColumn.Column = Column;
						LConstraint.ConstraintColumns.Add(LConstraintColumn);
						Table.Constraints.Add(LConstraint);
					} catch {
						FreeObject(LConstraint);
						throw;
					}
					edbconfig.TEDBIndex LIndex2 = Table.Indexes.GetNewObject() as edbconfig.TEDBIndex;
					try {
						LIndex2.Name = LConstraint.Name;
						LIndex2.IndexType = edbdata.TEDBIndexType.itUnique;
						LIndex2.OwnerConstraint = LConstraint;
						edbconfig.TEDBIndexColumn LIndexColumn = LIndex2.IndexColumns.GetNewObject() as edbconfig.TEDBIndexColumn;
						LIndexColumn.SourceColumn = Column;
						LIndex2.IndexColumns.Add(LIndexColumn);
						Table.Indexes.Add(LIndex2);
						LConstraint.EnforcingIndex = LIndex2;
					} catch {
						FreeObject(LIndex2);
						throw;
					}
				}
				else
				if (edbexpr.TEDBTokenOperator.toFOREIGNKEY == Token.ArgumentTokens[4].ArgumentTokens[LIndex].TokenOperator)
				{
					try {
						LConstraint.ConstraintType = edbdata.TEDBConstraintType.ctForeignKey;
						if (string.IsNullOrEmpty(LConstraint.Name)) {
							LConstraint.Name = @"ForeignKey_"+Column.Name;
						}
						edbconfig.TEDBConstraintColumn LConstraintColumn = LConstraint.ConstraintColumns.GetNewObject() as edbconfig.TEDBConstraintColumn;
						LConstraintColumn.Column = Column;
						LConstraint.ConstraintColumns.Add(LConstraintColumn);
						Table.Constraints.Add(LConstraint);
					} catch {
						FreeObject(LConstraint);
						throw;
					}
					edbconfig.TEDBIndex LIndex2 = Table.Indexes.GetNewObject() as edbconfig.TEDBIndex;
					// Once the index has been added to Table.Indexes, the catch stops freeing it.
					// Failures after that point leave the index and constraint in the table while
					// the exception propagates. These include the target table lookup, the target
					// column lookups and the target constraint link.
					bool LIndexAdded = false;
					try {
						LIndex2.Name = LConstraint.Name;
						LIndex2.IndexType = edbdata.TEDBIndexType.itForeignKey;
						LIndex2.OwnerConstraint = LConstraint;
						edbconfig.TEDBIndexColumn LIndexColumn = LIndex2.IndexColumns.GetNewObject() as edbconfig.TEDBIndexColumn;
						LIndexColumn.SourceColumn = Column;
						LIndex2.IndexColumns.Add(LIndexColumn);
						Table.Indexes.Add(LIndex2);
						LIndexAdded = true;
						LConstraint.EnforcingIndex = LIndex2;
						// Slot 1 of the foreign key token names the referenced table. It is looked
						// up in the catalog's default schema for the session's current user.
						LConstraint.TargetTable = LConstraint.Catalog.DefaultSchema.Tables.FindByName(Token.ArgumentTokens[4].ArgumentTokens[LIndex].ArgumentTokens[1].Name, FCurDatabaseManager.SessionManager.CurrentUser, true) as edbconfig.TEDBBaseTable;
						// Slot 2 lists the referenced columns. Each is resolved by name in the
						// target table and appended in token order. That order is what
						// GetConstraintForColumns is given next.
						for (int LIndex3 = 0; LIndex3 <= Token.ArgumentTokens[4].ArgumentTokens[LIndex].ArgumentTokens[2].NumArguments - 1; LIndex3++) {
							edbconfig.TEDBTargetTableColumn LTargetTableColumn = LConstraint.TargetTableColumns.GetNewObject() as edbconfig.TEDBTargetTableColumn;
							try {
								LTargetTableColumn.TargetColumn = LConstraint.TargetTable.Columns.FindByName(Token.ArgumentTokens[4].ArgumentTokens[LIndex].ArgumentTokens[2].ArgumentTokens[LIndex3].Name, true) as edbconfig.TEDBColumn;
								LConstraint.TargetTableColumns.Add(LTargetTableColumn);
							} catch {
								FreeObject(LTargetTableColumn);
								throw;
							}
						}
						// The target table's constraint matching the referenced columns is looked
						// up. A source-constraint record pointing back at this table and
						// constraint is then added to it, so the link exists from both sides.
						LConstraint.TargetTableConstraint = LConstraint.TargetTable.GetConstraintForColumns(LConstraint.TargetTableColumns);
						edbconfig.TEDBConstraint LTargetConstraint = LConstraint.TargetTableConstraint;
						edbconfig.TEDBSourceConstraint LSourceConstraint = LTargetConstraint.SourceConstraints.GetNewObject() as edbconfig.TEDBSourceConstraint;
						LSourceConstraint.SourceTable = Table;
						LSourceConstraint.SourceTableConstraint = LConstraint;
						LTargetConstraint.SourceConstraints.Add(LSourceConstraint);
						// Slot 3 carries the ON UPDATE action and slot 4 the ON DELETE action. If
						// a slot is null, or holds an operator other than the four matched, that
						// action keeps the value the new constraint started with.
						if (Token.ArgumentTokens[4].ArgumentTokens[LIndex].ArgumentTokens[3] != null) {
							if (edbexpr.TEDBTokenOperator.toCASCADE == Token.ArgumentTokens[4].ArgumentTokens[LIndex].ArgumentTokens[3].TokenOperator)
							{
								LConstraint.UpdateAction = edbdata.TEDBActionType.atCascade;
							}
							else
							if (edbexpr.TEDBTokenOperator.toSETNULL == Token.ArgumentTokens[4].ArgumentTokens[LIndex].ArgumentTokens[3].TokenOperator)
							{
								LConstraint.UpdateAction = edbdata.TEDBActionType.atSetNull;
							}
							else
							if (edbexpr.TEDBTokenOperator.toSETDEFAULT == Token.ArgumentTokens[4].ArgumentTokens[LIndex].ArgumentTokens[3].TokenOperator)
							{
								LConstraint.UpdateAction = edbdata.TEDBActionType.atSetDefault;
							}
							else
							if (edbexpr.TEDBTokenOperator.toRESTRICT == Token.ArgumentTokens[4].ArgumentTokens[LIndex].ArgumentTokens[3].TokenOperator)
							{
								LConstraint.UpdateAction = edbdata.TEDBActionType.atRestrict;
							}
						}
						if (Token.ArgumentTokens[4].ArgumentTokens[LIndex].ArgumentTokens[4] != null) {
							if (edbexpr.TEDBTokenOperator.toCASCADE == Token.ArgumentTokens[4].ArgumentTokens[LIndex].ArgumentTokens[4].TokenOperator)
							{
								LConstraint.DeleteAction = edbdata.TEDBActionType.atCascade;
							}
							else
							if (edbexpr.TEDBTokenOperator.toSETNULL == Token.ArgumentTokens[4].ArgumentTokens[LIndex].ArgumentTokens[4].TokenOperator)
							{
								LConstraint.DeleteAction = edbdata.TEDBActionType.atSetNull;
							}
							else
							if (edbexpr.TEDBTokenOperator.toSETDEFAULT == Token.ArgumentTokens[4].ArgumentTokens[LIndex].ArgumentTokens[4].TokenOperator)
							{
								LConstraint.DeleteAction = edbdata.TEDBActionType.atSetDefault;
							}
							else
							if (edbexpr.TEDBTokenOperator.toRESTRICT == Token.ArgumentTokens[4].ArgumentTokens[LIndex].ArgumentTokens[4].TokenOperator)
							{
								LConstraint.DeleteAction = edbdata.TEDBActionType.atRestrict;
							}
						}
					} catch {
						if (!LIndexAdded) {
							FreeObject(LIndex2);
						}
						throw;
					}
				}
				else
				if (edbexpr.TEDBTokenOperator.toCHECK == Token.ArgumentTokens[4].ArgumentTokens[LIndex].TokenOperator)
				{
					try {
						LConstraint.ConstraintType = edbdata.TEDBConstraintType.ctCheck;
						if (string.IsNullOrEmpty(LConstraint.Name)) {
							LConstraint.Name = @"Check_"+Column.Name;
						}
						// The check expression is the token's constant text, stored as is. A check
						// constraint gets no constraint columns and no index.
						LConstraint.CheckExpr.Expression = Token.ArgumentTokens[4].ArgumentTokens[LIndex].TokenConstant;
						Table.Constraints.Add(LConstraint);
					} catch {
						FreeObject(LConstraint);
						throw;
					}
				}
			}
		}
	}
	
	// TEDBDatabaseEvaluator
	protected internal void EvaluateTableColumnAdd(edbconfig.TEDBBaseTable Table, edbexpr.TEDBExprToken Token)
	{
		edbexpr.TEDBExprToken LColumnDefinitionToken = Token.ArgumentTokens[0];
		// Because && binds tighter than ||, collation is evaluated for any STRING type, and for
		// MEMO only when SubType is 150. Slot 1 of the definition token holds the collation
		// clause.
		if ((edbexpr.TEDBTokenOperator.toSTRING == LColumnDefinitionToken.DataType
			|| edbexpr.TEDBTokenOperator.toMEMO == LColumnDefinitionToken.DataType && 150 == LColumnDefinitionToken.SubType))
		{
			if (LColumnDefinitionToken.ArgumentTokens[1] != null) {
				EvaluateCollation(LColumnDefinitionToken.ArgumentTokens[1]);
				// The evaluated collation is copied onto the definition token before
				// Token.AssignType reads that token, so it is already in place when that call
				// runs.
				LColumnDefinitionToken.Collation = LColumnDefinitionToken.ArgumentTokens[1].Collation;
			}
		}
		Token.AssignType(Token.ArgumentTokens[0]);
		int LNewPos;
		// The new column is filled by EvaluateColumn and inserted inside the try, so any failure
		// up to the insert frees it. Slot 6 of the token holds an optional requested position.
		edbconfig.TEDBColumn LColumn = Table.Columns.GetNewObject() as edbconfig.TEDBColumn;
		try {
			EvaluateColumn(LColumn, Token);
			if (Token.ArgumentTokens[6] != null) {
				EvaluateNextToken(Token.ArgumentTokens[6]);
				// A requested position is 1-based and becomes a 0-based insert index. One at or
				// below 1 becomes 0, and one above the column count becomes the count. For
				// example, with 5 columns a position of 9 becomes 5 and -2 becomes 0.
				LNewPos = Token.ArgumentTokens[6].Value.AsInteger;
				if (LNewPos <= 1) {
					LNewPos = 0;
				}
				else if (LNewPos > Table.Columns.Count) {
					LNewPos = Table.Columns.Count;
				}
				else {
					LNewPos--;
				}
			}
			else {
				// With no position given, the column goes after all existing columns.
				LNewPos = Table.Columns.Count;
			}
			// OldPosition -1 is outside the valid range of 0-based positions and marks a column
			// that had no earlier place in the table.
			LColumn.OldPosition = -1;
			Table.Columns.Insert(LNewPos, LColumn);
		} catch {
			FreeObject(LColumn);
			throw;
		}
		// Inline constraints are processed after the column is inserted and outside its try block.
		// A failing constraint therefore leaves the column in the table.
		EvaluateTableColumnConstraintAdd(Table, LColumn, Token);
	}
	
	// TEDBDatabaseEvaluator
	protected internal void EvaluateTableColumnAlter(edbconfig.TEDBBaseTable Table, edbconfig.TEDBColumn Column, edbexpr.TEDBExprToken Token)
	{
		edbexpr.TEDBExprToken LColumnDefinitionToken = Token.ArgumentTokens[0];
		if ((edbexpr.TEDBTokenOperator.toSTRING == LColumnDefinitionToken.DataType
			|| edbexpr.TEDBTokenOperator.toMEMO == LColumnDefinitionToken.DataType && 150 == LColumnDefinitionToken.SubType))
		{
			if (LColumnDefinitionToken.ArgumentTokens[1] != null) {
				EvaluateCollation(LColumnDefinitionToken.ArgumentTokens[1]);
				LColumnDefinitionToken.Collation = LColumnDefinitionToken.ArgumentTokens[1].Collation;
			}
		}
		Token.AssignType(Token.ArgumentTokens[0]);
		// The new definition is evaluated into a scratch column that carries the existing ID and
		// Position. Assign then copies it onto the existing object, so anything already
		// referencing that column object keeps pointing at it. The finally block frees the scratch
		// column whether or not evaluation succeeds.
		edbconfig.TEDBColumn LTempColumn = Table.Columns.GetNewObject() as edbconfig.TEDBColumn;
		try {
			LTempColumn.ID = Column.ID;
			LTempColumn.Position = Column.Position;
			EvaluateColumn(LTempColumn, Token);
			// AlterRequiresCopy only moves from false to true here. When one altered column needs
			// a table copy, later alterations cannot clear that flag.
			if (!Table.AlterRequiresCopy) {
				Table.AlterRequiresCopy = LTempColumn.CheckAlterCopy(Column);
			}
			Column.Assign(LTempColumn);
			Column.OldPosition = Column.OldPosition;
		} finally {
			FreeObject(LTempColumn);
		}
		EvaluateTableColumnConstraintAdd(Table, Column, Token);
	}
	
	// TEDBDatabaseEvaluator
	protected internal void EvaluateTableColumnDrop(edbconfig.TEDBBaseTable Table, edbexpr.TEDBExprToken Token)
	{
		// The column must exist by name, and both checks run before deletion, so a column that
		// fails either check stays in the table. Deletion is by the column's current Position,
		// after which the object is passed to FreeObject.
		edbconfig.TEDBColumn LColumn = Table.Columns.FindByName(Token.Name, true) as edbconfig.TEDBColumn;
		LColumn.CheckSystemObject();
		LColumn.CheckDependencies();
		Table.Columns.Delete(LColumn.Position);
		FreeObject(LColumn);
	}
	
	// TEDBDatabaseEvaluator
	protected internal void EvaluateConstraint(edbconfig.TEDBBaseTable Table, edbconfig.TEDBConstraint Constraint, edbexpr.TEDBExprToken Token)
	{
		int LIndex;
		// For the key types, slot 0 lists column names and slot 5 is an optional description. Its
		// value is taken as a string after EvaluateNextToken runs on it. An operator outside the
		// four cases leaves the constraint unchanged.
		switch (Token.TokenOperator) {
			case edbexpr.TEDBTokenOperator.toPRIMARYKEY:
				Constraint.ConstraintType = edbdata.TEDBConstraintType.ctPrimaryKey;
				Constraint.Name = Token.Name;
				if (string.IsNullOrEmpty(Constraint.Name)) {
					Constraint.Name = @"PrimaryKey";
				}
				// Each listed column is resolved in this table in token order. If a lookup throws,
				// only the pending constraint column is freed, and columns added earlier stay on
				// the constraint.
				for (LIndex = 0; LIndex <= Token.ArgumentTokens[0].NumArguments - 1; LIndex++) {
					edbconfig.TEDBConstraintColumn LConstraintColumn = Constraint.ConstraintColumns.GetNewObject() as edbconfig.TEDBConstraintColumn;
					try {
						LConstraintColumn.Column = Table.Columns.FindByName(Token.ArgumentTokens[0].ArgumentTokens[LIndex].Name, true) as edbconfig.TEDBColumn;
						Constraint.ConstraintColumns.Add(LConstraintColumn);
					} catch {
						FreeObject(LConstraintColumn);
						throw;
					}
				}
				if (Token.ArgumentTokens[5] != null) {
					EvaluateNextToken(Token.ArgumentTokens[5]);
					Constraint.Description = Token.ArgumentTokens[5].Value.AsString;
				}
				break;
			case edbexpr.TEDBTokenOperator.toUNIQUE:
				Constraint.ConstraintType = edbdata.TEDBConstraintType.ctUnique;
				Constraint.Name = Token.Name;
				if (string.IsNullOrEmpty(Constraint.Name)) {
					// Unlike the primary key's fixed fallback, unique, foreign key and check names
					// come from Table.Constraints.GetUniqueName with a prefix, so several unnamed
					// constraints of one type can coexist.
					Constraint.Name = Table.Constraints.GetUniqueName(@"UniqueKey_");
				}
				for (LIndex = 0; LIndex <= Token.ArgumentTokens[0].NumArguments - 1; LIndex++) {
					edbconfig.TEDBConstraintColumn LConstraintColumn = Constraint.ConstraintColumns.GetNewObject() as edbconfig.TEDBConstraintColumn;
					try {
						LConstraintColumn.Column = Table.Columns.FindByName(Token.ArgumentTokens[0].ArgumentTokens[LIndex].Name, true) as edbconfig.TEDBColumn;
						Constraint.ConstraintColumns.Add(LConstraintColumn);
					} catch {
						FreeObject(LConstraintColumn);
						throw;
					}
				}
				if (Token.ArgumentTokens[5] != null) {	
					EvaluateNextToken(Token.ArgumentTokens[5]);
					Constraint.Description = Token.ArgumentTokens[5].Value.AsString;
				}
				break;
			case edbexpr.TEDBTokenOperator.toFOREIGNKEY:
				Constraint.ConstraintType = edbdata.TEDBConstraintType.ctForeignKey;
				Constraint.Name = Token.Name;
				if (string.IsNullOrEmpty(Constraint.Name)) {
					Constraint.Name = Table.Constraints.GetUniqueName(@"ForeignKey_");
				}
				for (LIndex = 0; LIndex <= Token.ArgumentTokens[0].NumArguments - 1; LIndex++) {
					edbconfig.TEDBConstraintColumn LConstraintColumn = Constraint.ConstraintColumns.GetNewObject() as edbconfig.TEDBConstraintColumn;
					try {
						LConstraintColumn.Column = Table.Columns.FindByName(Token.ArgumentTokens[0].ArgumentTokens[LIndex].Name, true) as edbconfig.TEDBColumn;
						Constraint.ConstraintColumns.Add(LConstraintColumn);
					} catch {
						FreeObject(LConstraintColumn);
						throw;
					}
				}
				if (Token.ArgumentTokens[5] != null) {	
					EvaluateNextToken(Token.ArgumentTokens[5]);
					Constraint.Description = Token.ArgumentTokens[5].Value.AsString;
				}
				break;
			case edbexpr.TEDBTokenOperator.toCHECK:
				Constraint.ConstraintType = edbdata.TEDBConstraintType.ctCheck;
				Constraint.Name = Token.Name;
				if (string.IsNullOrEmpty(Constraint.Name)) {
					Constraint.Name = Table.Constraints.GetUniqueName(@"Check_");
				}
				// A check constraint records only its expression text and optional description. It
				// gets no constraint columns.
				Constraint.CheckExpr.Expression = Token.TokenConstant;
				if (Token.ArgumentTokens[5] != null) {	
					EvaluateNextToken(Token.ArgumentTokens[5]);
					Constraint.Description = Token.ArgumentTokens[5].Value.AsString;
				}
				break;
		} 
	}
	
	// TEDBDatabaseEvaluator
	protected internal void SetConstraintTargetProperties(edbconfig.TEDBBaseTable Table, edbconfig.TEDBConstraint Constraint, edbexpr.TEDBExprToken Token)
	{
		int LIndex;
		// Only foreign keys have target properties. Any other constraint type returns with nothing
		// changed.
		if (edbexpr.TEDBTokenOperator.toFOREIGNKEY == Token.TokenOperator)
		{
			// When the referenced name matches this table by SameString, Table itself is used and
			// no catalog lookup is made.
			if (edbstring.Units.edbstring.SameString(Token.ArgumentTokens[1].Name, Table.Name)) {  
				Constraint.TargetTable = Table;
			}
			else {
				Constraint.TargetTable = Constraint.Catalog.DefaultSchema.Tables.FindByName(Token.ArgumentTokens[1].Name, FCurDatabaseManager.SessionManager.CurrentUser, true) as edbconfig.TEDBBaseTable;
			}
			Constraint.TargetTable.AlteringConstraint = true;
			for (LIndex = 0; LIndex <= Token.ArgumentTokens[2].NumArguments - 1; LIndex++) {
				edbconfig.TEDBTargetTableColumn LTargetTableColumn = Constraint.TargetTableColumns.GetNewObject() as edbconfig.TEDBTargetTableColumn;
				try {
					LTargetTableColumn.TargetColumn = Constraint.TargetTable.Columns.FindByName(Token.ArgumentTokens[2].ArgumentTokens[LIndex].Name, true) as edbconfig.TEDBColumn;
					Constraint.TargetTableColumns.Add(LTargetTableColumn);
				} catch {
					FreeObject(LTargetTableColumn);
					throw;
				}
			}
			// As in the inline case, the target constraint is found from the referenced columns
			// and gets a source-constraint record naming this table and constraint.
			Constraint.TargetTableConstraint = Constraint.TargetTable.GetConstraintForColumns(Constraint.TargetTableColumns);
			edbconfig.TEDBConstraint LTargetConstraint = Constraint.TargetTableConstraint;
			edbconfig.TEDBSourceConstraint LSourceConstraint = LTargetConstraint.SourceConstraints.GetNewObject() as edbconfig.TEDBSourceConstraint;
			LSourceConstraint.SourceTable = Table;
			LSourceConstraint.SourceTableConstraint = Constraint;
			LTargetConstraint.SourceConstraints.Add(LSourceConstraint);
			// Slot 3 sets the update action and slot 4 the delete action. A null slot or an
			// unmatched operator leaves that action as it was.
			if (Token.ArgumentTokens[3] != null) {
				if (edbexpr.TEDBTokenOperator.toCASCADE == Token.ArgumentTokens[3].TokenOperator)
				{
					Constraint.UpdateAction = edbdata.TEDBActionType.atCascade;
				}
				else
				if (edbexpr.TEDBTokenOperator.toSETNULL == Token.ArgumentTokens[3].TokenOperator)
				{
					Constraint.UpdateAction = edbdata.TEDBActionType.atSetNull;
				}
				else
				if (edbexpr.TEDBTokenOperator.toSETDEFAULT == Token.ArgumentTokens[3].TokenOperator)
				{
					Constraint.UpdateAction = edbdata.TEDBActionType.atSetDefault;
				}
				else
				if (edbexpr.TEDBTokenOperator.toRESTRICT == Token.ArgumentTokens[3].TokenOperator)
				{
					Constraint.UpdateAction = edbdata.TEDBActionType.atRestrict;
				}
			}
			if (Token.ArgumentTokens[4] != null) {
				if (edbexpr.TEDBTokenOperator.toCASCADE == Token.ArgumentTokens[4].TokenOperator)
				{
					Constraint.DeleteAction = edbdata.TEDBActionType.atCascade;
				}
				else
				if (edbexpr.TEDBTokenOperator.toSETNULL == Token.ArgumentTokens[4].TokenOperator)
				{
					Constraint.DeleteAction = edbdata.TEDBActionType.atSetNull;
				}
				else
				if (edbexpr.TEDBTokenOperator.toSETDEFAULT == Token.ArgumentTokens[4].TokenOperator)
				{
					Constraint.DeleteAction = edbdata.TEDBActionType.atSetDefault;
				}
				else
				if (edbexpr.TEDBTokenOperator.toRESTRICT == Token.ArgumentTokens[4].TokenOperator)
				{
					Constraint.DeleteAction = edbdata.TEDBActionType.atRestrict;
				}
			}
		}
	}
	
	// TEDBDatabaseEvaluator
	protected internal void SetConstraintIndexProperties(edbconfig.TEDBBaseTable Table, edbconfig.TEDBConstraint Constraint, edbconfig.TEDBIndex Index, edbexpr.TEDBExprToken Token)
	{
		int LIndex;
		edbconfig.TEDBIndex LTempIndex;
		// Check constraints have no case here, so their Index is left untouched. Each key case
		// gives the index the constraint's name and takes its columns from slot 0.
		switch (Token.TokenOperator) {
			case edbexpr.TEDBTokenOperator.toPRIMARYKEY:
				Index.Name = Constraint.Name;
				LTempIndex = Table.Indexes.FindByName(Index.Name, false) as edbconfig.TEDBIndex;
				// A name clash with a different index is resolved through GetUniqueName. The
				// object.Equals test lets the index keep a name it already holds. For example,
				// constraint "UniqueKey_1" with an unrelated index already called "UniqueKey_1"
				// gives this index a generated name.
				if (LTempIndex != null && !object.Equals(LTempIndex, Index)) {
					Index.Name = Table.Indexes.GetUniqueName(Index.Name);
				}
				Index.IndexType = edbdata.TEDBIndexType.itPrimaryKey;
				Index.OwnerConstraint = Constraint;
				for (LIndex = 0; LIndex <= Token.ArgumentTokens[0].NumArguments - 1; LIndex++) {
					edbconfig.TEDBIndexColumn LIndexColumn = Index.IndexColumns.GetNewObject() as edbconfig.TEDBIndexColumn;
					try {
						// Index columns are resolved by name in this table and added in token
						// order. A failed lookup frees only that pending index column.
						LIndexColumn.SourceColumn = Table.Columns.FindByName(Token.ArgumentTokens[0].ArgumentTokens[LIndex].Name, true) as edbconfig.TEDBColumn;
						Index.IndexColumns.Add(LIndexColumn);
					} catch {
						FreeObject(LIndexColumn);
						throw;
					}
				}
				break;
			case edbexpr.TEDBTokenOperator.toUNIQUE:
				Index.Name = Constraint.Name;
				LTempIndex = Table.Indexes.FindByName(Index.Name, false) as edbconfig.TEDBIndex;
				if (LTempIndex != null && !object.Equals(LTempIndex, Index)) {
					Index.Name = Table.Indexes.GetUniqueName(Index.Name);
				}
				Index.IndexType = edbdata.TEDBIndexType.itUnique;
				Index.OwnerConstraint = Constraint;
				for (LIndex = 0; LIndex <= Token.ArgumentTokens[0].NumArguments - 1; LIndex++) {
					edbconfig.TEDBIndexColumn LIndexColumn = Index.IndexColumns.GetNewObject() as edbconfig.TEDBIndexColumn;
					try {
						LIndexColumn.SourceColumn = Table.Columns.FindByName(Token.ArgumentTokens[0].ArgumentTokens[LIndex].Name, true) as edbconfig.TEDBColumn;
						Index.IndexColumns.Add(LIndexColumn);
					} catch {
						FreeObject(LIndexColumn);
						throw;
					}
				}
				break;
			case edbexpr.TEDBTokenOperator.toFOREIGNKEY:
				Index.Name = Constraint.Name;
				LTempIndex = Table.Indexes.FindByName(Index.Name, false) as edbconfig.TEDBIndex;
				if (LTempIndex != null && !object.Equals(LTempIndex, Index)) {
					Index.Name = Table.Indexes.GetUniqueName(Index.Name);
				}
				Index.IndexType = edbdata.TEDBIndexType.itForeignKey;
				Index.OwnerConstraint = Constraint;
				for (LIndex = 0; LIndex <= Token.ArgumentTokens[0].NumArguments - 1; LIndex++) {
					edbconfig.TEDBIndexColumn LIndexColumn = Index.IndexColumns.GetNewObject() as edbconfig.TEDBIndexColumn;
					try {
						LIndexColumn.SourceColumn = Table.Columns.FindByName(Token.ArgumentTokens[0].ArgumentTokens[LIndex].Name, true) as edbconfig.TEDBColumn;
						Index.IndexColumns.Add(LIndexColumn);
					} catch {
						FreeObject(LIndexColumn);
						throw;
					}
				}
				break;
		} 
	}
}
