/*
 * Compiles a statement text and runs it against a local database through one of four helper
 * managers, chosen by the compiled statement's root token. Prepare compiles the text under the
 * catalog manager's read lock, fills the parameter values and creates and prepares the query,
 * insert, update or delete manager that matches the token type and operator. Execute, the
 * execution-plan, affected-row and elapsed-time getters branch on the same token, so they read
 * whichever manager Prepare created. Statements of any other dynamic kind are handed straight to
 * the evaluator. TEDBDatabaseStatement supplies the parsing rules used by that compile step.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using edbconfig;
using edbcursor;
using edbexpr;
using edbparam;
using edbstmtmgr;

namespace edblocal
{
	[Borland.Delphi.TUnitName("edblocal")]
	public class TEDBLocalStatementManager : TEDBStatementManager
	{
		/// <summary>
		/// Class-reference object for the statement manager: sp builds instances, with or without a
		/// database manager, and the static constructor creates the shared Instance and then forces
		/// the outer class's static constructor to run.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : TEDBStatementManager.il
		{
			public static TEDBLocalStatementManager.MetaClass Instance;
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBLocalStatementManager).TypeHandle;
				FClassParent = edbstmtmgr.TEDBStatementManager.il.aaw;
			}
	
			static MetaClass()
			{
				Instance = new edblocal.TEDBLocalStatementManager.MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.TEDBLocalStatementManager).TypeHandle);
			}
			public override object sp(TEDBLocalDatabaseManager DatabaseManagerToUse)
			{
				object res;
				res = new TEDBLocalStatementManager(DatabaseManagerToUse);
				return res;
			}
			public override object sp()
			{
				object res;
				res = new TEDBLocalStatementManager();
				return res;
			}
		}
		/// <summary>
		/// Set only by the constructor that takes a database manager; Prepare, Execute and Dispose
		/// all dereference it, so they need an instance built through that constructor.
		/// </summary>
		internal TEDBLocalDatabaseManager FDatabaseManager;
		internal TEDBDatabaseStatement FStatement;
		/// <summary>
		/// Defaults to "Query" and is passed as the cursor name when a query runs.
		/// </summary>
		internal string FResultCursorName;
		/// <summary>
		/// The four manager fields are filled by Prepare, which assigns only the one matching the
		/// compiled statement; the getters and Execute select by the same token, so they reach that
		/// one.
		/// </summary>
		internal TEDBQueryManager FQueryManager;
		internal TEDBInsertManager FInsertManager;
		internal TEDBUpdateManager FUpdateManager;
		internal TEDBDeleteManager FDeleteManager;
		/// <summary>
		/// Written only when Execute evaluates a dynamic statement other than insert, update or
		/// delete; GetElapsedTime returns it in that case and for other token types.
		/// </summary>
		internal uint FElapsedTime;
		/// <summary>
		/// Clears ParamValues, then evaluates each argument token in index order and appends its
		/// value; with three arguments the list ends with three values at positions 0, 1 and 2, and
		/// with none it ends empty.
		/// </summary>
		internal void PrepareParams(TEDBExprToken ParamsToken)
		{
			int Param = 0;
			
			ParamValues.DeleteAll();
				
			for (Param = 0; Param < ParamsToken.NumArguments; Param++)
			{
				// Evaluation has to come first, because the value added on the next line is read
				// from the token after it has been evaluated.
				FDatabaseManager.Evaluator.EvaluateNextToken(ParamsToken.ArgumentTokens[Param]);
						
				ParamValues.Add(ParamsToken.ArgumentTokens[Param].Value);
			}
		}
		protected internal TEDBDatabaseStatement Statement
		{
			get
			{
				TEDBDatabaseStatement Result;
				Result = FStatement;
				return Result;
			}
		}
		protected internal TEDBQueryManager QueryManager
		{
			get
			{
				TEDBQueryManager Result;
				Result = FQueryManager;
				return Result;
			}
		}
		protected internal TEDBInsertManager InsertManager
		{
			get
			{
				TEDBInsertManager Result;
				Result = FInsertManager;
				return Result;
			}
		}
		protected internal TEDBUpdateManager UpdateManager
		{
			get
			{
				TEDBUpdateManager Result;
				Result = FUpdateManager;
				return Result;
			}
		}
		protected internal TEDBDeleteManager DeleteManager
		{
			get
			{
				TEDBDeleteManager Result;
				Result = FDeleteManager;
				return Result;
			}
		}
		/// <returns>edbparam.TEDBParamValues</returns>
		protected internal override TEDBParamValues CreateParamValues()
		{
			TEDBParamValues Result = default(TEDBParamValues);
			// Supplies the container type that PrepareParams clears and fills.
			Result = new TEDBReferencedParamValues();
			return Result;
		}
	
		/// <returns>System.Boolean</returns>
		protected internal override bool GetLiveResult()
		{
			bool Result = default(bool);
			
			// Only a query can report a live result; every other statement kind gives false.
			switch (FStatement.Tokens.TokenType)
			{
				case TEDBTokenType.ttQUERY:
				{
					Result = FQueryManager.LiveResult;
					break;
				}
				
				default:
				{
					Result = false;
					break;
				}
			}
			
			return Result;
		}
		/// <returns>System.String</returns>
		protected internal override string GetExecutionPlan()
		{
			string Result = default(string);
			
			// Dynamic statements other than insert, update or delete, and all other token types,
			// have no plan here and yield an empty string.
			switch (FStatement.Tokens.TokenType)
			{
				case TEDBTokenType.ttQUERY:
				{
					Result = FQueryManager.ExecutionPlan;
					break;
				}
				
				case TEDBTokenType.ttDYNSTATEMENT:
				{
					switch (FStatement.Tokens.TokenOperator)
					{
						case TEDBTokenOperator.toINSERT:
						{
							Result = FInsertManager.ExecutionPlan;
							break;
						}
						
						case TEDBTokenOperator.toUPDATE:
						{
							Result = FUpdateManager.ExecutionPlan;
							break;
						}
						
						case TEDBTokenOperator.toDELETE:
						{
							Result = FDeleteManager.ExecutionPlan;
							break;
						}
						
						default:
						{
							Result = "";
							break;
						}
					}
					break;
				}
				
				default:
				{
					Result = "";
					break;
				}
			}
			
			return Result;
		}
		/// <returns>System.Int32</returns>
		protected internal override int GetAffectedRowCount()
		{
			int Result = 0;
			
			switch (FStatement.Tokens.TokenType)
			{
				case TEDBTokenType.ttQUERY:
				{
					Result = FQueryManager.AffectedRowCount;
					break;
				}
				
				case TEDBTokenType.ttDYNSTATEMENT:
				{
					// This inner switch has no default, so a dynamic statement with any other
					// operator leaves Result at its initial 0.
					switch (FStatement.Tokens.TokenOperator)
					{
						case TEDBTokenOperator.toINSERT:
						{
							Result = FInsertManager.AffectedRowCount;
							break;
						}
						
						case TEDBTokenOperator.toUPDATE:
						{
							Result = FUpdateManager.AffectedRowCount;
							break;
						}
						
						case TEDBTokenOperator.toDELETE:
						{
							Result = FDeleteManager.AffectedRowCount;
							break;
						}
					}
					break;
				}
				
				default:
				{
					Result = 0;
					break;
				}
			}
			
			return Result;
		}
		/// <returns>System.UInt32</returns>
		protected internal override uint GetElapsedTime()
		{
			uint Result = 0;
			
			switch (FStatement.Tokens.TokenType)
			{
				case TEDBTokenType.ttQUERY:
				{
					Result = FQueryManager.ElapsedTime;
					break;
				}
				
				case TEDBTokenType.ttDYNSTATEMENT:
				{
					// Operators without a manager fall back to FElapsedTime, which Execute sets
					// from the session's total progress time.
					switch (FStatement.Tokens.TokenOperator)
					{
						case TEDBTokenOperator.toINSERT:
						{
							Result = FInsertManager.ElapsedTime;
							break;
						}
						
						case TEDBTokenOperator.toUPDATE:
						{
							Result = FUpdateManager.ElapsedTime;
							break;
						}
						
						case TEDBTokenOperator.toDELETE:
						{
							Result = FDeleteManager.ElapsedTime;
							break;
						}
						
						default:
						{
							Result = FElapsedTime;
							break;
						}
					}
					break;
				}
				
				default:
				{
					Result = FElapsedTime;
					break;
				}
			}
			
			return Result;
		}
		
		/// <param name="DatabaseManagerToUse">(input)</param>
		public TEDBLocalStatementManager(TEDBLocalDatabaseManager DatabaseManagerToUse) : base()
		{
			// The new statement takes the catalog and the session's current user as they are at
			// construction time, and the manager registers itself in the database manager's
			// Statements list until Dispose removes it.
			FDatabaseManager = DatabaseManagerToUse;
			FDatabaseManager.Statements.AddObject(this);
			FStatement = new TEDBDatabaseStatement();
			FStatement.Catalog = FDatabaseManager.Catalog;
			FStatement.EffectiveUser = FDatabaseManager.SessionManager.CurrentUser;
			FResultCursorName = "Query";
		}
	
		/// <summary>
		/// Disposed_ makes a second call do nothing. Each manager field is passed through an
		/// object-typed temporary, because a ref parameter of type object needs a variable of
		/// exactly that type, and the field is then reassigned from that temporary.
		/// </summary>
		public override void Dispose()
		{
			Exception LastException;
			
			if (!Disposed_)
			{
				FDatabaseManager.Statements.RemoveObject(this);
				
				try
				{
					object TempObject = FDeleteManager;
					edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
					this.FDeleteManager = TempObject as edblocal.TEDBDeleteManager;
					TempObject = FUpdateManager;
					edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
					this.FUpdateManager = TempObject as edblocal.TEDBUpdateManager;
					TempObject = FInsertManager;
					edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
					this.FInsertManager = TempObject as edblocal.TEDBInsertManager;
					TempObject = FQueryManager;
					edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
					this.FQueryManager = TempObject as edblocal.TEDBQueryManager;
					// The evaluator is reset on the statement's tokens before the statement is
					// freed, while those tokens still exist.
					FDatabaseManager.Evaluator.Reset(FStatement.Tokens);
					TempObject = FStatement;
					edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
					this.FStatement = TempObject as edblocal.TEDBDatabaseStatement;
				}
				catch (Exception TempException)
				{
					// A failure is reported to the session with code 252 and rethrown;
					// base.Dispose and the Disposed_ flag are skipped, so a later Dispose starts
					// again from the top.
					Borland.Delphi.Units.System.ahy = TempException;
					LastException = TempException;
					FDatabaseManager.SessionManager.HandleException(LastException, 252);
					throw;
				}
				
				base.Dispose();
				Disposed_ = true;
			}
		}
	
		/// <value>Gets access to the value of the database manager</value>
		[Browsable(false)]
		public TEDBLocalDatabaseManager DatabaseManager
		{
			get
			{
				TEDBLocalDatabaseManager Result;
				Result = FDatabaseManager;
				return Result;
			}
		}
		[Browsable(false)]
		public string ResultCursorName
		{
			get
			{
				string Result = default(string);
				Result = FResultCursorName;
				return Result;
			}
			set
			{
				FResultCursorName = value;
			}
		}
		
		/// <param name="StatementToPrepare">(input)</param>
		public void Prepare([In] string StatementToPrepare)
		{
			TEDBDatabaseStatement Statement = FStatement;
	
			Statement.Expression = StatementToPrepare;
			// The catalog read lock spans compiling and preparing the manager, and the outer
			// finally releases it even if Compile throws.
			FDatabaseManager.CatalogManager.BeginRead();
			
			try
			{
				Statement.Compile();
				
				// The inner try starts only after Compile returns, so Unlock runs only when
				// compilation succeeded.
				try
				{
					switch (Statement.Tokens.TokenType)
					{
						case TEDBTokenType.ttQUERY:
						{
							// Query parameters sit on the first argument of the root token, while
							// insert, update and delete keep theirs one level deeper;
							// PrepareParams runs before the manager is built, so ParamValues is
							// already filled when that manager prepares.
							PrepareParams(Statement.Tokens.ArgumentTokens[0]);
							FQueryManager = new TEDBQueryManager(FDatabaseManager, FDatabaseManager.Evaluator, Statement.Tokens);
							FQueryManager.Prepare();
							break;
						}
							
						// Other dynamic operators and other token types create no manager here;
						// Execute passes dynamic ones to the evaluator.
						case TEDBTokenType.ttDYNSTATEMENT:
						{
							switch (Statement.Tokens.TokenOperator)
							{
								case TEDBTokenOperator.toINSERT:
								{
									PrepareParams(Statement.Tokens.ArgumentTokens[0].ArgumentTokens[0]);
									FInsertManager = new TEDBInsertManager(FDatabaseManager, FDatabaseManager.Evaluator, Statement.Tokens);
									FInsertManager.Prepare();
									break;
								}
									
								case TEDBTokenOperator.toUPDATE:
								{
									PrepareParams(Statement.Tokens.ArgumentTokens[0].ArgumentTokens[0]);
									FUpdateManager = new TEDBUpdateManager(FDatabaseManager, FDatabaseManager.Evaluator, Statement.Tokens);
									FUpdateManager.Prepare();
									break;
								}
									
								case TEDBTokenOperator.toDELETE:
								{
									PrepareParams(Statement.Tokens.ArgumentTokens[0].ArgumentTokens[0]);
									FDeleteManager = new TEDBDeleteManager(FDatabaseManager, FDatabaseManager.Evaluator, Statement.Tokens);
									FDeleteManager.Prepare();
									break;
								}
							}
							break;
						}
					}
				}
				finally
				{
					Statement.Unlock();
				}
			}
			finally
			{
				FDatabaseManager.CatalogManager.EndRead();
			}
		}
		/// <returns>edbcursor.TEDBCursor</returns>
		public override TEDBCursor Execute()
		{
			// Only queries and insert, update and delete statements are logged, as a starting
			// status before the run and a completion status after it. Only a query yields a
			// cursor; every other statement returns null.
			TEDBCursor Result = null;
			bool ReadOnly = true;
			bool NeedLogging = false;
			bool Ignored = false;
			
			if ((FStatement.Tokens.TokenType == TEDBTokenType.ttQUERY) || (FStatement.Tokens.TokenType == TEDBTokenType.ttDYNSTATEMENT && (FStatement.Tokens.TokenOperator == TEDBTokenOperator.toINSERT || FStatement.Tokens.TokenOperator == TEDBTokenOperator.toUPDATE || FStatement.Tokens.TokenOperator == TEDBTokenOperator.toDELETE)))
			{
				NeedLogging = true;
			}
			else
			{
				NeedLogging = false;
			}
			
			if (NeedLogging)
			{
				FDatabaseManager.SessionManager.ExecuteStatus(TEDBStatementStatus.ssStarting, FStatement, false, 0, false, 0);
			}
			
			try
			{
				switch (FStatement.Tokens.TokenType)
				{
					case TEDBTokenType.ttQUERY:
					{
						// The request flags are copied from this object on every run, so changes
						// made between executions take effect.
						FQueryManager.WantLiveResult = WantLiveResult;
						FQueryManager.WantConstrained = WantConstrained;
						FQueryManager.WantExecutionPlan = WantExecutionPlan;
						TEDBLocalCursor LocalCursor = null;
						// The query manager fills LocalCursor through the ref parameter, and its
						// boolean return decides which completion status is logged below.
						ReadOnly = FQueryManager.Execute(true, FResultCursorName, false, ref LocalCursor, ref Ignored, true);
						Result = LocalCursor;
						break;
					}
					
					case TEDBTokenType.ttDYNSTATEMENT:
					{
						switch (FStatement.Tokens.TokenOperator)
						{
							case TEDBTokenOperator.toINSERT:
							{
								FInsertManager.WantExecutionPlan = WantExecutionPlan;
								ReadOnly = FInsertManager.Execute();
								break;
							}
							
							case TEDBTokenOperator.toUPDATE:
							{
								FUpdateManager.WantExecutionPlan = WantExecutionPlan;
								ReadOnly = FUpdateManager.Execute();
								break;
							}
							
							case TEDBTokenOperator.toDELETE:
							{
								FDeleteManager.WantExecutionPlan = WantExecutionPlan;
								ReadOnly = FDeleteManager.Execute();
								break;
							}
							
							default:
							{
								FDatabaseManager.Evaluator.EvaluateStatement(FStatement.Tokens);
								// Stores the session's total progress time so that GetElapsedTime
								// has a figure for statements without a manager.
								FElapsedTime = DatabaseManager.SessionManager.TotalProgressTime;
								break;
							}
						}
						break;
					}
				}
				
				if (NeedLogging)
				{
					// A true return from the manager logs ssCompleted, and a false one logs
					// ssCompletedWithError; both report the elapsed time and affected row count
					// read after the run.
					if (ReadOnly)
					{
						FDatabaseManager.SessionManager.ExecuteStatus(TEDBStatementStatus.ssCompleted, FStatement, true, ElapsedTime, true, AffectedRowCount);
					}
					else
					{
						FDatabaseManager.SessionManager.ExecuteStatus(TEDBStatementStatus.ssCompletedWithError, FStatement, true, ElapsedTime, true, AffectedRowCount);
					}
				}
			}
			catch (Exception TempException)
			{
				// On failure, a logged statement is marked ssCompletedWithError, the exception
				// goes to the session's handler with code 251, and it is then rethrown to the
				// caller.
				Borland.Delphi.Units.System.ahy = TempException;
				Exception LastException = TempException;
				TEDBLocalSessionManager SessionManager = default(TEDBLocalSessionManager);
				
				SessionManager = FDatabaseManager.SessionManager;
				if (NeedLogging)
				{
					SessionManager.ExecuteStatus(TEDBStatementStatus.ssCompletedWithError, FStatement, true, ElapsedTime, true, AffectedRowCount);
				}
				SessionManager.HandleException(LastException, 251);
				throw;
			}
			
			
			return Result;
		}
		
		/// <summary>
		/// Forces the unit's static constructor to run before this class is used.
		/// </summary>
		static TEDBLocalStatementManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}
		
		/// <summary>
		/// Leaves every field unset; it is used by MetaClass.sp() without arguments.
		/// </summary>
		public TEDBLocalStatementManager()
		{
		}
	}
	
	
	[Borland.Delphi.TUnitName("edblocal")]
	public class TEDBDatabaseStatement : TEDBCatalogStatement
	{
		/// <summary>
		/// Class-reference object for the statement type, built the same way as the statement
		/// manager's: sp creates instances with or without a parent object.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : TEDBCatalogStatement.fv
		{
			public static TEDBDatabaseStatement.MetaClass Instance;
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBDatabaseStatement).TypeHandle;
				FClassParent = edbconfig.TEDBCatalogStatement.fv.yh;
			}
	
			static MetaClass()
			{
				Instance = new edblocal.TEDBDatabaseStatement.MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.TEDBDatabaseStatement).TypeHandle);
			}
			public override object sp(TEDBConfigObject ParentObject)
			{
				object res;
				res = new TEDBDatabaseStatement(ParentObject);
				return res;
			}
			public override object sp()
			{
				object res;
				res = new TEDBDatabaseStatement();
				return res;
			}
		}
		protected internal override TEDBExprToken Parse()
		{
			TEDBExprToken Result = default(TEDBExprToken);
			TEDBExprParser ExprParser = null;
			
			// Takes the parser from the catalog's configuration and initializes it with this
			// statement before parsing. The options allow parameters, subqueries and database,
			// schema and table qualifiers.
			ExprParser = Catalog.Config.Parser;
			ExprParser.Initialize(this);
			Result = ExprParser.ParseStatement(TEDBParseOptions.poAllowParameters | TEDBParseOptions.poAllowQueries | TEDBParseOptions.poAllowDatabaseQualifier | TEDBParseOptions.poAllowSchemaQualifier | TEDBParseOptions.poAllowTableQualifier);
			
			return Result;
		}
	
		/// <summary>
		/// Marks the statement as not compiled once its expression text changes.
		/// </summary>
		protected internal override void ExpressionChanged()
		{
			Compiled = false;
		}
	
		static TEDBDatabaseStatement()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}
		
		/// <param name="ParentObject">(input)</param>
		public TEDBDatabaseStatement(TEDBConfigObject ParentObject) : base(ParentObject)
		{
		}
		
		public TEDBDatabaseStatement() : base()
		{
		}
	}
}
