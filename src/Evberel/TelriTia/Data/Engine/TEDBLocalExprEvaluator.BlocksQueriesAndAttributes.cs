/*
 * Runs the procedural parts of the local expression evaluator: statement blocks with declarations,
 * RETURN and exception handlers, plus the leaf evaluations for sub-queries, error, cursor,
 * statement and session attributes, and full-text CONTAINS tests. EvaluateRoutine resets the
 * shared FContext state and calls EvaluateBlock, which scopes declarations and drives
 * EvaluateBlockStatements. A control token returned from a statement travels outward until the
 * level whose UpperToken matches its SourceToken consumes it. Attribute methods read state that
 * FContext and earlier statement execution left behind and write the answer into the token's
 * Value. The remaining methods copy evaluated DDL arguments onto database, user, role, job and
 * store objects and resolve collation names.
 */
using System;

namespace Evberel.TelriTia.Data.Engine
{
    public partial class TEDBLocalExprEvaluator : TEDBExprEvaluator
    {
	    /// <summary>
	    /// Runs each statement of Token in order and returns the first non-null control signal, or
	    /// null when all of them finish. A block argument recurses through EvaluateBlock; anything
	    /// else goes to EvaluateControl. ReraiseException is reset to false here and is set only by
	    /// a bare RAISE while FContext.CurException is set, so that the caller can rethrow from
	    /// inside its own catch clause.
	    /// </summary>
	    protected internal TEDBExprToken EvaluateBlockStatements(TEDBExprToken Token, ref bool ReraiseException)
	    {
	        TEDBExprToken RetVal;
		    RetVal = null;
		    ReraiseException = false;
	        for (int I = 0, loopTo = Token.NumArguments - 1; I <= loopTo; I++)
		    {
	            if (Token.ArgumentTokens[I].TokenType == TEDBTokenType.ttBLOCK)
			    {
				    RetVal = this.EvaluateBlock(Token.ArgumentTokens[I]);
			    }
			    else
			    {
				    RetVal = this.EvaluateControl(Token.ArgumentTokens[I]);
			    }
	            // A stop request ends the list at once and hands back whatever the last statement
	            // returned, skipping the signal matching and the RAISE handling below.
	            if (FContext.EvaluationState == TEDBEvaluationState.esStop)
			    {
	                return RetVal;
	            }
				// Any non-null result ends the loop. When its SourceToken is this list's
				// UpperToken, the signal was aimed at this level, so it is consumed and null is
				// returned; otherwise it keeps travelling to the enclosing caller.
				if (RetVal != null)
			    {
				    if (object.Equals(RetVal.SourceToken, Token.UpperToken))
				    {
					    // A consumed RETRY leaves its mark in FContext.RetryAfterException for the
					    // code that decides whether to run the block again.
					    if (RetVal.TokenOperator == TEDBTokenOperator.toRETRY)
					    {
						    FContext.RetryAfterException = true;
					    }
					    RetVal = null;
				    }
				    break;
			    }
		    }
		    if (RetVal != null && RetVal.TokenOperator == TEDBTokenOperator.toRAISE)
		    {
				// RAISE with arguments evaluates the integer code and the string message and
				// throws a fresh EEDBException built from them.
				if (RetVal.ArgumentTokens[0] != null)
			    {
				    this.EvaluateNextToken(RetVal.ArgumentTokens[0]);
				    this.EvaluateNextToken(RetVal.ArgumentTokens[1]);
				    throw new EEDBException(RetVal.ArgumentTokens[0].Value.AsInteger, RetVal.ArgumentTokens[1].Value.AsString);
			    }
			    else if (FContext.CurException != null)
			    {
				    // A bare RAISE inside a handler only sets the flag, because the caller sits in
				    // a catch clause and can rethrow the original exception itself.
				    ReraiseException = true;
			    }
			    else
			    {
				    // With no current exception, what a bare RAISE does is left to
				    // ReRaiseCurrentException.
				    this.ReRaiseCurrentException();
			    }
		    }
		    return RetVal;
	    }

	    /// <summary>
	    /// Executes one block: argument 0 holds declarations, 1 the statements, 2 an optional
	    /// RETURN and 3 an optional handler whose TokenID chooses its kind. Declarations are pushed
	    /// before the try and popped in the outer finally, so they leave scope on normal exit and
	    /// whenever an exception passes through.
	    /// </summary>
	    protected internal TEDBExprToken EvaluateBlock(TEDBExprToken Token)
	    {
	        TEDBExprToken RetVal;
		    RetVal = null;
		    var ReraiseException = false;
		    this.EvaluateDeclarations(Token.ArgumentTokens[0]);
		    try
		    {
				try
				{
					try
					{
				        RetVal = this.EvaluateBlockStatements(Token.ArgumentTokens[1], ref ReraiseException);
				        // The flag is set only by a bare RAISE. No caught exception is in scope
				        // here, so ReRaiseCurrentException is called instead of a rethrow
				        // statement.
				        if (ReraiseException)
						{
							this.ReRaiseCurrentException();
						}
						// The RETURN clause runs only when the statements returned no control
						// signal; a pending signal takes priority over it.
						if (RetVal == null && Token.ArgumentTokens[2] != null)
						{
							// The RETURN expression is evaluated, then its value is copied into
							// the value slot of the routine that encloses this block, found
							// through GetParentRoutineToken, so the result survives the unwinding
							// of nested blocks.
							this.EvaluateReturn(Token.ArgumentTokens[2]);
							Units.edbexpr.GetParentRoutineToken(Token).ArgumentTokens[2].ArgumentTokens[0].Value.Assign(Token.ArgumentTokens[2].ArgumentTokens[0].Value);
							// The RETURN token then moves outward as a control signal, so the
							// enclosing blocks and loops end as well.
							RetVal = Token.ArgumentTokens[2];
						}
					}
					finally
					{
						// A handler with TokenID 0 runs in this finally after normal completion
						// and after an exception alike, and its result replaces RetVal. When an
						// exception is in flight it still reaches the catch below afterwards,
						// which rethrows it because the TokenID is not 1.
						if (Token.ArgumentTokens[3] != null && Token.ArgumentTokens[3].TokenID == 0)
						{
					        RetVal = this.EvaluateBlockStatements(Token.ArgumentTokens[3], ref ReraiseException);
					    }
					}
				}
				catch (Exception ex)
				{
					// The caught exception is parked in the shared aps field while the handler
					// runs; it is cleared at the end only when the handler completes without
					// rethrowing.
					Borland.Delphi.Units.System.aps = ex;
					{
						var argEx = ex;
						if (argEx is EEDBException)
						{
							// Only EEDBException is handled: it becomes FContext.CurException,
							// which the error attributes and a bare RAISE read later. Any other
							// exception type, or a block without a TokenID 1 handler, is rethrown
							// unchanged.
							FContext.CurException = argEx as EEDBException;
							if (Token.ArgumentTokens[3] != null && Token.ArgumentTokens[3].TokenID == 1)
							{
								// The flag is cleared before the handler runs, so only a bare
								// RAISE inside the handler itself triggers the rethrow below, and
								// that rethrow passes on the original exception.
								ReraiseException = false;
								RetVal = this.EvaluateBlockStatements(Token.ArgumentTokens[3], ref ReraiseException);
								if (ReraiseException)
								{
									throw;
								}
							}
							else
							{
								throw;
							}
						}
						else
						{
							throw;
						}
					}
					Borland.Delphi.Units.System.aps = null;
				}
		    }
		    finally
		    {
		        // Runs even when the handler or a non-database exception escapes, keeping
		        // declaration scopes balanced with the push at the start.
		        this.PopDeclarations(Token.ArgumentTokens[0]);
		    }
			return RetVal;
	    }

	    protected internal void EvaluateReturn(TEDBExprToken Token)
	    {
		    this.EvaluateNextToken(Token.ArgumentTokens[0]);
	    }

	    /// <summary>
	    /// Detaches the statement value stored on Token.SourceToken and either hands its result
	    /// cursor out or frees the statement value. Returns null when Token is null or when no
	    /// cursor is handed out.
	    /// </summary>
	    protected internal TEDBLocalCursor EvaluateReturnCursor(TEDBExprToken Token, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool AllowReturn)
	    {
	        TEDBLocalCursor RetVal;
		    RetVal = null;
		    if (Token != null)
		    {
				var StatementValue = Token.SourceToken.Value as TEDBStatementValue;
				// The source token's Value is cleared first, so the token no longer holds the
				// statement value, whichever branch below takes it over.
				Token.SourceToken.Value = null;
				// With AllowReturn and a result cursor present, the cursor gets a back link to its
				// statement value and is returned, and FreeResultCursor(false) is called on the
				// statement value. Otherwise the whole statement value goes through FreeAndNil and
				// the local is reset from the ref result.
				if (AllowReturn && StatementValue.ResultCursor != null)
				{
					StatementValue.ResultCursor.StatementValue = StatementValue;
					RetVal = StatementValue.ResultCursor;
					StatementValue.FreeResultCursor(false);
				}
				else
				{
					object argo = StatementValue;
					Units.edbcommon.FreeAndNil(ref argo);
					StatementValue = argo as TEDBStatementValue;
				}
		    }
		    return RetVal;
	    }

	    /// <summary>
	    /// Entry point for running a routine body. It resets the run state, the retry flag and the
	    /// abort flag on FContext before the body block in argument 5 runs. ResetDatabaseManager is
	    /// reached only when that block returns without an exception.
	    /// </summary>
	    protected internal void EvaluateRoutine(TEDBExprToken Token)
	    {
	        TEDBEvaluatorContext CurContext = FContext;
		    CurContext.EvaluationState = TEDBEvaluationState.esRun;
		    CurContext.RetryAfterException = false;
		    CurContext.Aborted = false;
		    this.EvaluateBlock(Token.ArgumentTokens[5]);
		    FContext.ResetDatabaseManager();
	    }

	    protected internal override void EvaluateQuery(TEDBExprToken Token)
	    {
		    (Token.Value as TEDBQueryManagerValue).Execute();
	    }

	    protected internal override void EvaluateTableRef(TEDBExprToken Token)
	    {
		    (Token.Value as TEDBCursorValue).Open();
	    }

	    /// <summary>
	    /// Tests a value against a sub-query result by loading it into the query's search values
	    /// and locating it in the result cursor. CreateSubQuerySearch is called before the search
	    /// values are filled. A row value such as (a, b) fills slots 0 and 1 in order, while a
	    /// single value fills slot 0 only. PartialLength and the value token's IgnoreCase go
	    /// straight to Locate, whose success becomes the boolean result.
	    /// </summary>
	    protected internal override void EvaluateInQuery(TEDBExprToken ValueToken, int PartialLength, TEDBExprToken QueryToken, TEDBExprToken ResultToken)
	    {
		    int I = 0;
		    var QueryValue = QueryToken.Value as TEDBQueryValue;
		    QueryValue.CreateSubQuerySearch();
		    if (ValueToken.TokenType == TEDBTokenType.ttROWVALUE)
		    {
		        for (int loopTo = ValueToken.NumArguments - 1; I <= loopTo; I++)
		            QueryValue.SubQueryValues.Items[I].Assign(ValueToken.ArgumentTokens[I].Value);
		    }
		    else
		    {
		        QueryValue.SubQueryValues.Items[0].Assign(ValueToken.Value);
		    }
		    ResultToken.Value.AsBoolean = QueryValue.ResultCursor.Locate(QueryValue.SubQueryColumns, (TEDBValues)QueryValue.SubQueryValues, PartialLength, ValueToken.IgnoreCase);
	    }

	    /// <summary>
	    /// EXISTS is true only when a result cursor is present and holds at least one row; a
	    /// missing cursor counts as empty.
	    /// </summary>
	    protected internal override void EvaluateExistsQuery(TEDBExprToken QueryToken, TEDBExprToken ResultToken)
	    {
		    var QueryValue = QueryToken.Value as TEDBQueryValue;
		    if (QueryValue.ResultCursor != null)
		    {
				ResultToken.Value.AsBoolean = QueryValue.ResultCursor.RowCount > 0;
		    }
		    else
		    {
				ResultToken.Value.AsBoolean = false;
		    }
	    }

	    /// <summary>
	    /// Reads the exception caught by the nearest EEDBException handler from
	    /// FContext.CurException. Without one, the code is 0 and the message empty; operators other
	    /// than these two leave Token.Value untouched.
	    /// </summary>
	    protected internal override void EvaluateError(TEDBExprToken Token)
	    {
            switch (Token.TokenOperator)
            {
                case TEDBTokenOperator.toERRORCODE:
                    {
                        if (FContext.CurException != null)
                        {
                            Token.Value.AsInteger = FContext.CurException.ErrorCode;
                        }
                        else
                        {
                            Token.Value.AsInteger = 0;
                        }
                        break;
                    }
                case TEDBTokenOperator.toERRORMSG:
                    {
                        if (FContext.CurException != null)
                        {
                            Token.Value.AsString = FContext.CurException.ErrorMsg;
                        }
                        else
                        {
                            Token.Value.AsString = "";
                        }

                        break;
                    }
            }
        }

	    protected internal override void EvaluateABORTED(TEDBExprToken Token)
	    {
		    Token.Value.AsBoolean = FContext.Aborted;
	    }

	    protected internal override void EvaluateCursorAttribute(TEDBExprToken Token)
	    {
		    // The first argument is evaluated first. The statement value is then read from
		    // argument 1 of its source token, and CheckCursorOpen gets the cursor name plus this
		    // token's line and column for its error. Each attribute is then read from the result
		    // cursor or from the statement manager.
		    this.EvaluateNextToken(Token.ArgumentTokens[0]);
		    var StatementValue = Token.ArgumentTokens[0].SourceToken.ArgumentTokens[1].Value as TEDBStatementValue;
		    StatementValue.CheckCursorOpen(Token.ArgumentTokens[0].SourceToken.Name, Token.Line, Token.Col);
	        switch (Token.TokenOperator)
	        {
	            case TEDBTokenOperator.toBOF:
	                {
		                Token.Value.AsBoolean = StatementValue.ResultCursor.BoF;
		                break;
	                }
	            case TEDBTokenOperator.toEOF:
	                {
		                Token.Value.AsBoolean = StatementValue.ResultCursor.EoF;
		                break;
	                }
	            case TEDBTokenOperator.toCOLCOUNT:
	                {
		                Token.Value.AsInteger = StatementValue.ResultCursor.CursorColumns.Count;
		                break;
	                }
	            case TEDBTokenOperator.toCOLNAME:
	                {
		                this.EvaluateNextToken(Token.ArgumentTokens[1]);
			            // Column numbers are 1-based: with 3 columns, 1 maps to CursorColumns[0]
			            // and 3 to CursorColumns[2], while 0 or 4 yields an empty name instead of
			            // an error.
			            if (Token.ArgumentTokens[1].Value.AsInteger >= 1 && Token.ArgumentTokens[1].Value.AsInteger <= StatementValue.ResultCursor.CursorColumns.Count)
			            {
			                Token.Value.AsString = StatementValue.ResultCursor.CursorColumns[Token.ArgumentTokens[1].Value.AsInteger - 1].Name;
			            }
			            else
			            {
				            Token.Value.AsString = "";
			            }
		                break;
	                }
	            case TEDBTokenOperator.toROWCOUNT:
	                {
		                Token.Value.AsInteger = StatementValue.ResultCursor.RowCount;
		                break;
	                }
	            case TEDBTokenOperator.toSENSITIVE:
	                {
		                Token.Value.AsBoolean = StatementValue.StatementManager.LiveResult;
		                break;
	                }
	        }
	    }

	    protected internal override void EvaluateStatementAttribute(TEDBExprToken Token)
	    {
		    // Unlike the cursor attributes, the statement value sits directly on the source
		    // token's Value, and the check is that the statement is prepared, not that a cursor is
		    // open.
		    this.EvaluateNextToken(Token.ArgumentTokens[0]);
		    var StatementValue = Token.ArgumentTokens[0].SourceToken.Value as TEDBStatementValue;
		    StatementValue.CheckStatementPrepared(Token.Line, Token.Col);
	        switch (Token.TokenOperator)
	        {
	            case TEDBTokenOperator.toROWSAFFECTED:
	                {
		                Token.Value.AsInteger = StatementValue.StatementManager.AffectedRowCount;
		                break;
	                }
	            case TEDBTokenOperator.toSTMTRESULT:
	                {
		                Token.Value.AsBoolean = StatementValue.StatementManager.StmtResult;
		                break;
	                }
	        }
	    }

	    protected internal override void EvaluateCARDINALITY(TEDBExprToken Token)
	    {
		    // The argument must evaluate to an array reference value; its Cardinality becomes the
		    // integer result.
		    this.EvaluateNextToken(Token.ArgumentTokens[0]);
		    Token.Value.AsInteger = (Token.ArgumentTokens[0].Value as TEDBArrayValuesReferenceValue).Cardinality;
	    }

	    protected internal override void EvaluateCURCOMPUTER(TEDBExprToken Token)
	    {
		    // These session attributes read from the current database manager on FContext, so they
		    // reflect whichever database is current at the moment of evaluation.
		    Token.Value.AsString = FContext.CurrentDatabaseManager.SessionManager.EngineManager.Environment.ComputerName;
	    }

	    protected internal override void EvaluateCURDATABASE(TEDBExprToken Token)
	    {
		    Token.Value.AsString = FContext.CurrentDatabaseManager.Database.Name;
	    }

	    protected internal override void EvaluateCURUSER(TEDBExprToken Token)
	    {
		    Token.Value.AsString = FContext.CurrentDatabaseManager.SessionManager.GetCurrentUserName();
	    }

	    protected internal override void EvaluateCURVERSION(TEDBExprToken Token)
	    {
		    // A fixed currency constant; nothing is read from the engine.
		    Token.Value.AsCurrency = 2.27;
	    }

	    protected internal override void EvaluateINTRANS(TEDBExprToken Token)
	    {
		    // With one argument, the named table is looked up in the catalog's default schema for
		    // the current user, and a table that is not found gives false. With no argument the
		    // database itself is tested. In both cases the result is the osInTransaction bit of
		    // ObjectState.
		    var DBManager = FContext.CurrentDatabaseManager;
		    if (Token.NumArguments == 1)
		    {
				this.EvaluateNextToken(Token.ArgumentTokens[0]);
				var Catalog = DBManager.Database.Catalog;
				var Table = Catalog.FindTable(Catalog.DefaultSchema, Token.ArgumentTokens[0].Value.AsString, DBManager.SessionManager.CurrentUser, false, false);
				if (Table != null)
				{
					Token.Value.AsBoolean = (Table.ObjectState & TEDBObjectStates.osInTransaction) != 0;
				}
				else
				{
					Token.Value.AsBoolean = false;
				}
		    }
		    else
		    {
				Token.Value.AsBoolean = (DBManager.Database.ObjectState & TEDBObjectStates.osInTransaction) != 0;
		    }
	    }

	    protected internal override void EvaluateLASTIDENTITY(TEDBExprToken Token)
	    {
		    // Returns the last identity value of the named column of a table in the default
		    // schema. A missing table, a missing column or a column that is not an identity all
		    // give 0.
		    var DBManager = FContext.CurrentDatabaseManager;
		    this.EvaluateNextToken(Token.ArgumentTokens[0]);
		    this.EvaluateNextToken(Token.ArgumentTokens[1]);
		    var Catalog = DBManager.Database.Catalog;
		    var Table = Catalog.FindTable(Catalog.DefaultSchema, Token.ArgumentTokens[0].Value.AsString, DBManager.SessionManager.CurrentUser, false, false);
		    if (Table != null)
		    {
		        var Column = Table.Columns.FindByName(Token.ArgumentTokens[1].Value.AsString, false) as TEDBColumn;
		        if (Column != null && Column.Identity)
		        {
		            Token.Value.AsInteger = Column.LastValue;
		        }
		        else
		        {
		            Token.Value.AsInteger = 0;
		        }
		    }
		    else
		    {
		        Token.Value.AsInteger = 0;
		    }
		}

	    protected internal override void EvaluateLOADINGUPDATES(TEDBExprToken Token)
	    {
		    Token.Value.AsBoolean = FContext.LoadingUpdates;
	    }

	    protected internal override void EvaluateOPERATION(TEDBExprToken Token)
	    {
	        // Maps the current row operation on FContext to a word; any other operation type
	        // leaves Token.Value as it was.
	        switch (FContext.OperationType)
	        {
	            case TEDBTableOperation.toInsertRow:
	                {
		                Token.Value.AsString = "Insert";
		                break;
	                }
	            case TEDBTableOperation.toUpdateRow:
	                {
		                Token.Value.AsString = "Update";
		                break;
	                }
	            case TEDBTableOperation.toDeleteRow:
	                {
		                Token.Value.AsString = "Delete";
		                break;
	                }
	        }
	    }

	    /// <summary>
	    /// Full-text test in which every search word must occur in the column. The column is traced
	    /// back to its base column. When that column does not belong to a base table, or the table
	    /// has no text index for this column token, the result stays false. The search text is
	    /// split with BuildWordList(..., true) and the column's current value with
	    /// BuildWordList(..., false), both through the same index.
	    /// </summary>
	    protected internal override void EvaluateContainsText(TEDBExprToken ColumnToken, TEDBExprToken ValueToken, TEDBExprToken ResultToken)
	    {
	        var DBManager = FContext.CurrentDatabaseManager;
	        ResultToken.Value.AsBoolean = false;
	        var TableRef = this.GetTableRef(ColumnToken);
	        var Column = (TableRef.Columns.FindByName(ColumnToken.Name, true) as TEDBColumn).BaseColumn;
	        if (Column.Parent.Parent is TEDBBaseTable)
	        {
	            var base_object = Column.Parent.Parent as TEDBBaseTable;
	            var IndexNo = base_object.Indexes.GetTextIndexNumberForToken(ColumnToken);
	            if (IndexNo != -1)
	            {
	                var Index = base_object.Indexes[IndexNo];
	                var WordList1 = Index.BuildWordList(ValueToken.Value.AsString, true);
	                try
	                {
	                    // An empty search word list leaves the result false. Otherwise the result
	                    // starts true, and the first search word with no match turns it false and
	                    // stops the loop.
	                    if (WordList1.NumWords > 0)
	                    {
	                        ResultToken.Value.AsBoolean = true;
	                        // GetValue fills ColumnToken.Value from the current row before its
	                        // text is read.
	                        GetValue(ColumnToken);
	                        var value = ColumnToken.Value.AsString;
	                        var WordList2 = Index.BuildWordList(value, false);
	                        try
	                        {
	                            // Without wildcards each word is looked up with WordList2.Search.
	                            // GetEndingWildCardLength adjusts the word by reference and
	                            // supplies the length passed as Search's second argument.
	                            if (!WordList1.ContainsWildcardWords())
				                {
				                    for (int I = 0, loopTo = WordList1.NumWords - 1; I <= loopTo; I++)
				                    {
				                        var Value = WordList1.Words[I].Value;
				                        var J = Units.edbstring.GetEndingWildCardLength(ref Value, '*', '\0');
				                        if (!WordList2.Search(Value, J))
				                        {
						                    ResultToken.Value.AsBoolean = false;
						                    break;
					                    }
				                    }
				                }
				                else
				                {
				                    // When the search words contain wildcards, each search word is
				                    // compared with every column word through LikeString, using
				                    // the collation of the index's first column and '*' as a
				                    // wildcard character.
				                    for (int I = 0, loopTo2 = WordList1.NumWords - 1; I <= loopTo2; I++)
				                    {
						                var Found = false;
				                        for (int J = 0, loopTo3 = WordList2.NumWords - 1; J <= loopTo3; J++)
				                        {
					                        if (Units.edbstring.LikeString(Index.IndexColumns[0].Collation, WordList2.Words[J].Value, WordList1.Words[I].Value, '\0', '\0', '*'))
					                        {
						                        Found = true;
						                        break;
					                        }
				                        }
				                        if (!Found)
				                        {
						                    ResultToken.Value.AsBoolean = false;
						                    break;
					                    }
				                    }
				                }
		                    }
		                    finally
		                    {
		                        // Each word list is freed in its own finally, so a failure during
		                        // matching still releases both.
		                        object argo = WordList2;
		                        Units.edbcommon.FreeAndNil(ref argo);
		                        WordList2 = argo as TEDBWordList;
		                    }
					    }
				    }
		            finally
		            {
		                object argo1 = WordList1;
		                Units.edbcommon.FreeAndNil(ref argo1);
		                WordList1 = argo1 as TEDBWordList;
		            }
		        }
	        }
	    }

	    /// <summary>
	    /// Same setup as EvaluateContainsText, but one matching search word is enough: the result
	    /// starts false and the first match sets it true.
	    /// </summary>
	    protected internal override void EvaluateContainsAnyText(TEDBExprToken ColumnToken, TEDBExprToken ValueToken, TEDBExprToken ResultToken)
	    {
	        var DBManager = FContext.CurrentDatabaseManager;
	        ResultToken.Value.AsBoolean = false;
	        var TableRef = this.GetTableRef(ColumnToken);
	        var Column = (TableRef.Columns.FindByName(ColumnToken.Name, true) as TEDBColumn).BaseColumn;
	        if (Column.Parent.Parent is TEDBBaseTable)
	        {
	            var base_object = Column.Parent.Parent as TEDBBaseTable;
	            var IndexNo = base_object.Indexes.GetTextIndexNumberForToken(ColumnToken);
	            if (IndexNo != -1)
	            {
	                var Index = base_object.Indexes[IndexNo];
	                var WordList1 = Index.BuildWordList(ValueToken.Value.AsString, true);
	                try
	                {
	                    if (WordList1.NumWords > 0)
	                    {
	                        GetValue(ColumnToken);
	                        var value = ColumnToken.Value.AsString;
	                        var WordList2 = Index.BuildWordList(value, false);
	                        try
	                        {
	                            if (!WordList1.ContainsWildcardWords())
	                            {
	                                for (int J = 0, loopTo = WordList1.NumWords - 1; J <= loopTo; J++)
	                                {
	                                    var Value = WordList1.Words[J].Value;
	                                    var I = Units.edbstring.GetEndingWildCardLength(ref Value, '*', '\0');
	                                    if (WordList2.Search(Value, I))
	                                    {
						                    ResultToken.Value.AsBoolean = true;
						                    break;
					                    }
				                    }
				                }
				                else
				                {
								    // The break leaves only the inner loop, so later search words
								    // are still compared, but nothing resets the result once it is
								    // true.
								    for (int J = 0, loopTo1 = WordList1.NumWords - 1; J <= loopTo1; J++)
				                    {
									    for (int I = 0, loopTo2 = WordList2.NumWords - 1; I <= loopTo2; I++)
				                        {
					                        if (Units.edbstring.LikeString(Index.IndexColumns[0].Collation, WordList2.Words[I].Value, WordList1.Words[J].Value, '\0', '\0', '*'))
					                        {
						                        ResultToken.Value.AsBoolean = true;
						                        break;
					                        }
				                        }
				                    }
				                }
		                    }
		                    finally
		                    {
		                        object argo = WordList2;
		                        Units.edbcommon.FreeAndNil(ref argo);
		                        WordList2 = argo as TEDBWordList;
		                    }
					    }
				    }
		            finally
		            {
		                object argo1 = WordList1;
		                Units.edbcommon.FreeAndNil(ref argo1);
		                WordList1 = argo1 as TEDBWordList;
		            }
		        }
	        }
	    }

	    /// <summary>
	    /// Copies the evaluated DDL options onto the database container. A path argument makes the
	    /// database disk-based with that path; without one it is in-memory with an empty path.
	    /// Absent optional arguments leave encryption, description and attributes as they were.
	    /// </summary>
	    protected internal void EvaluateDatabase(TEDBDatabaseContainer Database, TEDBExprToken Token)
	    {
		    if (Token.ArgumentTokens[1] != null)
		    {
		        Database.InMemory = false;
		        this.EvaluateNextToken(Token.ArgumentTokens[1]);
		        Database.Path = Token.ArgumentTokens[1].Value.AsString;
		    }
		    else
		    {
		        Database.InMemory = true;
		        Database.Path = "";
		    }
		    if (Token.ArgumentTokens[2] != null)
		    {
		        this.EvaluateNextToken(Token.ArgumentTokens[2]);
		        Database.EncryptedCatalog = Token.ArgumentTokens[2].Value.AsBoolean;
		    }
		    if (Token.ArgumentTokens[3] != null)
		    {
		        this.EvaluateNextToken(Token.ArgumentTokens[3]);
		        Database.Description = Token.ArgumentTokens[3].Value.AsString;
		    }
		    if (Token.ArgumentTokens[4] != null)
		    {
		        this.EvaluateNextToken(Token.ArgumentTokens[4]);
		        Database.Attributes = Token.ArgumentTokens[4].Value.AsString;
		    }
	    }

	    protected internal void EvaluateUser(TEDBUser User, TEDBExprToken Token)
	    {
	        // The password in argument 1 is always evaluated and assigned; description and
	        // attributes change only when given.
	        this.EvaluateNextToken(Token.ArgumentTokens[1]);
	        User.Password = Token.ArgumentTokens[1].Value.AsString;
	        if (Token.ArgumentTokens[2] != null)
	        {
	            this.EvaluateNextToken(Token.ArgumentTokens[2]);
	            User.Description = Token.ArgumentTokens[2].Value.AsString;
	        }
	        if (Token.ArgumentTokens[3] != null)
	        {
	            this.EvaluateNextToken(Token.ArgumentTokens[3]);
	            User.Attributes = Token.ArgumentTokens[3].Value.AsString;
	        }
	    }

	    protected internal void EvaluateRole(TEDBRole Role, TEDBExprToken Token)
	    {
	        // Both role options are optional, and a missing one keeps the role's current value.
	        if (Token.ArgumentTokens[1] != null)
	        {
	          this.EvaluateNextToken(Token.ArgumentTokens[1]);
	          Role.Description = Token.ArgumentTokens[1].Value.AsString;
	        }
	        if (Token.ArgumentTokens[2] != null)
	        {
	            this.EvaluateNextToken(Token.ArgumentTokens[2]);
	            Role.Attributes = Token.ArgumentTokens[2].Value.AsString;
	        }
	    }

	    protected internal void EvaluateJob(TEDBJob Job, TEDBExprToken Token)
	    {
		    {
				// Builds a job's schedule from its definition token. The run user comes from
				// argument 1's name, not from an evaluated value. The interval, the seven indexed
				// flags, the day fields and all twelve month flags are cleared first, so only the
				// fields of the chosen run type are set afterwards, whatever the job held before.
				Job.Definition.Expression = Token.TokenConstant;
				Job.RunUser = Job.Config.Users.FindByName(Token.ArgumentTokens[1].Name, true) as TEDBUser;
				this.EvaluateNextToken(Token.ArgumentTokens[2]);
				Job.Interval = 0;
				Job.StartDate = Token.ArgumentTokens[2].Value.AsDate;
				this.EvaluateNextToken(Token.ArgumentTokens[3]);
				Job.EndDate = Token.ArgumentTokens[3].Value.AsDate;
				for (int I = 1; I <= 7; I++)
					Job[I] = false;
				Job.DayNumber = 0;
				Job.DayOfWeek = 0;
				Job.DayOfMonth = 0;
				for (int I = 1; I <= 12; I++)
					Job.set_Months(I, false);
		        // The TokenID of argument 4 selects the run type. The interval kinds evaluate
		        // argument 5 as the interval; SetJobTimes and SetJobDayOfPeriod are given the
		        // whole token.
		        switch (Token.ArgumentTokens[4].TokenID)
		        {
					case 0:
		                {
							Job.RunType = TEDBJobRunType.rtOneTime;
							break;
						}
		            case 6:
		                {
							Job.RunType = TEDBJobRunType.rtHourly;
							SetJobTimes(Job, Token);
							break;
						}
		            case 1:
					{
						Job.RunType = TEDBJobRunType.rtDaily;
						SetJobTimes(Job, Token);
						break;
					}
		            case 2:
					{
						Job.RunType = TEDBJobRunType.rtWeekly;
						SetJobTimes(Job, Token);
						break;
					}
		            case 3:
					{
						Job.RunType = TEDBJobRunType.rtMonthly;
						// A monthly job uses argument 7 as a day number when present. Otherwise
						// argument 8 gives the day of month and its own first child gives the day
						// of week.
						if (Token.ArgumentTokens[7] != null)
						{
							this.EvaluateNextToken(Token.ArgumentTokens[7]);
							Job.DayNumber = Token.ArgumentTokens[7].Value.AsInteger;
						}
						else
						{
							this.EvaluateNextToken(Token.ArgumentTokens[8]);
							Job.DayOfMonth = Token.ArgumentTokens[8].Value.AsInteger;
							var DayOfWeekToken = Token.ArgumentTokens[8];
							this.EvaluateNextToken(DayOfWeekToken.ArgumentTokens[0]);
							Job.DayOfWeek = DayOfWeekToken.ArgumentTokens[0].Value.AsInteger;
						}
						SetJobDayOfPeriod(Job, Token);
						break;
					}
		            case 8:
					{
						Job.RunType = TEDBJobRunType.rtSecondsInterval;
						this.EvaluateNextToken(Token.ArgumentTokens[5]);
						Job.Interval = Token.ArgumentTokens[5].Value.AsInteger;
						SetJobTimes(Job, Token);
						break;
					}
		            case 7:
					{
						Job.RunType = TEDBJobRunType.rtMinutesInterval;
						this.EvaluateNextToken(Token.ArgumentTokens[5]);
		                Job.Interval = Token.ArgumentTokens[5].Value.AsInteger;
						SetJobTimes(Job, Token);
						break;
					}
		            case 4:
					{
						Job.RunType = TEDBJobRunType.rtHoursInterval;
						this.EvaluateNextToken(Token.ArgumentTokens[5]);
						Job.Interval = Token.ArgumentTokens[5].Value.AsInteger;
						break;
					}
		            case 5:
					{
						Job.RunType = TEDBJobRunType.rtDaysInterval;
						this.EvaluateNextToken(Token.ArgumentTokens[5]);
						Job.Interval = Token.ArgumentTokens[5].Value.AsInteger;
						SetJobTimes(Job, Token);
						break;
					}
					case 9:
					{
						Job.RunType = TEDBJobRunType.rtStartup;
						break;
					}
		        }
				// Start and end times are evaluated after the switch for every run type. The run
				// category falls back to empty, while description, version and attributes change
				// only when given.
				this.EvaluateNextToken(Token.ArgumentTokens[10]);
				Job.StartTime = Token.ArgumentTokens[10].Value.AsTime;
				this.EvaluateNextToken(Token.ArgumentTokens[11]);
				Job.EndTime = Token.ArgumentTokens[11].Value.AsTime;
				if (Token.ArgumentTokens[12] != null)
				{
					this.EvaluateNextToken(Token.ArgumentTokens[12]);
					Job.RunCategory = Token.ArgumentTokens[12].Value.AsString;
				}
				else
				{
					Job.RunCategory = "";
				}
				if (Token.ArgumentTokens[13] != null)
				{
					this.EvaluateNextToken(Token.ArgumentTokens[13]);
					Job.Description = Token.ArgumentTokens[13].Value.AsString;
				}
				if (Token.ArgumentTokens[14] != null)
				{
					this.EvaluateNextToken(Token.ArgumentTokens[14]);
					Job.UserVersion = Token.ArgumentTokens[14].Value.AsCurrency;
				}
				if (Token.ArgumentTokens[15] != null)
				{
					this.EvaluateNextToken(Token.ArgumentTokens[15]);
					Job.Attributes = Token.ArgumentTokens[15].Value.AsString;
				}
		    }
	    }

	    /// <summary>
	    /// Fills a store definition. A path in argument 1 makes a local link on disk; otherwise it
	    /// is a remote link whose connection settings come from arguments 2 to 14, with a fallback
	    /// for most of them. Description and attributes apply to both kinds.
	    /// </summary>
	    protected internal void EvaluateStore(TEDBStore Store, TEDBExprToken Token)
	    {
		    if (Token.ArgumentTokens[1] != null)
		    {
		        Store.StoreType = TEDBStoreType.stLocalLink;
		        Store.InMemory = false;
		        this.EvaluateNextToken(Token.ArgumentTokens[1]);
		        Store.Path = Token.ArgumentTokens[1].Value.AsString;
		    }
		    else
		    {
		        Store.StoreType = TEDBStoreType.stRemoteLink;
		        // Address and host name exclude each other, as do port and service: setting one
		        // clears the other. When neither of a pair is given, both keep their previous
		        // values.
		        if (Token.ArgumentTokens[2] != null)
		        {
		            this.EvaluateNextToken(Token.ArgumentTokens[2]);
					Store.Address = Token.ArgumentTokens[2].Value.AsString;
					Store.HostName = "";
				}
				else if (Token.ArgumentTokens[3] != null)
				{
					this.EvaluateNextToken(Token.ArgumentTokens[3]);
					Store.HostName = Token.ArgumentTokens[3].Value.AsString;
					Store.Address = "";
				}
				if (Token.ArgumentTokens[4] != null)
				{
					this.EvaluateNextToken(Token.ArgumentTokens[4]);
					Store.Port = Token.ArgumentTokens[4].Value.AsInteger;
					Store.Service = "";
				}
				else if (Token.ArgumentTokens[5] != null)
				{
					this.EvaluateNextToken(Token.ArgumentTokens[5]);
					Store.Service = Token.ArgumentTokens[5].Value.AsString;
					Store.Port = 0;
				}
				if (Token.ArgumentTokens[9] != null)
				{
					this.EvaluateNextToken(Token.ArgumentTokens[9]);
					Store.Signature = Token.ArgumentTokens[9].Value.AsString;
				}
				else
				{
					Store.Signature = "edb_signature";
				}
				// Encryption is switched on by the mere presence of argument 10, whose value is
				// not evaluated. A missing signature, password, compression or timeout falls back
				// to a fixed default.
				if (Token.ArgumentTokens[10] != null)
				{
					Store.Encrypted = true;
				}
				else
				{
					Store.Encrypted = false;
				}
				if (Token.ArgumentTokens[11] != null)
				{
					this.EvaluateNextToken(Token.ArgumentTokens[11]);
		            Store.EncryptionPassword = Token.ArgumentTokens[11].Value.AsString;
				}
				else
				{
					Store.EncryptionPassword = "telbenix";
				}
				if (Token.ArgumentTokens[12] != null)
				{
					this.EvaluateNextToken(Token.ArgumentTokens[12]);
					Store.Compression = Token.ArgumentTokens[12].Value.AsInteger;
				}
				else
				{
					Store.Compression = 6;
				}
				if (Token.ArgumentTokens[13] != null)
				{
					this.EvaluateNextToken(Token.ArgumentTokens[13]);
					Store.Timeout = Token.ArgumentTokens[13].Value.AsInteger;
				}
				else
				{
					Store.Timeout = 180;
				}
				if (Token.ArgumentTokens[14] != null)
				{
					Store.Ping = true;
					this.EvaluateNextToken(Token.ArgumentTokens[14]);
					// Ping intervals below 30 are raised to 30, so 10 becomes 30 and 45 stays 45.
					// With no ping argument, pinging is off and the interval is reset to 60.
					if (Token.ArgumentTokens[14].Value.AsInteger < 30)
					{
						Store.PingInterval = 30;
					}
					else
					{
						Store.PingInterval = Token.ArgumentTokens[14].Value.AsInteger;
					}
				}
				else
				{
					Store.Ping = false;
					Store.PingInterval = 60;
				}
				// User name and remote store come from the tokens' names, while the password is an
				// evaluated expression.
				Store.UserName = Token.ArgumentTokens[6].Name;
				this.EvaluateNextToken(Token.ArgumentTokens[7]);
		        Store.Password = Token.ArgumentTokens[7].Value.AsString;
		        Store.RemoteStore = Token.ArgumentTokens[8].Name;
		    }
		    if (Token.ArgumentTokens[15] != null)
		    {
		        this.EvaluateNextToken(Token.ArgumentTokens[15]);
		        Store.Description = Token.ArgumentTokens[15].Value.AsString;
		    }
		    if (Token.ArgumentTokens[16] != null)
		    {
		        this.EvaluateNextToken(Token.ArgumentTokens[16]);
		        Store.Attributes = Token.ArgumentTokens[16].Value.AsString;
		    }
	    }

	    /// <summary>
	    /// Resolves the collation named on Token. ParseCollation splits the name into the base
	    /// collation name and the four ignore flags. The base name is looked up in the session
	    /// configuration, and its ID plus the flags are stored on the token.
	    /// </summary>
	    protected internal void EvaluateCollation(TEDBExprToken Token)
	    {
		    var CurSessionManager = FContext.CurrentDatabaseManager;
		    TEDBCollation Collation;
		    string CollationName = "";
		    bool IgnoreCase = false, IgnoreAccent = false, IgnoreKana = false, IgnoreWidth = false;
		    Units.edbstring.ParseCollation(Token.Name, ref CollationName, ref IgnoreCase, ref IgnoreAccent, ref IgnoreKana, ref IgnoreWidth);

		    Collation = CurSessionManager.SessionManager.Config.Collations.FindByName(CollationName, true) as TEDBCollation;
		    Token.Collation = Collation.ID;
		    Token.IgnoreCase = IgnoreCase;
		    Token.IgnoreAccent = IgnoreAccent;
		    Token.IgnoreKana = IgnoreKana;
		    Token.IgnoreWidth = IgnoreWidth;
	    }

	}

}
