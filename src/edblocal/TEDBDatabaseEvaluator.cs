/*
 * Runs parsed SQL statement and expression tokens against a local database manager, extending the
 * base expression evaluator. Statements are dispatched through delegate tables filled by the Build
 * methods: EvaluateALTER picks from a second table by the token's ID, and the CREATE and DROP
 * tables follow the same slot layout. GetValue attaches value objects to tokens, either reusing a
 * value from a source token or result row, or creating a fresh one, and defers to the base
 * evaluator for anything else. Evaluation state lives in FContext, and StartContext and EndContext
 * must be called in pairs so nested runs get a fresh context and then restore the parent. The
 * ALTER handlers share one shape: begin the alteration, apply the token, then end it, or cancel it
 * on failure, report through HandleException and rethrow.
 */
using System;
using Borland.Delphi;
using Math = System.Math;
using edberror;
using edbcommon;
using edbexpr;
using edbguid;
using edbsession;
using edbparam;
using edbconfig;
using edbrow;
using edbevent;
using edbsql;
using edbstoredvalue;
using edbeval;
using edbsqlgen;
using edbstore;
using edbfilter;
using edbheader;
using edbbtree;
using edbrepl;

namespace edblocal
{
	[TUnitName("edblocal")]
	public class TEDBDatabaseEvaluator : TEDBExprEvaluator
	{
        /// <summary>
        /// Database manager the evaluator was built with; ResetDatabase returns FCurDatabaseManager
        /// to this one.
        /// </summary>
        internal TEDBLocalDatabaseManager FDatabaseManager;
        /// <summary>
        /// Manager that GetValue and the ALTER handlers actually use; it can point at a different
        /// manager, which ResetDatabase closes.
        /// </summary>
        internal TEDBLocalDatabaseManager FCurDatabaseManager;
        internal EEDBException FCurException;
        /// <summary>
        /// Holds parent contexts while a nested context is active; StartContext pushes and
        /// EndContext pops.
        /// </summary>
        internal TEDBObjectStack FContextStack;
        internal TEDBEvaluatorContext FContext;
        /// <summary>
        /// Top-level statement handlers, indexed by slot; these tables are only written by the
        /// Build methods, and the arrays must already be allocated before they run.
        /// </summary>
        internal TEDBStatementEvaluator[] FStatementsTable;
        internal TEDBStatementEvaluator[] FCreateStatementsTable;
        internal TEDBStatementEvaluator[] FAlterStatementsTable;
        internal TEDBStatementEvaluator[] FDropStatementsTable;
        /// <summary>
        /// Each slot maps to a statement kind's handler; slots not written here keep whatever the
        /// array already held.
        /// </summary>
        internal void BuildStatementsTable()
        {
            FStatementsTable[0] = EvaluateABORT;
            FStatementsTable[1] = EvaluateALTER;
            FStatementsTable[2] = EvaluateBACKUPDB;
            FStatementsTable[3] = EvaluateBACKUPSPATH;
            FStatementsTable[4] = EvaluateCALL;
            FStatementsTable[5] = EvaluateCASE;
            FStatementsTable[6] = EvaluateCLOSE;
            FStatementsTable[7] = EvaluateCOMMIT;
            FStatementsTable[8] = EvaluateCREATE;
            FStatementsTable[10] = EvaluateDELETE;
            FStatementsTable[11] = EvaluateDISCONNECTSESSION;
            FStatementsTable[12] = EvaluateDROP;
            FStatementsTable[13] = EvaluateEXECUTE;
            FStatementsTable[14] = EvaluateEXECUTEIMMEDIATE;
            FStatementsTable[15] = EvaluateEXPORTTABLE;
            FStatementsTable[16] = EvaluateFETCH;
            FStatementsTable[17] = EvaluateFOR;
            FStatementsTable[18] = EvaluateGRANTPRIVILEGES;
            FStatementsTable[19] = EvaluateGRANTROLES;
            FStatementsTable[20] = EvaluateIF;
            FStatementsTable[21] = EvaluateIMPORTTABLE;
            FStatementsTable[22] = EvaluateINSERT;
            FStatementsTable[23] = EvaluateITERATE;
            FStatementsTable[24] = EvaluateLEAVE;
            FStatementsTable[25] = EvaluateLOOP;
            FStatementsTable[26] = EvaluateMIGRATEDB;
            FStatementsTable[27] = EvaluateOPEN;
            FStatementsTable[28] = EvaluateOPTIMIZETABLE;
            FStatementsTable[29] = EvaluatePREPARE;
            FStatementsTable[30] = EvaluateRAISE;
            FStatementsTable[31] = EvaluateREMOVESESSION;
            FStatementsTable[32] = EvaluateREPAIRTABLE;
            FStatementsTable[33] = EvaluateREPEAT;
            FStatementsTable[34] = EvaluateRESTOREDB;
            FStatementsTable[36] = EvaluateREVOKEPRIVILEGES;
            FStatementsTable[37] = EvaluateREVOKEROLES;
            FStatementsTable[38] = EvaluateROLLBACK;
            FStatementsTable[39] = EvaluateSET;
            FStatementsTable[40] = EvaluateSETLOGMSG;
            FStatementsTable[41] = EvaluateSETPROGRESS;
            FStatementsTable[42] = EvaluateSETSTATUSMSG;
            FStatementsTable[43] = EvaluateSTARTTRANS;
            FStatementsTable[44] = EvaluateUNPREPARE;
            FStatementsTable[45] = EvaluateUPDATE;
            FStatementsTable[46] = EvaluateUSEDB;
            FStatementsTable[47] = EvaluateWHILE;
        }

        /// <summary>
        /// Slot layout matches the ALTER and DROP tables (0 database, 1 function, 2 index, 10
        /// table, and so on), so one sub-kind number selects the matching handler in all three
        /// tables.
        /// </summary>
        internal void BuildCreateStatementsTable()
        {
            FCreateStatementsTable[0] = EvaluateCREATEDB;
            FCreateStatementsTable[1] = EvaluateCREATEFUNC;
            FCreateStatementsTable[2] = EvaluateCREATEINDEX;
            FCreateStatementsTable[3] = EvaluateCREATEJOB;
            FCreateStatementsTable[4] = EvaluateCREATEMIGRATOR;
            FCreateStatementsTable[5] = EvaluateCREATEPROC;
            FCreateStatementsTable[7] = EvaluateCREATEROLE;
            FCreateStatementsTable[10] = EvaluateCREATETABLE;
            FCreateStatementsTable[11] = EvaluateCREATETEXTFILTER;
            FCreateStatementsTable[12] = EvaluateCREATETEXTINDEX;
            FCreateStatementsTable[13] = EvaluateCREATETRIGGER;
            FCreateStatementsTable[14] = EvaluateCREATEUSER;
            FCreateStatementsTable[15] = EvaluateCREATEVIEW;
            FCreateStatementsTable[16] = EvaluateCREATEWORDGEN;
        }

        internal void BuildAlterStatementsTable()
        {
            FAlterStatementsTable[0] = EvaluateALTERDB;
            FAlterStatementsTable[1] = EvaluateALTERFUNC;
            FAlterStatementsTable[2] = EvaluateALTERINDEX;
            FAlterStatementsTable[3] = EvaluateALTERJOB;
            FAlterStatementsTable[4] = EvaluateALTERMIGRATOR;
            FAlterStatementsTable[5] = EvaluateALTERPROC;
            FAlterStatementsTable[7] = EvaluateALTERROLE;
            FAlterStatementsTable[10] = EvaluateALTERTABLE;
            FAlterStatementsTable[11] = EvaluateALTERTEXTFILTER;
            FAlterStatementsTable[12] = EvaluateALTERTEXTINDEX;
            FAlterStatementsTable[13] = EvaluateALTERTRIGGER;
            FAlterStatementsTable[14] = EvaluateALTERUSER;
            FAlterStatementsTable[15] = EvaluateALTERVIEW;
            FAlterStatementsTable[16] = EvaluateALTERWORDGEN;
        }

        internal void BuildDropStatementsTable()
        {
            FDropStatementsTable[0] = EvaluateDROPDB;
            FDropStatementsTable[1] = EvaluateDROPFUNC;
            FDropStatementsTable[2] = EvaluateDROPINDEX;
            FDropStatementsTable[3] = EvaluateDROPJOB;
            FDropStatementsTable[4] = EvaluateDROPMIGRATOR;
            FDropStatementsTable[5] = EvaluateDROPPROC;
            FDropStatementsTable[7] = EvaluateDROPROLE;
            FDropStatementsTable[10] = EvaluateDROPTABLE;
            FDropStatementsTable[11] = EvaluateDROPTEXTFILTER;
            // Slot 12 is set explicitly to null in this table, while the CREATE and ALTER tables
            // have handlers there.
            FDropStatementsTable[12] = null;
            FDropStatementsTable[13] = EvaluateDROPTRIGGER;
            FDropStatementsTable[14] = EvaluateDROPUSER;
            FDropStatementsTable[15] = EvaluateDROPVIEW;
            FDropStatementsTable[16] = EvaluateDROPWORDGEN;
        }

        /// <summary>
        /// Switches back to the base manager, closing the current one first when object.Equals
        /// reports it is a different manager.
        /// </summary>
        internal void ResetDatabase()
        {
            try
            {
                if (!object.Equals((object)FCurDatabaseManager, (object)FDatabaseManager))
                {
                    FCurDatabaseManager.Close(false);
                }
            }
            finally
            {
                FCurDatabaseManager = FDatabaseManager;
            }
        }
		#region TEDBDatabaseEvaluator.Context
		protected internal TEDBEvaluatorContext Context
		{
			get
			{
				TEDBEvaluatorContext Result;
				Result = FContext;
				return Result;
			}
		}
		#endregion
		
		#region TEDBDatabaseEvaluator.StartContext
		/// <summary>
		/// Saves the active context and starts an empty one; each call needs a matching EndContext,
		/// or the stack and FContext get out of step.
		/// </summary>
		protected internal void StartContext()
		{
			FContextStack.Push(FContext);
			FContext = new TEDBEvaluatorContext();
		}
		#endregion
		
		#region TEDBDatabaseEvaluator.EndContext
		/// <summary>
		/// Frees the context made by StartContext and restores the parent context from the stack.
		/// </summary>
		protected internal void EndContext()
		{
			//  free the current FContext instance
			object emp = FContext;
			edbcommon.Units.edbcommon.FreeAndNil(ref emp) ;
			// FreeAndNil works on an object reference, so the freed value is copied back here
			// before the pop below replaces it.
			FContext = emp as TEDBEvaluatorContext;
			//  pop the parent FContext instance
			FContext = FContextStack.Pop() as TEDBEvaluatorContext;
		}
		#endregion
		
		#region TEDBDatabaseEvaluator.GetValue
		/// <summary>
		/// Fills Token.Value according to the token type; a token that already owns a non-null
		/// value is left alone, so owned values are built once and reused on later evaluations.
		/// </summary>
		protected internal override void GetValue(TEDBExprToken Token)
		{
			// References (variables, params, columns, select columns, aggregates, cursors,
			// statements) set OwnsValue to false and point at a value held elsewhere, so this
			// branch runs again on each call and picks up the current source.
			if ((Token.Value == null) || !Token.OwnsValue)
				switch (Token.TokenType)
				{
		case TEDBTokenType.ttVARIABLEREF:
					// When the reference carries arguments, the token's collation is applied to
					// the shared variable value; otherwise that value's collation is reset.
					Token.OwnsValue = false;
					Token.Value = Token.SourceToken.Value;
					TEDBVariableValue wVariableValue = Token.Value as TEDBVariableValue;
					if (Token.NumArguments > 0)
						Token.Value.Collation = Token.Collation;
					else
						wVariableValue.ResetCollation();
					break;
		case TEDBTokenType.ttDYNPARAMREF:
		case TEDBTokenType.ttPARAMREF:
					Token.OwnsValue = false;
					Token.Value = Token.SourceToken.Value;
					TEDBParamValue wParamValue = Token.Value as TEDBParamValue;
					if (Token.NumArguments > 0)
						Token.Value.Collation = Token.Collation;
					else
						wParamValue.ResetCollation();
					break;
		case TEDBTokenType.ttCOLUMNREF:
		case TEDBTokenType.ttLINKEDCOLUMNREF:
		case TEDBTokenType.ttROWCOLUMNREF:
					Token.OwnsValue = false;
					// Column values come from GetRowValue, which reads the source cursor's active
					// row or row values, so the token follows whichever row is current.
					Token.Value = GetRowValue(Token);
					TEDBRowValue wRowValue = Token.Value as TEDBRowValue;
					if (Token.NumArguments > 0)
						wRowValue.Collation = Token.Collation;
					else
						wRowValue.ResetCollation();
					break;
		case TEDBTokenType.ttSELECTCOLUMNREF:
					Token.OwnsValue = false;
					// Result-row items are offset by one: a source token at position 0 reads
					// Items[1].
					Token.Value = FContext.ResultRowValues.Items[Token.SourceToken.Position + 1];
					break;
		case TEDBTokenType.ttCURSORREF:
		case TEDBTokenType.ttSTATEMENTREF:
					Token.OwnsValue = false;
					Token.Value = Token.SourceToken.Value;
					break;
		// The cases from here create new value objects, and OwnsValue is not set to false on these
		// paths.
		case TEDBTokenType.ttTABLEREF:
					Token.Value = new TEDBCursorValue(FCurDatabaseManager, Token);
					break;
		case TEDBTokenType.ttROW:
					Token.Value = new TEDBRowValuesValue();
					break;
		case TEDBTokenType.ttDYNPARAM:
		case TEDBTokenType.ttPARAM:
					Token.Value = new TEDBParamValue();
					TEDBParamValue wParam = Token.Value as TEDBParamValue;
					wParam.Name = Token.Name;
					// Token operators other than the four listed leave ParamType at whatever the
					// new TEDBParamValue starts with.
					switch (Token.TokenOperator)
					{
		case TEDBTokenOperator.toINPUT:
						wParam.ParamType = TEDBParamType.ptINPUT;
						break;
		case TEDBTokenOperator.toOUTPUT:
						wParam.ParamType = TEDBParamType.ptOUTPUT;
						break;
		case TEDBTokenOperator.toINPUTOUTPUT:
						wParam.ParamType = TEDBParamType.ptINPUTOUTPUT;
						break;
		case TEDBTokenOperator.toRESULT:
						wParam.ParamType = TEDBParamType.ptRESULT;
						break;
		default:
                        break;
					}
					wParam.DataType = Token.DataType;
					wParam.SubType = Token.SubType;
					wParam.Length = Token.Length;
					wParam.Scale = Token.Scale;
					// Both the working collation and BindCollation start as the token's declared
					// collation.
					wParam.Collation = Token.Collation;
					wParam.BindCollation = Token.Collation;
					break;
		case TEDBTokenType.ttVARIABLE:
					Token.Value = new TEDBVariableValue();
					TEDBVariableValue wVariable = Token.Value as TEDBVariableValue;
					wVariable.Name = Token.Name;
					wVariable.DataType = Token.DataType;
					wVariable.SubType = Token.SubType;
					wVariable.Length = Token.Length;
					wVariable.Scale = Token.Scale;
					wVariable.Collation = Token.Collation;
					wVariable.BindCollation = Token.Collation;
					break;
		case TEDBTokenType.ttFUNCREF:
					switch (Token.TokenOperator)
					{
		// Aggregate calls read their computed result from the result row, using the enclosing
		// token's position plus one, the same way select column references do.
		case TEDBTokenOperator.toAVG:
		case TEDBTokenOperator.toCOUNT:
		case TEDBTokenOperator.toMAX:
		case TEDBTokenOperator.toMIN:
		case TEDBTokenOperator.toSTDDEV:
		case TEDBTokenOperator.toRUNSUM:
		case TEDBTokenOperator.toSUM:
						Token.OwnsValue = false;
						Token.Value = FContext.ResultRowValues.Items[Token.UpperToken.Position + 1];
						break;
					default:
                        // User-defined functions get a routine reference bound to the current
                        // manager; other function operators go to the base evaluator.
                        if (Token.TokenOperator == TEDBTokenOperator.toUDF)
						{
							Token.Value = new TEDBRoutineRefValue(FCurDatabaseManager, Token);
						}
						else
						{
							base.GetValue(Token);
						}
						break;
					}
					break;
		case TEDBTokenType.ttPROCREF:
					Token.Value = new TEDBRoutineRefValue(FCurDatabaseManager, Token);
					break;
		case TEDBTokenType.ttQUERY:
					// A query whose second argument has an operator other than toNONE gets a query
					// manager value; otherwise it gets a plain query value. Both use the current
					// manager and that manager's evaluator.
					if (Token.ArgumentTokens[1].TokenOperator != TEDBTokenOperator.toNONE)
						Token.Value = new TEDBQueryManagerValue(FCurDatabaseManager, FCurDatabaseManager.Evaluator, Token);
					else
						Token.Value = new TEDBQueryValue(FCurDatabaseManager, FCurDatabaseManager.Evaluator, Token);
					break;
		case TEDBTokenType.ttSTATEMENT:
					Token.Value = new TEDBStatementValue(FCurDatabaseManager, FCurDatabaseManager.Evaluator, Token);
					break;
		default:
					base.GetValue(Token);
					break;
				}
		}
		#endregion
		
		#region TEDBDatabaseEvaluator.GetRowValue
		/// <summary>
		/// Returns the row value a column token points at, or null for any other token type.
		/// </summary>
		protected internal virtual TEDBRowValue GetRowValue(TEDBExprToken ColumnToken)
		{
			TEDBRowValue Result = null;
			switch (ColumnToken.TokenType)
			{
			case TEDBTokenType.ttCOLUMNREF:
			case TEDBTokenType.ttLINKEDCOLUMNREF:
				// Cursor column positions index the active row directly, with no offset, unlike
				// result-row lookups in GetValue.
				Result = ((ColumnToken.SourceToken.Value as TEDBCursorValue).ActiveRow.Values.Items[ColumnToken.Position] as TEDBRowValue);
				break;
			case TEDBTokenType.ttROWCOLUMNREF:
				Result = ((ColumnToken.SourceToken.Value as TEDBRowValuesValue).RowValues.Items[ColumnToken.Position] as TEDBRowValue);
				break;
			}
			return Result;
		}
		#endregion
		
		#region TEDBDatabaseEvaluator.EvaluateABORT
		/// <summary>
		/// Only sets the context's Aborted flag and returns null; this method itself does not stop
		/// evaluation.
		/// </summary>
		protected internal TEDBExprToken EvaluateABORT(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			FContext.Aborted = true;
			return Result;
		}
		#endregion
		
		#region TEDBDatabaseEvaluator.EvaluateALTER
		/// <summary>
		/// Picks the ALTER sub-handler with TokenID - 1, so TokenID 11 selects slot 10,
		/// EvaluateALTERTABLE.
		/// </summary>
		protected internal TEDBExprToken EvaluateALTER(TEDBExprToken Token)
		{
			TEDBExprToken Result = FAlterStatementsTable[Token.TokenID - 1](Token);
			return Result;
		}
		#endregion
		
		#region TEDBDatabaseEvaluator.EvaluateALTERDB
		/// <summary>
		/// Changes are made to a temporary copy of the database container, not to the original
		/// returned by BeginAlterDatabase.
		/// </summary>
		protected internal TEDBExprToken EvaluateALTERDB(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalSessionManager wSessionManager = FCurDatabaseManager.SessionManager;
			try
			{
				TEDBDatabaseContainer wDatabase = wSessionManager.BeginAlterDatabase(Token.ArgumentTokens[0].Name);
				// The copy is a new config object for the current user, filled from the original
				// by Assign and marked Temporary.
				TEDBDatabaseContainer wDatabase2 = wSessionManager.Config.Databases.GetNewObject(wSessionManager.CurrentUser) as TEDBDatabaseContainer;
				wDatabase2.Assign(wDatabase);
				wDatabase2.Temporary = true;
				try
				{
					EvaluateDatabase(wDatabase2, Token);
					// EndAlterDatabase and CancelAlterDatabase take the copy by ref, so either one
					// can replace or clear the caller's reference.
					wSessionManager.EndAlterDatabase(wDatabase, ref wDatabase2);
				}
				catch (Exception)
				{
					wSessionManager.CancelAlterDatabase(wDatabase, ref wDatabase2);
					throw;
				}
			}
			catch (Exception E)
			{
				Exception wException = E;
				// Every ALTER handler passes its own number to HandleException, and each rethrows
				// the original exception afterward.
				wSessionManager.HandleException(wException, 31);
				throw;
			}
			return Result;
		}
		#endregion
		
		#region TEDBDatabaseEvaluator.EvaluateALTERFUNC
		/// <summary>
		/// The function is altered in place between BeginAlterFunction and EndAlterFunction; if
		/// EvaluateFunction fails, CancelAlterFunction runs before the exception goes on.
		/// </summary>
		protected internal TEDBExprToken EvaluateALTERFUNC(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalDatabaseManager wDatabaseManager = FCurDatabaseManager;
			try
			{
				TEDBFunction wFunction = wDatabaseManager.BeginAlterFunction(Token.ArgumentTokens[0].Name);
				try
				{
					EvaluateFunction(wFunction, Token);
					wDatabaseManager.EndAlterFunction(wFunction);
				}
				catch (Exception)
				{
					wDatabaseManager.CancelAlterFunction(wFunction);
					throw;
				}
			}
			catch (Exception E)
			{
				Exception wException = E;
				wDatabaseManager.SessionManager.HandleException(wException, 161);
				throw;
			}
			return Result;
		}
		#endregion
		
		#region TEDBDatabaseEvaluator.EvaluateALTERINDEX
		protected internal TEDBExprToken EvaluateALTERINDEX(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalDatabaseManager wDatabaseManager = FCurDatabaseManager;
			try
			{
				TEDBBaseTable wTable = null;
				// BeginAlterIndex fills wTable through ref using the two argument names;
				// EvaluateIndex and EndAlterIndex need that table, while CancelAlterIndex takes
				// only the index.
				TEDBIndex wIndex = wDatabaseManager.BeginAlterIndex(Token.ArgumentTokens[1].Name, ref wTable, Token.ArgumentTokens[0].Name);
				try
				{
					EvaluateIndex(wTable, wIndex, Token);
					wDatabaseManager.EndAlterIndex(wTable, wIndex);
				}
				catch (Exception)
				{
					wDatabaseManager.CancelAlterIndex(wIndex);
					throw;
				}
			}
			catch (Exception E)
			{
				Exception wException = E;
				wDatabaseManager.SessionManager.HandleException(wException, 141);
				throw;
			}
			return Result;
		}
		#endregion
		
		#region TEDBDatabaseEvaluator.EvaluateALTERJOB
		/// <summary>
		/// Jobs are handled by the session manager, not the database manager, following the same
		/// begin, evaluate, end-or-cancel steps.
		/// </summary>
		protected internal TEDBExprToken EvaluateALTERJOB(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalSessionManager wSessionManager = FCurDatabaseManager.SessionManager;
			try
			{
				TEDBJob wJob = wSessionManager.BeginAlterJob(Token.ArgumentTokens[0].Name);
				try
				{
					EvaluateJob(wJob, Token);
					wSessionManager.EndAlterJob(wJob);
				}
				catch (Exception)
				{
					wSessionManager.CancelAlterJob(wJob);
					throw;
				}
			}
			catch (Exception E)
			{
				Exception wException = E;
				wSessionManager.HandleException(wException, 91);
				throw;
			}
			return Result;
		}
		#endregion
		
		#region TEDBDatabaseEvaluator.EvaluateALTERMIGRATOR
		/// <summary>
		/// Only the description can change here, and the third argument is optional: when it is
		/// null, the migrator is ended unchanged.
		/// </summary>
		protected internal TEDBExprToken EvaluateALTERMIGRATOR(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalSessionManager wSessionManager = FCurDatabaseManager.SessionManager;
			try
			{
				TEDBMigrator wMigrator = wSessionManager.BeginAlterMigrator(Token.ArgumentTokens[0].Name);
				try
				{
					if (Token.ArgumentTokens[2] != null)
					{
						// The description expression is evaluated on demand, and its value is read
						// as a string.
						EvaluateNextToken(Token.ArgumentTokens[2]);
						wMigrator.Description = Token.ArgumentTokens[2].Value.AsString;
					}
					wSessionManager.EndAlterMigrator(wMigrator);
				}
				catch (Exception)
				{
					wSessionManager.CancelAlterMigrator(wMigrator);
					throw;
				}
			}
			catch (Exception E)
			{
				Exception wException = E;
				wSessionManager.HandleException(wException, 114);
				throw;
			}
			return Result;
		}
		#endregion
		
		#region TEDBDatabaseEvaluator.EvaluateALTERPROC
		/// <summary>
		/// Procedures are altered through the current database manager; a failure in
		/// EvaluateProcedure triggers CancelAlterProcedure before HandleException.
		/// </summary>
		protected internal TEDBExprToken EvaluateALTERPROC(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalDatabaseManager wDatabaseManager = FCurDatabaseManager;
			try
			{
				TEDBProcedure wProcedure = wDatabaseManager.BeginAlterProcedure(Token.ArgumentTokens[0].Name);
				try
				{
					EvaluateProcedure(wProcedure, Token);
					wDatabaseManager.EndAlterProcedure(wProcedure);
				}
				catch (Exception)
				{
					wDatabaseManager.CancelAlterProcedure(wProcedure);
					throw;
				}
			}
			catch (Exception E)
			{
				Exception wException = E;
				wDatabaseManager.SessionManager.HandleException(wException, 171);
				throw;
			}
			return Result;
		}
		#endregion
		
		#region TEDBDatabaseEvaluator.EvaluateALTERROLE
		/// <summary>
		/// Roles are handled by the session manager; EvaluateRole applies the token to the role
		/// between BeginAlterRole and EndAlterRole.
		/// </summary>
		protected internal TEDBExprToken EvaluateALTERROLE(TEDBExprToken Token)
		{
			TEDBExprToken Result = null;
			TEDBLocalSessionManager wSessionManager = FCurDatabaseManager.SessionManager;
			try
			{
				TEDBRole wRole = wSessionManager.BeginAlterRole(Token.ArgumentTokens[0].Name);
				try
				{
					EvaluateRole(wRole, Token);
					wSessionManager.EndAlterRole(wRole);
				}
				catch (Exception)
				{
					wSessionManager.CancelAlterRole(wRole);
					throw;
				}
			}
			catch (Exception E)
			{
				Exception wException = E;
				wSessionManager.HandleException(wException, 71);
				throw;
			}
			return Result;
		}
		#endregion
	}
}
