/*
 * Runs an UPDATE statement: it walks a prepared token tree, filters the rows of the target table's
 * cursor and assigns new column values to each row that matches. Prepare initializes and evaluates
 * the token subtrees. Execute then drops and rebuilds the per-table query filters, activates them,
 * and loops over the cursor's rows inside a BeginUpdate/EndUpdate pair, locking, assigning and
 * writing each match. All helpers read the same fixed argument slots of the statement token: [0]
 * parameters, [2] target columns, [3] new values, [6] table list, [7] row-level filter terms. When
 * WantExecutionPlan is set, each stage also appends readable lines to the execution plan.
 */
using System;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	///   <para>TEDBUpdateManager class.</para>
	/// </summary>
	/// <remarks>
	///   <para>Parent Class: 
	///     <see cref="Evberel.TelriTia.Data.Engine.TEDBExecutionManager"/>
	///   </para>
	/// </remarks>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBUpdateManager : TEDBExecutionManager
	{
		/// <summary>
		/// Backing field for WantExecutionPlan; while it is false, no plan text is produced.
		/// </summary>
		internal Boolean FWantExecutionPlan;
		/// <summary>
		/// Returns the cursor value held by the first entry of the table list (slot [6]). The value
		/// only exists after Prepare or Execute has evaluated that entry.
		/// </summary>
		internal TEDBCursorValue GetCursorValue()
		{
			TEDBCursorValue Result = null;
			
			TEDBExprToken MainToken;
			
			MainToken = Tokens.ArgumentTokens[0].ArgumentTokens[6];
			Result = MainToken.ArgumentTokens[0].Value as TEDBCursorValue;
			
			return Result;
		}
		
		/// <summary>
		/// Drops every query filter attached to the table-list entries and clears each
		/// FilterObject. Execute calls this before SetupWhereTableFilters, so a repeated execution
		/// builds fresh filters.
		/// </summary>
		internal void RemoveWhereTableFilters()
		{
			TEDBExprToken TableList;
			int TableItemIndex;
			TEDBExprToken FilterTokens;
			int FilterItemIndex;
			TEDBLocalCursor Cursor;
			
			TableList = Tokens.ArgumentTokens[0].ArgumentTokens[6];
			if (TableList.NumArguments != 0) {
				
				for (TableItemIndex = 0; TableItemIndex < TableList.NumArguments; TableItemIndex++) {
					Cursor = (TableList.ArgumentTokens[TableItemIndex].Value as TEDBCursorValue).Cursor;
					FilterTokens = TableList.ArgumentTokens[TableItemIndex].ArgumentTokens[1];
					if (FilterTokens.NumArguments != 0) {
						
						for (FilterItemIndex = 0; FilterItemIndex < FilterTokens.NumArguments; FilterItemIndex++) {
							// Entries with no filter are skipped, so calling this twice in a row
							// is harmless.
							if (FilterTokens.ArgumentTokens[FilterItemIndex].FilterObject != null) {
								Cursor.DropQueryFilter((FilterTokens.ArgumentTokens[FilterItemIndex].FilterObject as TEDBQueryFilter).Handle);
								// Clearing the reference is what makes SetupWhereTableFilters
								// create a new filter for this entry.
								FilterTokens.ArgumentTokens[FilterItemIndex].FilterObject = null;
							}
						}
						
					}
					
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Creates a query filter on the table's cursor for each filter token that has none yet and
		/// stores it in FilterObject; an existing filter is reused. With plans enabled, it writes
		/// the table name and the filter's own plan text.
		/// </summary>
		internal void SetupWhereTableFilters()
		{
			int FilterItemIndex;
			TEDBExprToken FilterTokens;
			int TableItemIndex;
			TEDBExprToken TableToken;
			TEDBExprToken TableList;
			TEDBLocalCursor Cursor;
			TEDBQueryFilter Filter;
			String TableName;
			
			TableList = Tokens.ArgumentTokens[0].ArgumentTokens[6];
			if (TableList.NumArguments != 0) {
				
				for (TableItemIndex = 0; TableItemIndex < TableList.NumArguments; TableItemIndex++) {
					TableToken = TableList.ArgumentTokens[TableItemIndex];
					Cursor = (TableToken.Value as TEDBCursorValue).Cursor;
					FilterTokens = TableToken.ArgumentTokens[1];
					if (FilterTokens.NumArguments != 0) {
						
						for (FilterItemIndex = 0; FilterItemIndex < FilterTokens.NumArguments; FilterItemIndex++) {
							if (FilterTokens.ArgumentTokens[FilterItemIndex].FilterObject == null) {
								Filter = Cursor.CreateQueryFilter(Context, FilterTokens.ArgumentTokens[FilterItemIndex], false, true, true, 1.1, false, TableToken, true);
								FilterTokens.ArgumentTokens[FilterItemIndex].FilterObject = Filter;
							}
							
							else {
								Filter = FilterTokens.ArgumentTokens[FilterItemIndex].FilterObject as TEDBQueryFilter;
							}
							
							// The table name includes the correlation name when there is one, for
							// example "Orders (o)".
							if (WantExecutionPlan) {
								if (TableToken.CorrelationName != "") {
									TableName = TableToken.Name + " (" + TableToken.CorrelationName + ")";
								}
								
								else {
									TableName = TableToken.Name;
								}
								
								AddToPlan(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The following filter condition was applied to the %s table:", new string[]{TableName}), true);
								AddToPlan("", true);
								AddToPlan(Filter.Expr.Plan, true);
								AddToPlan("", true);
							}
							
						}
						
					}
					
				}
				
			}
			
		}
		
		
		/// <summary>
		/// Activates, in table-list order, each stored filter whose OptimizeType lies in the
		/// inclusive range from MinOptimizeType to MaxOptimizeType, and returns false as soon as
		/// one activation returns false. SetupWhereTableFilters must have run first so that every
		/// FilterObject is set.
		/// </summary>
		internal bool ExecuteWhereTableFilters(int MinOptimizeType, int MaxOptimizeType, bool WantProgress)
		{
			bool Result;
			
			TEDBQueryFilter Filter;
			int FilterItemIndex;
			TEDBExprToken FilterTokens;
			int TableItemIndex;
			TEDBExprToken TableList;
			
			// Evaluate each filter
			Result = true;
			TableList = Tokens.ArgumentTokens[0].ArgumentTokens[6];
			if (TableList.NumArguments != 0) {
				
				for (TableItemIndex = 0; TableItemIndex < TableList.NumArguments; TableItemIndex++) {
					TEDBLocalCursor TheCursor = (TableList.ArgumentTokens[TableItemIndex].Value as TEDBCursorValue).Cursor;
					FilterTokens = TableList.ArgumentTokens[TableItemIndex].ArgumentTokens[1];
					if (FilterTokens.NumArguments != 0) {
						
						for (FilterItemIndex = 0; FilterItemIndex < FilterTokens.NumArguments; FilterItemIndex++) {
							Filter = FilterTokens.ArgumentTokens[FilterItemIndex].FilterObject as TEDBQueryFilter;
							// With Execute's range of 0 to 2, a filter whose OptimizeType is 3 is
							// skipped here.
							if ((Filter.Expr.Tokens.OptimizeType >= MinOptimizeType) && (Filter.Expr.Tokens.OptimizeType <= MaxOptimizeType)) {
								Result = TheCursor.ActivateQueryFilter(Filter.Handle, WantProgress);
								if (!Result) {
									return Result;
								}
								
							}
							
						}
						
					}
					
				}
				
			}
			
			return Result;
		}
		
		
		/// <summary>
		/// Produces only execution-plan text, listing the row-level filter terms in slot [7] that
		/// are tested against each row inside Execute's loop; it does nothing when plans are off or
		/// the slot is null.
		/// </summary>
		internal void SetupWhereScans()
		{
			TEDBExprBuilder SQLExpr;
			int FilterItemIndex;
			TEDBExprToken FilterTokens;
			
			if (WantExecutionPlan) {
				FilterTokens = Tokens.ArgumentTokens[0].ArgumentTokens[7];
				if (FilterTokens != null) {
					
					if (FilterTokens.NumArguments != 0) {
						
						for (FilterItemIndex = 0; FilterItemIndex < FilterTokens.NumArguments; FilterItemIndex++) {
							AddToPlan("The following filter condition was applied to the result set rows as they were generated:", true);
							AddToPlan("", true);
							// The session's shared expression builder is reused, so it is cleared
							// after each term to keep terms from running together.
							SQLExpr = Context.DatabaseManager.SessionManager.Builder;
							SQLExpr.IncludeLineBreaks = false;
							SQLExpr.IncludePlan = false;
							SQLExpr.BuildExpr(FilterTokens.ArgumentTokens[FilterItemIndex]);
							AddToPlan(SQLExpr.ExpressionLiteral, true);
							SQLExpr.ClearExpr();
							AddToPlan("", true);
						}
						
					}
					
				}
				
			}
			
		}
		
		/// <summary>
		/// Re-reads the first table entry's cursor value each time it is accessed.
		/// </summary>
		protected internal TEDBCursorValue CursorValue
		{
			get
			{
				TEDBCursorValue Result = GetCursorValue();
				return Result;
			}
			
		}
		
		
		
		public TEDBUpdateManager(TEDBLocalExprEvaluator EvaluatorToUse, TEDBExprToken TokensToUse) : base(EvaluatorToUse, TokensToUse)
			{}
		
		/// <summary>
		/// Forces the class constructor of the edblocal unit class to run before this type is used.
		/// </summary>
		static TEDBUpdateManager()
			{System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);}
		
		/// <summary>
		/// Initializes the target-column, value, table-list and filter subtrees, then evaluates
		/// each table-list entry so that its Value, including the cursor GetCursorValue reads, is
		/// set before Execute runs.
		/// </summary>
		protected internal override void Prepare()
		{
			int TableItemIndex;
			TEDBLocalExprEvaluator TheEvaluator;
			TEDBExprToken TableToken;
			TEDBExprToken TableList;
			
			TableToken = Tokens.ArgumentTokens[0];
			TheEvaluator = Evaluator;
			TheEvaluator.Initialize(TableToken.ArgumentTokens[2]);
			TheEvaluator.Initialize(TableToken.ArgumentTokens[3]);
			TheEvaluator.Initialize(TableToken.ArgumentTokens[6]);
			TheEvaluator.Initialize(TableToken.ArgumentTokens[7]);
			
			// Evaluate the table list
			TableList = TableToken.ArgumentTokens[6];
			for (TableItemIndex = 0; TableItemIndex < TableList.NumArguments; TableItemIndex++) {
				TheEvaluator.Evaluate(TableList.ArgumentTokens[TableItemIndex]);
			}
			
		}
		
		
		/// <summary>
		/// True when slot [0] of the statement token has at least one child.
		/// </summary>
		protected internal override Boolean HasParams()
		{
			Boolean Result;
			
			TEDBExprToken TheTables;
			
			TheTables = Tokens.ArgumentTokens[0].ArgumentTokens[0];
			Result = TheTables.NumArguments > 0;
			
			return Result;
		}
		
		/// <summary>
		/// Evaluates each child of slot [0] in order.
		/// </summary>
		protected internal override void EvaluateParams()
		{
			int FieldItemIndex;
			TEDBExprToken TheTables;
			TEDBExprToken TheToken;
			
			TheToken = Tokens.ArgumentTokens[0];
			TheTables = TheToken.ArgumentTokens[0];
			for (FieldItemIndex = 0; FieldItemIndex < TheTables.NumArguments; FieldItemIndex++) {
				Evaluator.Evaluate(TheTables.ArgumentTokens[FieldItemIndex]);
			}
			
		}
		
		[System.ComponentModel.Browsable(false)]
		public Boolean WantExecutionPlan
		{
			get
			{
				Boolean Result = FWantExecutionPlan;
				return Result;
			}
			
			set
			{FWantExecutionPlan = value;}
			
		}
		
		
		/// <summary>
		///   <para>Execute method.</para>
		/// </summary>
		/// <returns>
		///   <para class="retdescription">A <see cref="System.Boolean"/>.</para>
		/// </returns>
		/// <remarks>
		/// </remarks>
		public override bool Execute()
		{
			// Returns true when the update ran to the end, and false when filter activation failed
			// or the progress check stopped the loop. AffectedRowCount and ElapsedTime are set
			// either way.
			bool Result;

			TEDBExprToken ArgsExpr;
			int ArgsIndex;
			TEDBCursorValue CursorValue;
			int EndPage;
			TEDBExprToken FieldList;
			int FieldListIndex;
			TEDBExprBuilder SQLExpr;
			int SegmentCount, RowCount;
			bool Matches;
			TEDBExprToken UpdateList;


			Result = base.Execute();
			ResetPlan();
			Context.DatabaseManager.SessionManager.StartProgress();
			try {
				// The loop result starts as true and, from here on, depends only on the filter and
				// progress steps below.
				Result = true;
				if (WantExecutionPlan) {
					AddToPlan(Evberel.TelriTia.Data.Engine.Units.edbstring.Replicate("=", 80), true);
					AddToPlan(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("SQL Update (Executed by TelriTia %s Build %s)", new string[]{"2.27", "1"}), true);
					AddToPlan("", true);
					AddToPlan("Note: The SQL  shown here is generated by TelriTia and may not be exactly the same as the SQL that was originally entered.  However, none of the differences alter the execution results in any way.", true);
					AddToPlan("", true);
					AddToPlan(Evberel.TelriTia.Data.Engine.Units.edbstring.Replicate("=", 80), true);
					AddToPlan("", true);
					// An indentation level of -1 combined with line breaks renders the whole
					// statement as the plan's SQL text.
					SQLExpr = Context.DatabaseManager.SessionManager.Builder;
					SQLExpr.IndentationLevel = -1;
					SQLExpr.IncludeLineBreaks = true;
					SQLExpr.BuildStatement(Tokens);
					AddToPlan(SQLExpr.ExpressionLiteral, true);
					SQLExpr.ClearExpr();
					AddToPlan("", true);
					AddToPlan("Target Table", true);
					AddToPlan(Evberel.TelriTia.Data.Engine.Units.edbstring.Replicate("-", 12), true);
					AddToPlan("", true);
				}
				
				// Locate the cursor value token
				UpdateList = Tokens.ArgumentTokens[0];
				
				// Evaluates the first table entry on its own, so its row count is available for
				// the plan line just below.
				Evaluator.EvaluateNextToken(UpdateList.ArgumentTokens[6].ArgumentTokens[0]);
				if (WantExecutionPlan) {
					FieldList = UpdateList.ArgumentTokens[6].ArgumentTokens[0];
					AddToPlan(FieldList.Name + ":" + " " + Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(this.CursorValue.Cursor.RowCount) + " rows", true);
					AddToPlan("", true);
				}
				
				if (UpdateList.ArgumentTokens[7] != null) {
					if (WantExecutionPlan) {
						AddToPlan("Filtering", true);
						AddToPlan(Evberel.TelriTia.Data.Engine.Units.edbstring.Replicate("-", Evberel.TelriTia.Data.Engine.Units.edbstring.StringLength("Filtering")), true);
						AddToPlan("", true);
					}
					
					// The filters are removed and then set up again, in this order, so that
					// filters left over from an earlier run never stay active.
					RemoveWhereTableFilters();
					SetupWhereTableFilters();
					SetupWhereScans();
					Result = ExecuteWhereTableFilters(0, 2, true);
				}
				
				if (Result) {
					CursorValue = GetCursorValue();
					// Changes are flushed every BatchSize updated rows. For example, with a
					// BatchSize of 100, flushes happen after the 100th and 200th updated rows.
					EndPage = CursorValue.Cursor.TableManager.BatchSize;
					CursorValue.Cursor.BeginUpdate();
					try {
						// While Static is true the cursor is kept static for the whole scan; the
						// finally block resets it even when an exception occurs.
						CursorValue.Cursor.Static = true;
						try {
							Result = true;
							RowCount = 0;
							if (CursorValue.FirstRow(true, ref Result)) {
								// The row count read at the first row is the denominator for the
								// progress percentage.
								SegmentCount = CursorValue.Cursor.RowCount;
								while (Result) {
									Matches = true;
									// The filter terms are ANDed together: evaluation stops at the
									// first term that is false, and a missing slot [7] lets every
									// row match.
									if (UpdateList.ArgumentTokens[7] != null) {
										ArgsExpr = UpdateList.ArgumentTokens[7];
										if (ArgsExpr.NumArguments > 0) {
											for (ArgsIndex = 0; ArgsIndex < ArgsExpr.NumArguments; ArgsIndex++) {
												Evaluator.Evaluate(ArgsExpr.ArgumentTokens[ArgsIndex]);
												Matches = ArgsExpr.ArgumentTokens[ArgsIndex].Value.AsBoolean;
												if (!Matches) {
													break;
												}
												
											}
											
										}
										
									}
									
									if (Matches) {
										// Under the pessimistic protocol the row is locked
										// explicitly before its columns change, and the cursor's
										// Update releases it. Under the optimistic protocol the
										// table manager locks the row itself while it updates it.
										if (Context.DatabaseManager.SessionManager.RowLockProtocol == TEDBRowLockProtocol.rpPessimistic) {
											// The locked row is released either by the cursor's
											// Update or by the unlock in the catch block below.
											CursorValue.Cursor.InternalLockRow(CursorValue.ActiveRow, false);
										}
										
										try {
											for (FieldListIndex = 0; FieldListIndex < UpdateList.ArgumentTokens[2].NumArguments; FieldListIndex++) {
												Evaluator.EvaluateNextToken(UpdateList.ArgumentTokens[2].ArgumentTokens[FieldListIndex]);
												Evaluator.EvaluateNextToken(UpdateList.ArgumentTokens[3].ArgumentTokens[FieldListIndex]);
												// Each target column token at index i takes the
												// value of the value token at the same index, so
												// slots [2] and [3] must have matching counts.
												UpdateList.ArgumentTokens[2].ArgumentTokens[FieldListIndex].Value.Assign(UpdateList.ArgumentTokens[3].ArgumentTokens[FieldListIndex].Value);
											}
											
											// A row counts as updated only when Update returns
											// true.
											if (CursorValue.Cursor.Update(CursorValue.ActiveRow)) {
												RowCount++;
											}
											
										}
										
										catch (Exception E) {
											// A wrapped non-exception object is unwrapped before
											// it is stored.
											object obj_E = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
											Borland.Delphi.Units.System.aps = obj_E;
											if (Context.DatabaseManager.SessionManager.RowLockProtocol == TEDBRowLockProtocol.rpPessimistic) {
												CursorValue.Cursor.InternalUnlockRow(CursorValue.ActiveRow, false);
											}
											
											throw;
										}
										
										// AffectedRowCount is also refreshed at each flush, so it
										// reflects the rows written up to that point.
										if (RowCount % EndPage == 0) {
											CursorValue.Cursor.FlushUpdate();
											AffectedRowCount = RowCount;
										}
										
									}
									
									// NextRow returns false at the end of the rows, which leaves
									// the loop, and it also sets Result through its reference
									// argument.
									if (!CursorValue.NextRow(true, ref Result)) {
										break;
									}
									
									// Progress is reported as the percentage of updated rows out
									// of the starting row count. For example, 50 of 200 gives 25.
									// A false return ends the loop, and the run is then reported
									// as aborted.
									Result = CursorValue.FDatabaseManager.SessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.apv((double)RowCount / (double)SegmentCount * 100));
								}
								
							}
							
						}
						
						finally {
							CursorValue.Cursor.Static = false;
						}
						
						// EndUpdate runs only when the loop finishes without an exception;
						// otherwise the catch block calls AbortUpdate.
						CursorValue.Cursor.EndUpdate();
						AffectedRowCount = RowCount;
					}
					
					catch (Exception E) {
						object obj_E = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
						Borland.Delphi.Units.System.aps = obj_E;
						// The update is aborted after Static has already been reset by the inner
						// finally, and the exception is then rethrown.
						CursorValue.Cursor.AbortUpdate();
						throw;
					}
					
				}
				
				else {
					// When filter activation fails, no rows are touched.
					AffectedRowCount = 0;
				}
				
			}
			
			finally {
				Context.DatabaseManager.SessionManager.EndProgress();
				// ElapsedTime is treated as milliseconds; the summary lines divide it by 1000 to
				// show seconds.
				ElapsedTime = Context.DatabaseManager.SessionManager.TotalProgressTime;
			}
			
			if (Result) {
				if (WantExecutionPlan) {
					AddToPlan(Evberel.TelriTia.Data.Engine.Units.edbstring.Replicate("=", 80), true);
					AddToPlan(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("%s row(s) updated in %s secs", new string[]{Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(AffectedRowCount), Evberel.TelriTia.Data.Engine.Units.edbstring.FloatToString((ElapsedTime / 1000d))}), true);
					AddToPlan(Evberel.TelriTia.Data.Engine.Units.edbstring.Replicate("=", 80), true);
					AddToPlan("", true);
				}
				
			}
			
			else {
				if (WantExecutionPlan) {
					AddToPlan(Evberel.TelriTia.Data.Engine.Units.edbstring.Replicate("=", 80), true);
					AddToPlan(Evberel.TelriTia.Data.Engine.Units.edbstring.FormatString("The execution was aborted, %s row(s) updated in %s secs", new string[]{Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(AffectedRowCount), Evberel.TelriTia.Data.Engine.Units.edbstring.FloatToString((ElapsedTime / 1000d))}), true);
					AddToPlan(Evberel.TelriTia.Data.Engine.Units.edbstring.Replicate("=", 80), true);
					AddToPlan("", true);
				}
				
			}
			
			return Result;
		}
		/// <summary>
		/// Factory metaclass that records TEDBUpdateManager as its instance type.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class MetaClass : TEDBExecutionManager.of
		{
			public static MetaClass Instance;
			public MetaClass()
				{
					FInstanceTypeHandle = typeof(TEDBUpdateManager).TypeHandle;
					FClassParent = of.akt;
				}
			/// <summary>
			/// Creates the single Instance and forces TEDBUpdateManager's class constructor to run.
			/// </summary>
			static MetaClass()
				{
				Instance = new MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBUpdateManager).TypeHandle);
			}
			/// <summary>
			/// Builds a new TEDBUpdateManager from the given evaluator and statement tokens.
			/// </summary>
			public override object xg(TEDBLocalExprEvaluator EvaluatorToUse, TEDBExprToken TokensToUse)
				{
				object Result = new TEDBUpdateManager(EvaluatorToUse, TokensToUse);
				return Result;
			}
		}
	}
}
