/*
 * Runs SQL statements for an expression evaluator and for sessions. TEDBStatementValue holds a
 * prepared statement inside expression evaluation. Its Prepare opens the evaluator's current
 * database manager with a shared lock and asks it for a statement manager. Its Execute passes
 * parameters in and out and keeps the returned cursor and a row buffer. TEDBLocalStatementManager
 * compiles the text as a TEDBDatabaseStatement under a catalog read lock. It builds one query,
 * insert, update or delete manager from the root token, and its Execute dispatches to that manager
 * inside its own evaluator context. Prepare must come before Execute, and UnPrepare or Dispose
 * releases what Prepare took.
 */
using System;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
/// <summary>
/// Ties a statement manager, the database manager it came from and the last result cursor to one
/// statement token of a procedure or script being evaluated.
/// </summary>
public class TEDBStatementValue : TEDBReferenceValue
{

	/// <summary>
	/// Copied onto the statement manager at every Execute; the constructor starts it as true.
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	public bool WantLiveResult
	{
		get
		{
			return FWantLiveResult;
		}
		set
		{
			FWantLiveResult = value;
		}
	}

	/// <summary>
	/// Null until Execute gets back an indexed local cursor, and set to null again by
	/// FreeResultCursor.
	/// </summary>
	[System.ComponentModel.Browsable(false)]
	public TEDBLocalCursor ResultCursor
	{
		get
		{
			return FResultCursor;
		}
	}

	[System.ComponentModel.Browsable(false)]
	public TEDBCursorRow ResultCursorRow
	{
		get
		{
			return FResultCursorRow;
		}
	}

	/// <summary>
	/// Any earlier preparation is released first, so calling Prepare twice does not leave a second
	/// shared lock or statement manager behind.
	/// </summary>
	public void Prepare( string StatementToPrepare , int StartLine , int StartColumn )
	{
		UnPrepare();
		// The database manager comes from whatever context the evaluator holds at the moment
		// Prepare is called.
		FDatabaseManager = FEvaluator.Context.CurrentDatabaseManager;
		// The database manager is opened with a shared lock here and closed again in
		// UnPrepare.
		FDatabaseManager.Open(TEDBLockType.ltShared);
		// The prepared manager is kept only as a TEDBLocalStatementManager; any other type leaves
		// FStatementManager null, and Execute then reports the statement as unprepared.
		FStatementManager = FDatabaseManager.PrepareStatement(StatementToPrepare,StartLine,StartColumn) as TEDBLocalStatementManager;
	}

	/// <summary>
	/// Release order: result row and cursor first, then the statement manager, then the database
	/// manager's shared lock taken in Prepare.
	/// </summary>
	public void UnPrepare()
	{
		FreeResultCursor();
		Object TempObject = FStatementManager;
		edbcommon.FreeAndNil(ref TempObject);
		FStatementManager = TempObject as TEDBLocalStatementManager;
		// The database manager is closed only when Prepare set it, so UnPrepare on a
		// never-prepared value touches no lock.
		if (FDatabaseManager != null)
		{
			FDatabaseManager.Close(false);
			FDatabaseManager = null;
		}
	}

	/// <summary>
	/// Runs the prepared statement with parameters taken from ParamsToken and leaves the result in
	/// ResultCursor and ResultCursorRow.
	/// </summary>
	public void Execute( TEDBExprToken ParamsToken , int StartLine , int StartColumn )
	{
		Object TempObject;
		// The previous result is freed before each run, so its cursor does not stay open beside
		// the new one.
		FreeResultCursor();
		// This check sits outside the try, so its error reaches the caller as thrown and is not
		// wrapped a second time below.
		CheckStatementPrepared(StartLine,StartColumn);
		TEDBLocalStatementManager StatementManager = FStatementManager;
		try 
		{
			StatementManager.WantLiveResult = WantLiveResult ;
			// Input parameters are written into the manager's ParamValues before the run, and
			// output parameters are read back from the same list after it.
			FEvaluator.AssignInputParams(ParamsToken, StatementManager.ParamValues);
			// When the statement token's upper token is a CURSOR declaration, the result cursor
			// takes that cursor's name; otherwise the manager keeps its own name, which its
			// constructor sets to "Query".
			if (FTokens.UpperToken.TokenType == TEDBTokenType.ttCURSOR)
				StatementManager.ResultCursorName = FTokens.UpperToken.Name;
			TempObject = StatementManager.Execute();
			// Statements that return no cursor, or a cursor that is not indexed, leave
			// FResultCursor null and no row is created.
			FResultCursor = TempObject as TEDBIndexedLocalCursor;
			FEvaluator.AssignOutputParams(ParamsToken, StatementManager.ParamValues);
			if (FResultCursor != null)
			{
				// A row buffer is created from the cursor and filled with its current row, so the
				// first row can be read right after Execute.
				FResultCursorRow = FResultCursor.CreateRow(true);
				FResultCursor.GetCurrentRow(FResultCursorRow, false);
			}
		}
		catch ( Exception E )
		{
			string[] tmpstrings_ = new string[3];
			tmpstrings_[0] = edbstring.IntToString(StartLine);
			tmpstrings_[1] = edbstring.IntToString(StartColumn);
			if (E is EEDBException)
			{
				tmpstrings_[2] = (E as EEDBException).ErrorMsg;
				throw new EEDBException((E as EEDBException).ErrorCode, edbstring.FormatString("An error occurred with the statement at line %s and column %s (%s)", tmpstrings_), StartLine, StartColumn);
			}
			tmpstrings_[2] = E.Message;
			// Any other exception is turned into a database error with code 900, carrying its
			// Message in the same text.
			throw new EEDBException(900, edbstring.FormatString("An error occurred with the statement at line %s and column %s (%s)", tmpstrings_), StartLine, StartColumn);
		}
	} // Execute

	protected internal TEDBLocalStatementManager StatementManager
	{
		get
		{
			return FStatementManager;
		}
	}

	/// <summary>
	/// A statement value has no scalar value of its own, so this returns null.
	/// </summary>
	protected internal override TEDBValue GetValue()
	{
		TEDBValue Result = null;
		return Result;
	}

	/// <summary>
	/// The row is always freed. With FreeCursor false, only the reference to the cursor is dropped
	/// and the cursor itself is left alive.
	/// </summary>
	protected internal void FreeResultCursor( bool FreeCursor = true )
	{
		Object TempObject = FResultCursorRow;
		edbcommon.FreeAndNil(ref TempObject);
		FResultCursorRow = TempObject as TEDBCursorRow;
		if (FreeCursor)
		{
			TempObject = FResultCursor;
			edbcommon.FreeAndNil(ref TempObject);

			FResultCursor = TempObject as TEDBLocalCursor;
		}
		else
		{
			FResultCursor = null;
		}
	}

	/// <summary>
	/// Always throws error 1000, with the cursor name, line and column placed in the message in
	/// that order.
	/// </summary>
	protected internal virtual void CursorNotOpenError( string CursorName , int Line , int Column )
	{
		string[] tmpstrings_ = new string[4];
		tmpstrings_[0] = CursorName;
		tmpstrings_[1] = edbstring.IntToString(Line);
		tmpstrings_[2] = edbstring.IntToString(Column);
		tmpstrings_[3] = "An attempt was made to access a closed cursor";
		throw new EEDBException(1000, edbstring.FormatString("An error occurred with the cursor %s at line %s and column %s (%s)", tmpstrings_));
	}

	/// <summary>
	/// A null result cursor is how a closed or never-opened cursor is detected.
	/// </summary>
	protected internal void CheckCursorOpen( string CursorName , int Line , int Column )
	{
		if (FResultCursor == null)
			CursorNotOpenError(CursorName,Line,Column);
	}

	protected internal virtual void CursorRowError( string CursorName , int Line , int Column )
	{
		string[] tmpstrings_ = new string[4];
		tmpstrings_[0] = CursorName;
		tmpstrings_[1] = edbstring.IntToString(Line);
		tmpstrings_[2] = edbstring.IntToString(Column);
		tmpstrings_[3] = "The cursor has no active row";
		throw new EEDBException(1000, edbstring.FormatString("An error occurred with the cursor %s at line %s and column %s (%s)", tmpstrings_));
	}

	/// <summary>
	/// RowNumber 0 counts as having no active row; this reads FResultCursor directly, so it relies
	/// on the cursor being open.
	/// </summary>
	protected internal void CheckCursorRow( string CursorName , int Line , int Column )
	{
		if (FResultCursor.RowNumber == 0)
			CursorRowError(CursorName,Line,Column);
	}

	/// <summary>
	/// Error 900 in the same format Execute uses, with the statement name placed in the inner
	/// message.
	/// </summary>
	protected internal virtual void StatementNotPreparedError( string StatementName , int StartLine , int StartColumn )
	{
		string[] tmpstrings_ = new string[3];
		tmpstrings_[0] = edbstring.IntToString(StartLine);
		tmpstrings_[1] = edbstring.IntToString(StartColumn);
		tmpstrings_[2] = edbstring.FormatString("An attempt was made to execute the unprepared statement %s", new string[] { StatementName });
		throw new EEDBException(900, edbstring.FormatString("An error occurred with the statement at line %s and column %s (%s)", tmpstrings_), StartLine, StartColumn);
	}

	/// <summary>
	/// FTokens.Name provides the statement name shown in the error.
	/// </summary>
	protected internal void CheckStatementPrepared( int StartLine , int StartColumn )
	{
		if (FStatementManager == null)
			StatementNotPreparedError(FTokens.Name,StartLine,StartColumn);
	}

	/// <summary>
	/// Error 1000 for a mismatch between the cursor's column count and the values of OperationName,
	/// such as a fetch target list.
	/// </summary>
	protected internal virtual void CursorColumnsError( string CursorName , string OperationName , int Line , int Column )
	{
		string[] tmpstrings_ = new string[4];
		tmpstrings_[0] = CursorName;
		tmpstrings_[1] = edbstring.IntToString(Line);
		tmpstrings_[2] = edbstring.IntToString(Column);
		tmpstrings_[3] = edbstring.FormatString("The number of columns in the cursor does not match the source or target values for the %s", new string[] { OperationName });
		throw new EEDBException(1000, edbstring.FormatString("An error occurred with the cursor %s at line %s and column %s (%s)", tmpstrings_));
	} // CursorColumnsError

	/// <summary>
	/// Nothing is prepared here; FWantLiveResult starts as true, so results are asked to be live
	/// unless the caller changes it.
	/// </summary>
	public TEDBStatementValue( TEDBLocalExprEvaluator EvaluatorToUse , int CharacterSetToUse , TEDBExprToken TokensToUse ) : 
		base(CharacterSetToUse)
	{
		FEvaluator = EvaluatorToUse;
		FTokens = TokensToUse;
		FWantLiveResult = true;
	}

	/// <summary>
	/// The Disposed_ flag makes later calls do nothing; UnPrepare runs first so the shared lock is
	/// released before the base object goes away.
	/// </summary>
	public override void Dispose()
	{
		if (!Disposed_)
		{
			UnPrepare();
			base.Dispose();
			Disposed_ = true;
		}
	}

	internal TEDBLocalExprEvaluator FEvaluator;

	internal TEDBExprToken FTokens;

	/// <summary>
	/// Set in Prepare and cleared in UnPrepare; while it is set, this value holds a shared lock on
	/// it.
	/// </summary>
	internal TEDBLocalDatabaseManager FDatabaseManager;

	internal TEDBLocalStatementManager FStatementManager;

	internal bool FWantLiveResult;

	internal TEDBLocalCursor FResultCursor;

	internal TEDBCursorRow FResultCursorRow;
} // TEDBStatementValue

/// <summary>
/// Compiles and runs one statement for a local database manager, keeping at most one query, insert,
/// update or delete sub-manager, chosen by the root token.
/// </summary>
public class TEDBLocalStatementManager : TEDBStatementManager
{

	protected internal TEDBQueryManager QueryManager
	{
		get
		{
			return FQueryManager;
		}
	}

	protected internal TEDBInsertManager InsertManager
	{
		get
		{
			return FInsertManager;
		}
	}

	protected internal TEDBUpdateManager UpdateManager
	{
		get
		{
			return FUpdateManager;
		}
	}

	protected internal TEDBDeleteManager DeleteManager
	{
		get
		{
			return FDeleteManager;
		}
	}

	protected internal TEDBEvaluatorContext Context
	{
		get
		{
			return FContext;
		}
	}

	/// <summary>
	/// Parameter values use the session's character set. The constructor calls this, so
	/// FDatabaseManager has to be assigned before it.
	/// </summary>
	protected internal override TEDBParamValues CreateParamValues()
	{
		TEDBParamValues Result = default(TEDBParamValues);
		Result = new TEDBReferencedParamValues(FDatabaseManager.SessionManager.Settings.CharacterSet);
		return Result;
	}

	/// <summary>
	/// Only queries can give a live result; every other statement reports false.
	/// </summary>
	protected internal override bool GetLiveResult()
	{
		bool Result = default(bool);
		TEDBDatabaseStatement Statement = FStatement;
		if (Statement.Tokens.TokenType == TEDBTokenType.ttQUERY)
			Result = FQueryManager.LiveResult;
		else 
			Result = false;
		return Result;
	}

	/// <summary>
	/// Queries and INSERT/UPDATE/DELETE report their sub-manager's plan; every other statement
	/// gives an empty string.
	/// </summary>
	protected internal override string GetExecutionPlan()
	{
		string Result = default(string);
		TEDBDatabaseStatement Statement = FStatement;
		if (Statement.Tokens.TokenType == TEDBTokenType.ttQUERY)
			Result = FQueryManager.ExecutionPlan;
		else if (Statement.Tokens.TokenType == TEDBTokenType.ttDYNSTATEMENT)
			switch (Statement.Tokens.TokenOperator)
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
					Result = "";
					break;
				}
		else 
			Result = "";
		return Result;
	}

	/// <summary>
	/// Counts come from the sub-manager that ran; statements without one report 0.
	/// </summary>
	protected internal override int GetAffectedRowCount()
	{
		int Result = default(int);
		TEDBDatabaseStatement Statement = FStatement;
		if (Statement.Tokens.TokenType == TEDBTokenType.ttQUERY)
			Result = FQueryManager.AffectedRowCount;
		else if (Statement.Tokens.TokenType == TEDBTokenType.ttDYNSTATEMENT)
			switch (Statement.Tokens.TokenOperator)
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
				default:
					Result = 0;
					break;
				}
		else 
			Result = 0;
		return Result;
	}

	/// <summary>
	/// Dynamic statements without a sub-manager, such as EXECUTE or CALL, report FElapsedTime,
	/// which Execute records. Non-dynamic statements other than queries report 0.
	/// </summary>
	protected internal override uint GetElapsedTime()
	{
		uint Result = default(uint);
		TEDBDatabaseStatement Statement = FStatement;
		if (Statement.Tokens.TokenType == TEDBTokenType.ttQUERY)
			Result = FQueryManager.ElapsedTime;
		else if (Statement.Tokens.TokenType == TEDBTokenType.ttDYNSTATEMENT)
			switch (Statement.Tokens.TokenOperator)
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
					Result = FElapsedTime;
					break;
				}
		else 
			Result = 0;
		return Result;
	}

	/// <summary>
	/// FStmtResult is reset to false at the start of each Execute and set only on Execute's default
	/// branch.
	/// </summary>
	protected internal override bool GetStmtResult()
	{
		bool Result = default(bool);
		Result = FStmtResult;
		return Result;
	}

	/// <summary>
	/// Walks the whole token tree before each run and clears per-run state: execution counts of
	/// queries and temporary-view queries, type information of dynamic parameter references, and
	/// running-sum accumulators.
	/// </summary>
	internal void PrepareQueryExecution( TEDBExprToken Token )
	{
		if (Token != null)
		{
			switch (Token.TokenType)
			{
				case TEDBTokenType.ttQUERY:
				{
					if (Token.Value != null && Token.Value is TEDBQueryManagerValue)
					{
						TEDBQueryManager QueryManager = (Token.Value as TEDBQueryManagerValue).QueryManager;
						QueryManager.ExecutionCount = 0;
					}
					break;
				}
				case TEDBTokenType.ttTABLEREF:
				{
					if (Token.Value != null && Token.Value is TEDBCursorValue)
					{
						TEDBLocalCursor Cursor = (Token.Value as TEDBCursorValue).Cursor;
						if (Cursor.QueryManager != null && Cursor.QueryManager is TEDBViewQueryManager)
						{
							TEDBViewManager ViewManager = (Cursor.QueryManager as TEDBViewQueryManager).ViewManager;
							// Only temporary views are reset here; for non-temporary views the
							// execution count is left as it is.
							if (ViewManager.View.Temporary == true)
								ViewManager.QueryManager.ExecutionCount = 0;
						}
					}
					break;
				}
				case TEDBTokenType.ttDYNPARAMREF:
				{
					if (Token.Value != null && Token.Value is TEDBDynamicParamReferenceValue)
					{
						TEDBDynamicParamReferenceValue DynamicParamReference = (Token.Value as TEDBDynamicParamReferenceValue);
						DynamicParamReference.UpdateTypeInformation();
					}
					break;
				}
				case TEDBTokenType.ttFUNCREF:
				{
					// Clearing RUNSUM values makes each execution start its running totals from
					// empty.
					if (Token.TokenOperator == TEDBTokenOperator.toRUNSUM && Token.Value != null)
						Token.Value.Clear();
					break;
				}
			}
			// Recursion covers the left, right and argument children; a null child ends that
			// branch at the check at the top.
			PrepareQueryExecution(Token.LeftToken);
			PrepareQueryExecution(Token.RightToken);
			for (int Counter = 0; Counter < Token.NumArguments; Counter++)
				PrepareQueryExecution(Token.ArgumentTokens[Counter]);
		}
	} // PrepareQueryExecution

	/// <summary>
	/// Wired as the context's progress handler. The session's SetProgress answer is passed back
	/// through Continue to the code that reports progress.
	/// </summary>
	protected internal void DoProgress( int PercentDone , ref bool Continue )
	{
		Continue = FDatabaseManager.SessionManager.SetProgress(PercentDone);
	}

	protected internal void DoStatusMessage( string StatusMsg , bool UserStatus = false )
	{
		FDatabaseManager.SessionManager.StatusMessage(StatusMsg,UserStatus);
	}

	protected internal void DoLogMessage( string LogMsg )
	{
		FDatabaseManager.SessionManager.LogMessage(LogMsg);
	}

	/// <summary>
	/// Clears the parameter list, then evaluates each argument token in order and adds its value.
	/// Three argument tokens give ParamValues at positions 0, 1 and 2, in source order.
	/// </summary>
	protected internal void PrepareParams( TEDBExprToken ParamsToken )
	{
		ParamValues.DeleteAll();
		TEDBLocalExprEvaluator Evaluator = FDatabaseManager.SessionManager.Evaluator;
		for (int Counter = 0; Counter < ParamsToken.NumArguments; Counter++)
		{
			Evaluator.EvaluateNextToken(ParamsToken.ArgumentTokens[Counter]);
			ParamValues.Add(ParamsToken.ArgumentTokens[Counter].Value);
		}
	}

	/// <summary>
	/// The evaluator's Reset runs inside this manager's context, and the previous context is
	/// restored even if Reset throws. After that, the query's result cursor is freed if a query
	/// manager exists.
	/// </summary>
	protected internal void Reset()
	{
		TEDBLocalExprEvaluator Evaluator = FDatabaseManager.SessionManager.Evaluator;
		TEDBEvaluatorContext OldContext = Evaluator.NewContext(Context);
		try 
		{
			Evaluator.Reset(FStatement.Tokens);
		}
		finally
		{
			Evaluator.RestoreContext(OldContext);
		}
		if (FQueryManager != null)
			FQueryManager.FreeResultCursor();
	}

	/// <summary>
	/// Registers with both the session's and the database manager's statement manager lists;
	/// Dispose removes it from both.
	/// </summary>
	public TEDBLocalStatementManager( TEDBLocalDatabaseManager DatabaseManagerToUse ) : 
		base()
	{
		FDatabaseManager = DatabaseManagerToUse;
		FParamValues = CreateParamValues();
		FDatabaseManager.SessionManager.StatementManagers.AddObject(this,false);
		FDatabaseManager.StatementManagers.SetObject(this);
		FStatement = new TEDBDatabaseStatement();
		FStatement.Catalog = FDatabaseManager.Catalog;
		FStatement.EffectiveUser = FDatabaseManager.SessionManager.CurrentUser;
		// Default result cursor name; TEDBStatementValue.Execute replaces it for CURSOR
		// statements.
		FResultCursorName = "Query";
		FContext = new TEDBEvaluatorContext();
		FContext.SetDatabaseManager(FDatabaseManager);
		TEDBEvaluatorContext Context = FContext;
		// Progress, status and log events raised while this context is active are sent to this
		// manager's handlers, which pass them on to the session manager.
		Context.set_OnProgress(new TEDBProgressEvent(DoProgress));
		Context.set_OnStatusMessage(new TEDBUserStatusMessageEvent(DoStatusMessage));
		Context.set_OnLogMessage(new TEDBLogMessageEvent(DoLogMessage));
	}

	/// <summary>
	/// Unregisters first, then frees the sub-managers. If any step throws, the error is reported to
	/// the session with code 252 and rethrown, and base.Dispose is not reached.
	/// </summary>
	public override void Dispose()
	{
		if (!Disposed_)
		{
			FDatabaseManager.StatementManagers.ClearObject(this);
			FDatabaseManager.SessionManager.StatementManagers.RemoveObject(this,false);
			try 
			{
				Object TempObject;
				TempObject = FDeleteManager;
				edbcommon.FreeAndNil(ref TempObject);
				FDeleteManager = TempObject as TEDBDeleteManager;
				TempObject = FUpdateManager;
				edbcommon.FreeAndNil(ref TempObject);
				FUpdateManager = TempObject as TEDBUpdateManager;
				TempObject = FInsertManager;
				edbcommon.FreeAndNil(ref TempObject);
				FInsertManager = TempObject as TEDBInsertManager;
				TempObject = FQueryManager;
				edbcommon.FreeAndNil(ref TempObject);
				FQueryManager = TempObject as TEDBQueryManager;
				// Reset still uses FStatement and FContext, so those two are freed only after it.
				Reset();
				TempObject = FStatement;
				edbcommon.FreeAndNil(ref TempObject);
				FStatement = TempObject as TEDBDatabaseStatement;
				TempObject = FContext;
				edbcommon.FreeAndNil(ref TempObject);
				FContext = TempObject as TEDBEvaluatorContext;
			}
			catch ( Exception E )
			{
				FDatabaseManager.SessionManager.HandleException(E,252);
				throw;
			}
			base.Dispose();
			Disposed_ = true;
		}
	}

	[System.ComponentModel.Browsable(false)]
	public TEDBLocalDatabaseManager DatabaseManager
	{
		get
		{
			return FDatabaseManager;
		}
	}

	[System.ComponentModel.Browsable(false)]
	public TEDBDatabaseStatement Statement
	{
		get
		{
			return FStatement;
		}
	}

	[System.ComponentModel.Browsable(false)]
	public string ResultCursorName
	{
		get
		{
			return FResultCursorName;
		}
		set
		{
			FResultCursorName = value;
		}
	}

	/// <summary>
	/// Compiles the text and builds the sub-manager that Execute will use. The compile and the
	/// setup both run under a catalog read lock.
	/// </summary>
	public void Prepare( string StatementToPrepare )
	{
		TEDBDatabaseStatement Statement = FStatement;
		// Setting Expression calls ExpressionChanged, which marks the statement as not compiled,
		// so Compile works on the new text.
		Statement.Expression = StatementToPrepare;
		FDatabaseManager.CatalogManager.BeginRead();
		try 
		{
			Statement.Compile();
			try 
			{
				TEDBLocalExprEvaluator Evaluator = FDatabaseManager.SessionManager.Evaluator;
				TEDBEvaluatorContext OldContext = Evaluator.NewContext(Context);
				try 
				{
					if (Statement.Tokens.TokenType == TEDBTokenType.ttQUERY)
					{
						// For queries, parameter placeholders sit under the first argument token;
						// for INSERT, UPDATE and DELETE they sit one level deeper.
						PrepareParams(Statement.Tokens.ArgumentTokens[0]);
						FQueryManager = new TEDBQueryManager(FDatabaseManager.SessionManager.Evaluator, Statement.Tokens);
						FQueryManager.Prepare();
					}
					else if (Statement.Tokens.TokenType == TEDBTokenType.ttDYNSTATEMENT)
						switch (Statement.Tokens.TokenOperator)
						{
							case TEDBTokenOperator.toINSERT:
							{
								PrepareParams(Statement.Tokens.ArgumentTokens[0].ArgumentTokens[0]);
								FInsertManager = new TEDBInsertManager(FDatabaseManager.SessionManager.Evaluator, Statement.Tokens);
								FInsertManager.Prepare();
								break;
							}
							case TEDBTokenOperator.toUPDATE:
							{
								PrepareParams(Statement.Tokens.ArgumentTokens[0].ArgumentTokens[0]);
								FUpdateManager = new TEDBUpdateManager(FDatabaseManager.SessionManager.Evaluator, Statement.Tokens);
								FUpdateManager.Prepare();
								break;
							}
							case TEDBTokenOperator.toDELETE:
							{
								PrepareParams(Statement.Tokens.ArgumentTokens[0].ArgumentTokens[0]);
								FDeleteManager = new TEDBDeleteManager(FDatabaseManager.SessionManager.Evaluator, Statement.Tokens);
								FDeleteManager.Prepare();
								break;
							}
							case TEDBTokenOperator.toCREATE:
							{
								// For CREATE, parameters are prepared only when the token ID is 9
								// and both nested argument tokens exist. Other CREATE forms and
								// other operators build no sub-manager.
								if (Statement.Tokens.TokenID == 9 && Statement.Tokens.ArgumentTokens[1] != null &&
									Statement.Tokens.ArgumentTokens[1].ArgumentTokens[0] != null)
									PrepareParams(Statement.Tokens.ArgumentTokens[1].ArgumentTokens[0].ArgumentTokens[0]);
								break;
							}
						}
				}
				finally
				{
					// Released in reverse order of acquisition: evaluator context first, then the
					// statement's lock, then the catalog read lock.
					Evaluator.RestoreContext(OldContext);
				}
			}
			finally
			{
				((TEDBCatalogExpr)Statement).Unlock();
			}
		}
		finally
		{
			FDatabaseManager.CatalogManager.EndRead();
		}
	} // Prepare

	/// <summary>
	/// Runs the prepared statement in this manager's context. A cursor is returned only for
	/// queries; other statements return null.
	/// </summary>
	public override TEDBCursor Execute()
	{
		TEDBCursor Result = null;
		bool ExecStatus = default(bool);
		bool UserResult;
		TEDBLocalSessionManager SessionManager;
		TEDBDatabaseStatement Statement;
		TEDBLocalExprEvaluator Evaluator;
		TEDBEvaluatorContext OldContext;
		TEDBExprToken Tokens = FStatement.Tokens;
		// Only queries, INSERT, UPDATE, DELETE, EXECUTE and CALL send start, success and failure
		// notices to the session.
		ExecStatus = Tokens.TokenType == TEDBTokenType.ttQUERY || 
			(Tokens.TokenType == TEDBTokenType.ttDYNSTATEMENT && (Tokens.TokenOperator == TEDBTokenOperator.toDELETE || 
			Tokens.TokenOperator == TEDBTokenOperator.toINSERT || 
			Tokens.TokenOperator == TEDBTokenOperator.toUPDATE || 
			Tokens.TokenOperator == TEDBTokenOperator.toEXECUTE || Tokens.TokenOperator == TEDBTokenOperator.toCALL));
		// UserResult stays true on the default branch, so those statements are reported as
		// succeeded unless they throw.
		UserResult = true;
		FStmtResult = false;
		SessionManager = FDatabaseManager.SessionManager;
		if (ExecStatus)
			SessionManager.ExecuteStatus(TEDBSessionExecuteStatus.essStart,FStatement,false,0,false,0);
		try 
		{
			Evaluator = FDatabaseManager.SessionManager.Evaluator;
			OldContext = Evaluator.NewContext(Context);
			try 
			{
				Statement = FStatement;
				// Per-run state in the token tree is cleared before every execution, so running
				// the same prepared statement again starts fresh.
				PrepareQueryExecution(Statement.Tokens);
				if (Statement.Tokens.TokenType == TEDBTokenType.ttQUERY)
				{
					FQueryManager.WantLiveResult = WantLiveResult;
					FQueryManager.WantConstrained = WantConstrained;
					FQueryManager.WantExecutionPlan = WantExecutionPlan;
					TEDBLocalCursor TempCursor = null;
					bool ScrollableCursor = false;
					// The query manager hands its result cursor back through TempCursor, using the
					// name in FResultCursorName.
					UserResult = FQueryManager.Execute(true, FResultCursorName, false, true, ref TempCursor, ref ScrollableCursor, true);
					Result = TempCursor;
				}
				else if (Statement.Tokens.TokenType == TEDBTokenType.ttDYNSTATEMENT)
					switch (Statement.Tokens.TokenOperator)
					{
						case TEDBTokenOperator.toINSERT:
						{
							FInsertManager.WantExecutionPlan = WantExecutionPlan;
							UserResult = FInsertManager.Execute();
							break;
						}
						case TEDBTokenOperator.toUPDATE:
						{
							FUpdateManager.WantExecutionPlan = WantExecutionPlan;
							UserResult = FUpdateManager.Execute();
							break;
						}
						case TEDBTokenOperator.toDELETE:
						{
							FDeleteManager.WantExecutionPlan = WantExecutionPlan;
							UserResult = FDeleteManager.Execute();
							break;
						}
						default:
							// Any other dynamic statement is evaluated directly; its elapsed time
							// and statement result are kept for GetElapsedTime and GetStmtResult.
							Evaluator.EvaluateStatement(Statement.Tokens);
							FElapsedTime = DatabaseManager.SessionManager.TotalProgressTime;
							FStmtResult = Evaluator.Context.StatementResult;
							break;
				}
			}
			finally
			{
				Evaluator.RestoreContext(OldContext);
			}
			// The success or failure notice is sent only after the evaluator context has been
			// restored.
			if (ExecStatus)
				SessionManager.ExecuteStatus(UserResult == true ? TEDBSessionExecuteStatus.essSucceeded : TEDBSessionExecuteStatus.essFailed,FStatement,true,ElapsedTime,true,AffectedRowCount);
		}
		catch ( Exception E )
		{
			SessionManager = FDatabaseManager.SessionManager;
			if (ExecStatus)
			{
				// On any exception, the session receives a failure notice for reported statements,
				// then the error with code 251, and the exception is rethrown.
				SessionManager.ExecuteStatus(TEDBSessionExecuteStatus.essFailed,FStatement,true,ElapsedTime,true,AffectedRowCount);
			}
			SessionManager.HandleException(E,251);
			throw;
		}
		return Result;
	} // Execute

	internal TEDBLocalDatabaseManager FDatabaseManager;

	internal TEDBDatabaseStatement FStatement;

	internal string FResultCursorName;

	internal TEDBQueryManager FQueryManager;

	internal TEDBInsertManager FInsertManager;

	internal TEDBUpdateManager FUpdateManager;

	internal TEDBDeleteManager FDeleteManager;

	internal TEDBEvaluatorContext FContext;

	/// <summary>
	/// Set only by Execute's default branch and returned by GetElapsedTime for dynamic statements
	/// without a sub-manager.
	/// </summary>
	internal uint FElapsedTime;

	internal bool FStmtResult;
} // TEDBLocalStatementManager

/// <summary>
/// The compilable text of one SQL statement, tied to a catalog and run by the user set by
/// TEDBLocalStatementManager.
/// </summary>
public class TEDBDatabaseStatement : TEDBCatalogStatement
{

	/// <summary>
	/// Uses the catalog's configured parser. Parameters, queries, database, schema and table
	/// qualifiers, and INTO are all allowed in the statement.
	/// </summary>
	protected internal override TEDBExprToken Parse()
	{
		TEDBExprToken Result = default(TEDBExprToken);
		TEDBExprParser Parser = Catalog.Config.Parser;
		Parser.Initialize(this);
		Result = Parser.ParseStatement(TEDBParseOptions.poAllowParameters | TEDBParseOptions.poAllowQueries | 
			TEDBParseOptions.poAllowDatabaseQualifier | TEDBParseOptions.poAllowSchemaQualifier | TEDBParseOptions.poAllowTableQualifier | 
			TEDBParseOptions.poAllowInto);
		return Result;
	}

	/// <summary>
	/// Any change to the expression clears Compiled, so the next Compile parses the new text again.
	/// </summary>
	protected internal override void ExpressionChanged()
	{
		Compiled = false;
	}

	public TEDBDatabaseStatement( TEDBConfigObject ParentObject ) : 
		base(ParentObject)
	{
}

	public TEDBDatabaseStatement() : 
		base()
	{
}
} // TEDBDatabaseStatement
}
