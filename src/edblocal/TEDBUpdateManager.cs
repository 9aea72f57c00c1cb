/*
 * Updates rows of one target table by walking its cursor: argument 4 of the statement token lists
 * table tokens whose values are cursors, argument 5, when present, holds row conditions, and
 * argument 2 holds assignment tokens. Execute evaluates the first table, rebuilds and activates
 * per-table filters, then for each remaining row that passes every condition locks the row,
 * applies each assignment and writes it with Update. A failing row is cancelled and the whole run,
 * held between BeginUpdate and EndUpdate and flushed every BatchSize rows, is aborted. With
 * WantExecutionPlan set, each step also appends readable text to the plan.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbcursor;
using edbdatabase;
using edbdataprovider;
using edbexpr;
using edbsessions;
using edbstatementmanager;
using edbstring;
using edbvalue;

namespace edblocal
{
	[TUnitName("edblocal")]
	public class TEDBUpdateManager : TEDBExecutionManager
	{
		/// <summary>
		/// Backing field for WantExecutionPlan; false until a caller sets the property.
		/// </summary>
		internal bool FWantExecutionPlan;

		/// <summary>
		/// Returns the cursor value of the first table token under argument 4; the as cast yields
		/// null if that value is not a TEDBCursorValue.
		/// </summary>
		internal TEDBCursorValue GetCursorValue()
		{
			TEDBCursorValue result=null;
			TEDBExprToken TableToken=null;
			TableToken=base.Tokens.ArgumentTokens[0];
			result=TableToken.ArgumentTokens[4].ArgumentTokens[0].Value as TEDBCursorValue;
			return result;
		}

		/// <summary>
		/// Drops and clears every filter attached to the table filter tokens, so that
		/// SetupWhereTableFilters, which builds a filter only where none is attached, creates new
		/// ones.
		/// </summary>
		internal void RemoveWhereTableFilters()
		{
			TEDBExprToken LocalExpr=null;
            TEDBExprToken FromToken = null;
			TEDBLocalCursor LocalCursor=null;
			int LocalRow=0;
			TEDBExprToken LocalToken=null;
			int FilterRow=0;
			FromToken=base.Tokens.ArgumentTokens[0];
			LocalExpr=FromToken.ArgumentTokens[4];
			int _stop_8=LocalExpr.NumArguments-1;
			for(LocalRow=0; LocalRow<=_stop_8; LocalRow++)
			{
				LocalCursor=((TEDBCursorValue)LocalExpr.ArgumentTokens[LocalRow].Value).Cursor;
				LocalToken=LocalExpr.ArgumentTokens[LocalRow].ArgumentTokens[1];
				int _stop_9=LocalToken.NumArguments-1;
				for(FilterRow=0; FilterRow<=_stop_9; FilterRow++)
				{
					if(LocalToken.ArgumentTokens[FilterRow].FilterObject!=null)
					{
						LocalCursor.DropFilter(LocalToken.ArgumentTokens[FilterRow].FilterObject as TEDBFilter);
						LocalToken.ArgumentTokens[FilterRow].FilterObject=null;
					}
				}
			}
		}

		/// <summary>
		/// Gives each filter condition of each table a query filter, reusing an attached one or
		/// creating it from the table cursor, and logs the table name and filter plan when
		/// WantExecutionPlan is set.
		/// </summary>
		internal void SetupWhereTableFilters()
		{
			TEDBExprToken LocalExpr=null;
            TEDBExprToken FromToken = null;
			TEDBLocalCursor LocalCursor=null;
			int LocalRow=0;
			TEDBExprToken LocalToken=null;
			TEDBQueryFilter LocalFilterObject=null;
			string LocalString=null;
			string[] FormatArgs=null;
			int FilterRow=0;
			FromToken=base.Tokens.ArgumentTokens[0];
			LocalExpr=FromToken.ArgumentTokens[4];
			int _stop_10=LocalExpr.NumArguments-1;
			for(LocalRow=0; LocalRow<=_stop_10; LocalRow++)
			{
				LocalCursor=((TEDBCursorValue)LocalExpr.ArgumentTokens[LocalRow].Value).Cursor;
				LocalToken=LocalExpr.ArgumentTokens[LocalRow].ArgumentTokens[1];
				int _stop_11=LocalToken.NumArguments-1;
				for(FilterRow=0; FilterRow<=_stop_11; FilterRow++)
				{
					if(LocalToken.ArgumentTokens[FilterRow].FilterObject==null)
					{
						LocalFilterObject=LocalCursor.CreateQueryFilter(LocalToken.ArgumentTokens[FilterRow], false, true, true, false, base.Tokens.ArgumentTokens[0].ArgumentTokens[4].ArgumentTokens[LocalRow]) as TEDBQueryFilter;
						LocalToken.ArgumentTokens[FilterRow].FilterObject=LocalFilterObject;
					}
					else
					{
						LocalFilterObject=LocalToken.ArgumentTokens[FilterRow].FilterObject as TEDBQueryFilter;
					}
					if(WantExecutionPlan)
					{
						LocalString="The following filter condition was applied to the %s table:";
						FormatArgs=new string[1];
						FormatArgs[0]=LocalCursor.Name;
						AddToPlan(edbstring.Units.edbstring.FormatString(LocalString, FormatArgs), true);
						AddToPlan("", true);
						AddToPlan(LocalFilterObject.Expr.Plan, true);
						AddToPlan("", true);
					}
				}
			}
		}

		/// <summary>
		/// Activates only the filters whose optimize type is in OptimizeTypes; others stay attached
		/// but inactive. The direct cast relies on SetupWhereTableFilters having run first.
		/// </summary>
		internal void ExecuteWhereTableFilters(TEDBOptimizeTypes OptimizeTypes)
		{
			TEDBQueryFilter LocalFilterObject=null;
			TEDBExprToken LocalToken=null;
            TEDBExprToken FromToken=null;
			TEDBLocalCursor LocalCursor=null;
			int LocalRow=0;
			TEDBOptimizeType OptimizeType=default(TEDBOptimizeType);
			int TableRow=0;
			FromToken=base.Tokens.ArgumentTokens[0];
			LocalToken=FromToken.ArgumentTokens[4];
			int _stop_12=LocalToken.NumArguments-1;
			for(TableRow=0; TableRow<=_stop_12; TableRow++)
			{
				LocalCursor=((TEDBCursorValue)LocalToken.ArgumentTokens[TableRow].Value).Cursor;
				FromToken=LocalToken.ArgumentTokens[TableRow].ArgumentTokens[1];
				int _stop_13=FromToken.NumArguments-1;
				for(LocalRow=0; LocalRow<=_stop_13; LocalRow++)
				{
					LocalFilterObject=(TEDBQueryFilter)FromToken.ArgumentTokens[LocalRow].FilterObject;
					OptimizeType=LocalFilterObject.Expr.Tokens.OptimizeType;
					// OptimizeTypes is tested as a bit set by enum ordinal: ordinal 3 tests 1<<3 =
					// 8. Ordinals of 8 or more are never activated.
					if(((((int)OptimizeType)<8) && ((((int)OptimizeTypes)&(1<<((int)OptimizeType)))!=0)))
					{
						LocalCursor.ActivateFilter((TEDBFilter)LocalFilterObject);
					}
				}
			}
		}

		/// <summary>
		/// Writes only plan text, one rebuilt literal per row condition under argument 5; nothing
		/// is filtered here.
		/// </summary>
		internal void SetupWhereScans()
		{
			int ExpressionRow=0;
			TEDBExprToken FromToken=null;
			TEDBExprToken TableToken=null;
			if(WantExecutionPlan)
			{
				FromToken=base.Tokens.ArgumentTokens[0];
				if(FromToken.ArgumentTokens[5]!=null)
				{
					TableToken=FromToken.ArgumentTokens[5];
					int _stop_14=TableToken.NumArguments-1;
					for(ExpressionRow=0; ExpressionRow<=_stop_14; ExpressionRow++)
					{
						AddToPlan("The following filter condition was applied to the result set rows as they were generated:", true);
						AddToPlan("", true);
						AddToPlan(edbexpr.Units.edbexpr.BuildLiteral(TableToken.ArgumentTokens[ExpressionRow], "", false, false, false), true);
						AddToPlan("", true);
					}
				}
			}
		}

		/// <summary>
		/// Recomputed through GetCursorValue on every read.
		/// </summary>
		protected internal TEDBCursorValue CursorValue
		{
			get
			{
				TEDBCursorValue result=null;
				result=this.GetCursorValue();
				return result;
			}
		}

		/// <summary>
		/// Also initializes the assignment list (argument 2) before the table list and row
		/// conditions; each table token is then evaluated in order.
		/// </summary>
		protected internal override void Prepare()
		{
			TEDBExprToken TokenToEvaluate=null;
            TEDBExprToken FromToken=null;
			TEDBDatabaseEvaluator Evaluator=null;
			int ExpressionRow=0;
			FromToken=base.Tokens.ArgumentTokens[0];
			Evaluator=this.Evaluator;
			Evaluator.Initialize(FromToken.ArgumentTokens[2]);
			Evaluator.Initialize(FromToken.ArgumentTokens[4]);
			Evaluator.Initialize(FromToken.ArgumentTokens[5]);
			TokenToEvaluate=FromToken.ArgumentTokens[4];
			int _stop_15=TokenToEvaluate.NumArguments-1;
			for(ExpressionRow=0; ExpressionRow<=_stop_15; ExpressionRow++)
			{
				Evaluator.Evaluate(TokenToEvaluate.ArgumentTokens[ExpressionRow]);
			}
		}

		/// <summary>
		/// Evaluates each token under argument 0 of the statement token, in order.
		/// </summary>
		protected internal override void EvaluateParams()
		{
			TEDBExprToken TokenToEvaluate=null;
			TEDBExprToken FromToken=null;
			int ExpressionRow=0;
			TEDBDatabaseEvaluator Evaluator=null;
			FromToken=base.Tokens.ArgumentTokens[0];
			Evaluator=this.Evaluator;
			TokenToEvaluate=FromToken.ArgumentTokens[0];
			int _stop_16=TokenToEvaluate.NumArguments-1;
			for(ExpressionRow=0; ExpressionRow<=_stop_16; ExpressionRow++)
			{
				Evaluator.Evaluate(TokenToEvaluate.ArgumentTokens[ExpressionRow]);
			}
		}

		/// <summary>
		/// Only controls plan text; it does not change which rows are updated.
		/// </summary>
		[Browsable(false)]
		public bool WantExecutionPlan
		{
			get
			{
				bool result=false;
				result=this.FWantExecutionPlan;
				return result;
			}
			set
			{
				this.FWantExecutionPlan=value;
			}
		}

		/// <summary>
		/// Returns true when the loop reaches the last row or the table is empty, and false when
		/// CheckProgressInterval stops it; exceptions propagate after pending updates are aborted.
		/// </summary>
		public override bool Execute()
		{
			bool result=false;
			TEDBExprToken WhereToken=null;
			int UpdateRow=0;
			TEDBExprToken TableToken=null;
			TEDBExprToken FromToken=null;
			bool KeepRecord=false;
			TEDBExprToken TokenToEvaluate=null;
			int FilterRow=0;
			int AssignRow=0;
			TEDBExprToken AssignToken=null;
			TEDBCursorValue CursorValue=null;
			int BatchSize=0;
			TEDBLocalSessionManager LocalSessionManager=null;
			// This result is overwritten: it becomes true just before the row loop.
			result=base.Execute();
			this.ResetPlan();
			this.FDatabaseManager.SessionManager.StartProgress();
			try
			{
				if(this.WantExecutionPlan)
				{
					this.AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
					this.AddToPlan(edbstring.Units.edbstring.FormatString("SQL Update (Executed by TelriTia %s Build %s)", new string[]{"1.09", "4"}), true);
					this.AddToPlan("", true);
					this.AddToPlan("Note: The SQL  shown here is generated by TelriTia and may not be exactly the same as the SQL that was originally entered.  However, none of the differences alter the execution results in any way.", true);
					this.AddToPlan("", true);
					this.AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
					this.AddToPlan("", true);
					this.AddToPlan(edbexpr.Units.edbexpr.BuildStatementLiteral(base.Tokens, -1, false, false), true);
					this.AddToPlan("", true);
					this.AddToPlan("Target Table", true);
					this.AddToPlan(edbstring.Units.edbstring.Replicate("-", 12), true);
					this.AddToPlan("", true);
				}
				WhereToken=base.Tokens.ArgumentTokens[0];
				// Evaluates the target table token; everything after reads its cursor through
				// CursorValue.
				this.Evaluator.EvaluateNextToken(WhereToken.ArgumentTokens[4].ArgumentTokens[0]);
				if(this.WantExecutionPlan)
				{
					TableToken=WhereToken.ArgumentTokens[4].ArgumentTokens[0];
					// The row count is read before this run activates any filter.
					this.AddToPlan(TableToken.Name+":"+" "+edbstring.Units.edbstring.IntToString(this.CursorValue.Cursor.RowCount)+" rows", true);
					this.AddToPlan("", true);
				}
				// With argument 5 null no filters are rebuilt and every row the cursor holds is
				// updated.
				if(WhereToken.ArgumentTokens[5]!=null)
				{
					if(this.WantExecutionPlan)
					{
						this.AddToPlan("Filtering", true);
						this.AddToPlan(edbstring.Units.edbstring.Replicate("-", edbstring.Units.edbstring.StringLength("Filtering")), true);
						this.AddToPlan("", true);
					}
					// Order matters: old filters are dropped so fresh ones are built, and
					// activation must follow setup.
					this.RemoveWhereTableFilters();
					this.SetupWhereTableFilters();
					this.SetupWhereScans();
					this.ExecuteWhereTableFilters(TEDBOptimizeTypes.otRowScan|TEDBOptimizeTypes.otRowIndexScan|TEDBOptimizeTypes.otIndexScan);
				}
				CursorValue=this.CursorValue;
				// With a BatchSize of 50, FlushUpdate runs after updates 50, 100 and so on.
				BatchSize=CursorValue.Cursor.TableManager.BatchSize;
				CursorValue.Cursor.BeginUpdate();
				try
				{
					// Static is true only for the row loop; the finally resets it, even on an
					// exception, before EndUpdate or AbortUpdate runs.
					CursorValue.Cursor.Static=true;
					try
					{
						result=true;
						UpdateRow=0;
						// With no first row the loop is skipped, result stays true and
						// AffectedRowCount becomes 0.
						if(CursorValue.FirstRow())
						{
							while(result)
							{
								KeepRecord=true;
								if(WhereToken.ArgumentTokens[5]!=null)
								{
									TokenToEvaluate=WhereToken.ArgumentTokens[5];
									if(TokenToEvaluate.NumArguments>0)
									{
										int _stop_17=TokenToEvaluate.NumArguments-1;
										for(FilterRow=0; FilterRow<=_stop_17; FilterRow++)
										{
											// Each pass of this loop evaluates the next WHERE
											// condition, and the row is kept only when every
											// condition the token holds is true.
											this.Evaluator.Evaluate(TokenToEvaluate.ArgumentTokens[FilterRow]);
											KeepRecord=TokenToEvaluate.ArgumentTokens[FilterRow].Value.AsBoolean;
											if(!(KeepRecord))
											{
												break;
											}
										}
									}
								}
								// KeepRecord starts true for each row, so a null or empty
								// condition list updates every row.
								if(KeepRecord)
								{
									// The active row is locked before the assignments run; Update
									// on success or Cancel on an exception follows for the same
									// row.
									CursorValue.Cursor.InternalLockRow((TEDBCursorRow)(CursorValue.ActiveRow));
									try
									{
										// Argument 2 holds assignment tokens, applied in their
										// listed order.
										FromToken=WhereToken.ArgumentTokens[2];
										int _stop_18=FromToken.NumArguments-1;
										for(AssignRow=0; AssignRow<=_stop_18; AssignRow++)
										{
											AssignToken=FromToken.ArgumentTokens[AssignRow];
											// Both sides are evaluated again for every row before
											// the right value is assigned to the left.
											this.Evaluator.EvaluateNextToken(AssignToken.LeftToken);
											this.Evaluator.EvaluateNextToken(AssignToken.RightToken);
											AssignToken.LeftToken.Value.Assign(AssignToken.RightToken.Value);
										}
										// Writes the active row once every assignment has been
										// applied.
										CursorValue.Cursor.Update((TEDBCursorRow)(CursorValue.ActiveRow));
									}
									catch(Exception E)
									{
										// A failure in any assignment or in Update cancels only
										// this row's change, then the exception is rethrown to the
										// outer handler, which aborts the pending run.
										object RowException=E;
										if (E is System.Runtime.CompilerServices.RuntimeWrappedException)
										{
											RowException = ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException;
										}
										Borland.Delphi.Units.System.ahy=RowException;
										CursorValue.Cursor.Cancel((TEDBCursorRow)(CursorValue.ActiveRow));
										throw;
									}
									UpdateRow=UpdateRow+1;
									// Only rows actually updated count toward a batch, since the
									// counter rises after Update succeeds.
									if(UpdateRow%BatchSize==0)
									{
										CursorValue.Cursor.FlushUpdate();
										this.AffectedRowCount=UpdateRow;
									}
								}
								if(!(CursorValue.NextRow()))
								{
									break;
								}
								LocalSessionManager=CursorValue.FDatabaseManager.SessionManager;
								// Progress is the share of rows updated: 30 of 120 gives 0.25 *
								// 100 = 25, passed through aib and cast to int. A false reply ends
								// the loop and marks the run as aborted.
								result=LocalSessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.aib((((double)(UpdateRow))/((double)(CursorValue.Cursor.RowCount)))*100d));
							}
						}
					}
					finally
					{
						CursorValue.Cursor.Static=false;
					}
					CursorValue.Cursor.EndUpdate();
					this.AffectedRowCount=UpdateRow;
				}
				catch(Exception E)
				{
					// A wrapped non-CLS exception is unwrapped before being stored in
					// Borland.Delphi.Units.System.ahy; pending updates are then aborted and the
					// original exception rethrown.
					object UpdateException=E;
					if (E is System.Runtime.CompilerServices.RuntimeWrappedException)
					{
						UpdateException = ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException;
					}
					Borland.Delphi.Units.System.ahy=UpdateException;
					CursorValue.Cursor.AbortUpdate();
					throw;
				}
			}
			finally
			{
				// Runs on success, abort and exception alike; ElapsedTime is divided by 1000 below
				// to print seconds.
				this.FDatabaseManager.SessionManager.EndProgress();
				this.ElapsedTime=this.FDatabaseManager.SessionManager.TotalProgressTime;
			}
			// Reached only without an exception; false means CheckProgressInterval stopped the
			// loop, and the footer reports rows updated up to then.
			if(result)
			{
				if(this.WantExecutionPlan)
				{
					this.AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
					this.AddToPlan(edbstring.Units.edbstring.FormatString("%s row(s) updated in %s secs", new string[]{edbstring.Units.edbstring.IntToString(this.AffectedRowCount), edbstring.Units.edbstring.FloatToString(this.ElapsedTime/1000d)}), true);
					this.AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
					this.AddToPlan("", true);
				}
			}
			else
			{
				if(this.WantExecutionPlan)
				{
					this.AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
					this.AddToPlan(edbstring.Units.edbstring.FormatString("The execution was aborted, %s row(s) updated in %s secs", new string[]{edbstring.Units.edbstring.IntToString(this.AffectedRowCount), edbstring.Units.edbstring.FloatToString(this.ElapsedTime/1000d)}), true);
					this.AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
					this.AddToPlan("", true);
				}
			}
			return result;
		}

		/// <summary>
		/// Forces the static initializer of edblocal.Units.edblocal to run before this type is
		/// used.
		/// </summary>
		static TEDBUpdateManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		public TEDBUpdateManager(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, TEDBExprToken TokensToUse) : base(DatabaseManagerToUse, EvaluatorToUse, TokensToUse)
		{
		}

		#region ClassFactory
		/// <summary>
		/// Class factory whose single Instance is created in its static constructor.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class TEDBUpdateManagerClass : TEDBExecutionManager.mn
		{
			#region Property
			public static TEDBUpdateManager.TEDBUpdateManagerClass Instance;
			#endregion
			#region Constructors

			public TEDBUpdateManagerClass() : base()
			{
				this.FInstanceTypeHandle=typeof(TEDBUpdateManager).TypeHandle;
				this.FClassParent=edblocal.TEDBExecutionManager.mn.aex;
			}
			#endregion

			/// <summary>
			/// Creates Instance, then forces the static constructor of TEDBUpdateManager to run.
			/// </summary>
			static TEDBUpdateManagerClass()
			{
				TEDBUpdateManager.TEDBUpdateManagerClass.Instance=new TEDBUpdateManager.TEDBUpdateManagerClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.TEDBUpdateManager).TypeHandle);
			}

			/// <summary>
			/// Builds a new TEDBUpdateManager from the given arguments, returned as object.
			/// </summary>
			public override object sp(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, TEDBExprToken TokensToUse)
			{
				object result=null;
				result=new TEDBUpdateManager(DatabaseManagerToUse, EvaluatorToUse, TokensToUse);
				return result;
			}
		}
		#endregion
	}
}
