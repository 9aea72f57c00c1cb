/*
 * Deletes rows from one target table by walking its cursor: argument 4 of the statement token
 * lists table tokens whose values are cursors, and argument 5, when present, holds row conditions.
 * Execute evaluates the first table, rebuilds and activates per-table filters, then deletes each
 * remaining row that passes every row condition. Deletions run between BeginUpdate and EndUpdate,
 * are flushed every BatchSize rows and are aborted with AbortUpdate on any exception. With
 * WantExecutionPlan set, each step also appends readable text to the plan.
 */
using System;
using System.ComponentModel;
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
	public class TEDBDeleteManager : TEDBExecutionManager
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
		/// Drops and clears every filter attached to the table filter tokens, so
		/// SetupWhereTableFilters, which only builds filters where none is attached, creates fresh
		/// ones.
		/// </summary>
		internal void RemoveWhereTableFilters()
		{
			TEDBExprToken LocalExpr=null;
            TEDBExprToken FromToken=null;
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
		/// Attaches a query filter to each filter condition of each table, reusing one already
		/// attached, and logs the table name and filter plan when WantExecutionPlan is set.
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
		/// Activates each filter whose optimize type is in OptimizeTypes; the rest stay attached
		/// but inactive. The direct cast needs SetupWhereTableFilters to have run first.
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
					// OptimizeTypes is a bit set by enum ordinal: ordinal 2 tests 1<<2 = 4.
					// Ordinals of 8 or more are never activated.
					if(((((int)OptimizeType)<8) && ((((int)OptimizeTypes)&(1<<((int)OptimizeType)))!=0)))
					{
						LocalCursor.ActivateFilter((TEDBFilter)LocalFilterObject);
					}
				}
			}
		}

		/// <summary>
		/// Only writes plan text, one rebuilt literal per row condition under argument 5; the
		/// conditions themselves are evaluated per row in Execute.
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
		/// Recomputed through GetCursorValue on every read rather than cached.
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
		/// Initializes the table list and the row conditions with the evaluator, then evaluates
		/// each table token in order.
		/// </summary>
		protected internal override void Prepare()
		{
			TEDBExprToken TokenToEvaluate=null;
            TEDBExprToken FromToken = null;
			TEDBDatabaseEvaluator Evaluator=null;
			int ExpressionRow=0;
			FromToken=base.Tokens.ArgumentTokens[0];
			Evaluator=this.Evaluator;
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
		/// Only controls plan text; it does not change which rows are deleted.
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
		/// CheckProgressInterval stops it; exceptions propagate after pending deletions are
		/// aborted.
		/// </summary>
		public override bool Execute()
		{
			bool result=false;
			TEDBExprToken WhereToken=null;
			TEDBExprToken TokenToEvaluate=null;
			int DeleteRow=0;
			bool KeepRecord=false;
			int FilterRow=0;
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
					this.AddToPlan(edbstring.Units.edbstring.FormatString("SQL Delete (Executed by TelriTia %s Build %s)", new string[]{"1.09", "4"}), true);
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
					TokenToEvaluate=WhereToken.ArgumentTokens[4].ArgumentTokens[0];
					// The row count is read before this run activates any filter.
					this.AddToPlan(TokenToEvaluate.Name+":"+" "+edbstring.Units.edbstring.IntToString(this.CursorValue.Cursor.RowCount)+" rows", true);
					this.AddToPlan("", true);
				}
				// With argument 5 null no filters are rebuilt and every row the cursor holds is
				// deleted.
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
				// With a BatchSize of 100, FlushUpdate runs after deletions 100, 200 and so on.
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
						DeleteRow=0;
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
											// Each condition is evaluated in turn, and the first
											// false one ends the loop so the row is not
											// deleted.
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
								// condition list deletes every row.
								if(KeepRecord)
								{
									CursorValue.Cursor.Delete((TEDBCursorRow)(CursorValue.ActiveRow));
									DeleteRow=DeleteRow+1;
									// AffectedRowCount is updated at each flush, then set to the
									// final count after EndUpdate.
									if(DeleteRow%BatchSize==0)
									{
										CursorValue.Cursor.FlushUpdate();
										this.AffectedRowCount=DeleteRow;
									}
								}
								if(!(CursorValue.NextRow()))
								{
									break;
								}
								LocalSessionManager=CursorValue.FDatabaseManager.SessionManager;
								// Progress is the share of rows deleted: 250 of 1000 gives 0.25 *
								// 100 = 25, passed through aib and cast to int. A false reply ends
								// the loop and marks the run as aborted.
								result=LocalSessionManager.CheckProgressInterval((int)Borland.Delphi.Units.System.aib((((double)(DeleteRow))/((double)(CursorValue.Cursor.RowCount)))*100d));
							}
						}
					}
					finally
					{
						CursorValue.Cursor.Static=false;
					}
					CursorValue.Cursor.EndUpdate();
					this.AffectedRowCount=DeleteRow;
				}
				catch(Exception E)
				{
					// A wrapped non-CLS exception is unwrapped before being stored in
					// Borland.Delphi.Units.System.ahy; pending deletions are then aborted and the
					// original exception rethrown.
					object DeleteException=E;
					if (E is System.Runtime.CompilerServices.RuntimeWrappedException)
					{
						DeleteException = ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException;
					}
					Borland.Delphi.Units.System.ahy=DeleteException;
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
			// loop, and the footer reports rows deleted up to then.
			if(result)
			{
				if(this.WantExecutionPlan)
				{
					this.AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
					this.AddToPlan(edbstring.Units.edbstring.FormatString("%s row(s) deleted in %s secs", new string[]{edbstring.Units.edbstring.IntToString(this.AffectedRowCount), edbstring.Units.edbstring.FloatToString(this.ElapsedTime/1000d)}), true);
					this.AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
					this.AddToPlan("", true);
				}
			}
			else
			{
				if(this.WantExecutionPlan)
				{
					this.AddToPlan(edbstring.Units.edbstring.Replicate("=", 80), true);
					this.AddToPlan(edbstring.Units.edbstring.FormatString("The execution was aborted, %s row(s) deleted in %s secs", new string[]{edbstring.Units.edbstring.IntToString(this.AffectedRowCount), edbstring.Units.edbstring.FloatToString(this.ElapsedTime/1000d)}), true);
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
		static TEDBDeleteManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		public TEDBDeleteManager(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, TEDBExprToken TokensToUse) : base(DatabaseManagerToUse, EvaluatorToUse, TokensToUse)
		{
		}

		#region ClassFactory
		/// <summary>
		/// Class factory whose single Instance is created in its static constructor.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class TEDBDeleteManagerClass : TEDBExecutionManager.mn
		{
			#region Property
			public static TEDBDeleteManager.TEDBDeleteManagerClass Instance;
			#endregion
			#region Constructors

			public TEDBDeleteManagerClass() : base()
			{
				this.FInstanceTypeHandle=typeof(TEDBDeleteManager).TypeHandle;
				this.FClassParent=edblocal.TEDBExecutionManager.mn.aex;
			}
			#endregion

			/// <summary>
			/// Creates Instance, then forces the static constructor of TEDBDeleteManager to run.
			/// </summary>
			static TEDBDeleteManagerClass()
			{
				TEDBDeleteManager.TEDBDeleteManagerClass.Instance=new TEDBDeleteManager.TEDBDeleteManagerClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.TEDBDeleteManager).TypeHandle);
			}

			/// <summary>
			/// Builds a new TEDBDeleteManager from the given arguments, returned as object.
			/// </summary>
			public override object sp(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, TEDBExprToken TokensToUse)
			{
				object result=null;
				result=new TEDBDeleteManager(DatabaseManagerToUse, EvaluatorToUse, TokensToUse);
				return result;
			}
		}
		#endregion
	}
}
