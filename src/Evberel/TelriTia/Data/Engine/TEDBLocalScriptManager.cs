/*
 * Compiles a database script and runs it through the session's shared evaluator, and can run it on
 * a debug thread that pauses at breakpoints. TEDBLocalScriptManager holds the script. Prepare
 * compiles it under a catalog read lock. EvaluateScript swaps the manager's own evaluator context
 * into the shared evaluator for the run and reports progress, status and elapsed time to the
 * session manager. Breakpoint calls walk the parsed token tree recursively until they reach a
 * token on the requested line. Debug creates a TEDBScriptDebugThread that runs EvaluateScript at
 * once; the evaluator calls the thread's Notification with the current token, where the thread
 * blocks on an event that the manager's Pause, StepOver, Resume and Stop release or end.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
namespace Evberel.TelriTia{
	namespace Data{

		namespace Engine{

			[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
			public class TEDBLocalScriptManager: TEDBScriptManager {

				/// <summary>
				/// Owning database manager; every call into the session manager, catalog and shared
				/// evaluator goes through it.
				/// </summary>
				internal TEDBLocalDatabaseManager FDatabaseManager;

				/// <summary>
				/// Created in the constructor, replaced by text and compiled in Prepare, and freed
				/// by Reset.
				/// </summary>
				internal TEDBDatabaseScript FScript;

				/// <summary>
				/// Set to 0 when an evaluation starts and to the session's total progress time when
				/// it ends, whether it succeeds, is stopped or throws.
				/// </summary>
				internal uint FElapsedTime;

				/// <summary>
				/// Cursor from the script's return clause; cleared at the start of each evaluation
				/// and filled only when the run was not stopped.
				/// </summary>
				internal TEDBCursor FResultCursor;

				/// <summary>
				/// Context owned by this manager and wired to its progress, status and log
				/// handlers; it is swapped into the shared evaluator only for the length of
				/// Prepare's initialization or an evaluation.
				/// </summary>
				internal TEDBEvaluatorContext FContext;

				/// <summary>
				/// Non-null while a debug thread exists; EvaluateScript checks it to decide whether
				/// to route evaluator notifications to the thread.
				/// </summary>
				internal TEDBScriptDebugThread FDebugThread;

				/// <summary>
				/// True from StartDebugThread until the thread reports completion or is stopped;
				/// gates the debugger controls and GetVariableData.
				/// </summary>
				internal bool FDebugging;

				/// <summary>
				/// Ends any earlier debug run first so that only one thread evaluates the script.
				/// The flag is set before the thread is created because the constructor starts it;
				/// a quick completion's reset to false then cannot be overwritten.
				/// </summary>
				internal void StartDebugThread () {
					if (FDebugThread != null) {
						StopEvaluation();
						StopDebugThread();
					}
					FDebugging = true;
					FDebugThread = new TEDBScriptDebugThread(this);
				}

				/// <summary>
				/// Stop releases a thread blocked in Notification, and WaitFor then joins it before
				/// it is freed. The flag is cleared even when no thread exists.
				/// </summary>
				internal void StopDebugThread () {
					if (FDebugThread != null) {
						FDebugThread.Stop ();
						FDebugThread.WaitFor ();
						// FreeAndNil takes an object by ref, so the field goes through a local and
						// is read back from it afterwards.
						object Thread = FDebugThread;
						Units.edbcommon.FreeAndNil (ref Thread);
						FDebugThread = Thread as TEDBScriptDebugThread;
					}
					FDebugging = false;
				}

				internal bool CheckBreakpoint (TEDBExprToken Token, int LineNumber, TEDBBreakpointAction BreakpointAction, ref bool BreakpointStatus) {
					bool result;
					result = false;
					if (Token.Line == LineNumber) {
						result = true;
						switch (BreakpointAction) {
							case TEDBBreakpointAction.baSet:
								Token.Breakpoint = true;
								break;
							case TEDBBreakpointAction.baClear:
								Token.Breakpoint = false;
								break;
							case TEDBBreakpointAction.baStatus:
								BreakpointStatus = Token.Breakpoint;
								break;
						}
					}
					return result;
				}

				/// <summary>
				/// Dispatches on the statement's operator and returns true at the first token found
				/// on the line, so later branches are not visited. A FOR statement returns false
				/// without searching.
				/// </summary>
				internal bool ControlBreakpoints (TEDBExprToken Token, int LineNumber, TEDBBreakpointAction BreakpointAction, ref bool BreakpointStatus) {
					bool result;
					TEDBExprToken TokenA;
					int I;
					result = false;
					switch (Token.TokenOperator) {
						case TEDBTokenOperator.toCASE:
							// For CASE the conditions are in argument 0, and argument 1 holds one
							// branch block per condition at the same index.
							TokenA = Token.ArgumentTokens[0];
							{
								int LastIndex = TokenA.NumArguments - 1;
								for (I = 0; I <= LastIndex; I ++) {
									// A null condition entry has no condition of its own, so only
									// its branch block at that index is searched.
									if (TokenA.ArgumentTokens[I] != null) {
										result = CheckBreakpoint (TokenA.ArgumentTokens[I], LineNumber, BreakpointAction, ref 
											BreakpointStatus);
										// If the condition is not on the line, the search goes
										// into the branch that this condition guards.
										if (! result) result = BlockBreakpoints (
												Token.ArgumentTokens[1].ArgumentTokens[I], LineNumber, BreakpointAction, ref 
												BreakpointStatus);
									}
else result = BlockBreakpoints(Token.ArgumentTokens[1].ArgumentTokens[I], LineNumber, BreakpointAction, ref 
												BreakpointStatus);
									if (result) break;
								} // for
							}

							break;

						case TEDBTokenOperator.toFOR:
							break;

						case TEDBTokenOperator.toIF:
							// IF uses the same layout as CASE: conditions in argument 0 and
							// parallel branch blocks in argument 1.
							TokenA = Token.ArgumentTokens[0];
							{
								int LastIndex = TokenA.NumArguments - 1;
								for (I = 0; I <= LastIndex; I ++) {
									if (TokenA.ArgumentTokens[I] != null) {
										result = CheckBreakpoint (TokenA.ArgumentTokens[I], LineNumber, BreakpointAction, ref 
											BreakpointStatus);
										if (! result) result = BlockBreakpoints (
												Token.ArgumentTokens[1].ArgumentTokens[I], LineNumber, BreakpointAction, ref 
												BreakpointStatus);
									}
else result = BlockBreakpoints(Token.ArgumentTokens[1].ArgumentTokens[I], LineNumber, BreakpointAction, ref 
												BreakpointStatus);
									if (result) break;
								} // for
							}

							break;

						case TEDBTokenOperator.toLOOP:
							// A LOOP has only its body block, in argument 0.
							result = BlockBreakpoints(Token.ArgumentTokens[0], LineNumber, BreakpointAction, ref 
								BreakpointStatus);
							break;

						case TEDBTokenOperator.toREPEAT:
							// REPEAT searches its body in argument 0 first, then the condition
							// token in argument 1.
							result = BlockBreakpoints(Token.ArgumentTokens[0], LineNumber, BreakpointAction, ref 
								BreakpointStatus);
							if (! result) result = CheckBreakpoint (Token.ArgumentTokens[1], LineNumber, BreakpointAction, 
									ref BreakpointStatus);
							break;

						case TEDBTokenOperator.toWHILE:
							// WHILE checks its condition in argument 0 first, then searches its
							// body in argument 1.
							result = CheckBreakpoint (Token.ArgumentTokens[0], LineNumber, BreakpointAction, ref 
								BreakpointStatus);
							if (! result) result = BlockBreakpoints (
									Token.ArgumentTokens[1], LineNumber, BreakpointAction, ref BreakpointStatus);
							break;

						default:
							// Any other statement is a single token and is matched by its own
							// line.
							result = CheckBreakpoint (Token, LineNumber, BreakpointAction, ref BreakpointStatus);
							break;

					}
					return result;
				}

				/// <summary>
				/// Walks a block token. Argument 1 is a statement list that must be present.
				/// Argument 2 is a single optional token, checked directly. Argument 3 is an
				/// optional second statement list. Nested blocks recurse here and other statements
				/// go to ControlBreakpoints, and the walk stops at the first match.
				/// </summary>
				internal bool BlockBreakpoints (TEDBExprToken Token, int LineNumber, TEDBBreakpointAction BreakpointAction, ref bool BreakpointStatus) {
					bool result;
					int I;
					result = false;
					{
						int LastIndex = Token.ArgumentTokens[1].NumArguments - 1;
						for (I = 0; I <= LastIndex; I ++) {
							if (Token.ArgumentTokens[1].ArgumentTokens[I].TokenType == TEDBTokenType.ttBLOCK) result = 
									BlockBreakpoints(Token.ArgumentTokens[1].ArgumentTokens[I], LineNumber, BreakpointAction, ref 
									BreakpointStatus);
							else result = ControlBreakpoints(Token.ArgumentTokens[1].ArgumentTokens[I], LineNumber, 
									BreakpointAction, ref BreakpointStatus);
							if (result) break;
						} // for
					}
					if ((! result) && Token.ArgumentTokens[2] != null) result = CheckBreakpoint (Token.ArgumentTokens[2], LineNumber, 
								BreakpointAction, ref BreakpointStatus);
					if ((! result) && Token.ArgumentTokens[3] != null) {
						int LastIndex = Token.ArgumentTokens[3].NumArguments - 1;
						for (I = 0; I <= LastIndex; I ++) {
							if (Token.ArgumentTokens[3].ArgumentTokens[I].TokenType == TEDBTokenType.ttBLOCK) result = 
									BlockBreakpoints(Token.ArgumentTokens[3].ArgumentTokens[I], LineNumber, BreakpointAction, ref 
									BreakpointStatus);
							else result = ControlBreakpoints(Token.ArgumentTokens[3].ArgumentTokens[I], LineNumber, 
									BreakpointAction, ref BreakpointStatus);
							if (result) break;
						} // for
					}
					return result;
				}

				/// <summary>
				/// Hides the inherited member and returns the typed script field.
				/// </summary>
				protected internal new TEDBDatabaseScript Script {
					get {
						return FScript;
					}
				}

				protected internal new TEDBEvaluatorContext Context {
					get {
						return FContext;
					}
				}

				// ===========================================================================
				// = Functions =
				protected internal override TEDBParamValues CreateParamValues () {
					// Parameter values use the session's character set; the constructor calls this
					// before the script exists.
					TEDBParamValues result;
					result = new TEDBReferencedParamValues(FDatabaseManager.SessionManager.Settings.CharacterSet);
					return result;
				}

				protected internal override uint GetElapsedTime () {
					uint result;
					// Returns the time of the last evaluation, which is 0 from the moment a new
					// evaluation starts.
					result = FElapsedTime;
					return result;
				}

				// ===========================================================================
				// = Methods =
				protected internal void DoProgress (int PercentDone, ref bool Continue) {
					// The session's SetProgress result becomes Continue, which lets the session
					// halt the evaluation from the progress callback.
					Continue = FDatabaseManager.SessionManager.SetProgress(PercentDone);
				}

				protected internal void DoStatusMessage ([In] string StatusMsg,[DefaultParameterValue(false)] bool UserStatus) {
					FDatabaseManager.SessionManager.StatusMessage(StatusMsg, UserStatus);
				}

				protected internal void DoLogMessage ([In] string LogMsg) {
					FDatabaseManager.SessionManager.LogMessage(LogMsg);
				}

				protected internal virtual void DebuggerError ([In] string ErrorMsg) {
					// Always throws error 701 with the message set into the formatted text, so
					// callers never return normally from it.
					throw new EEDBException(701, Units.edbstring.FormatString("Debugger error (%s)", new string[] { ErrorMsg }));
				}

				protected internal void CheckDebugging () {
					// Guard used by every debugger control; it throws when no debug run is active.
					if (! FDebugging) DebuggerError("Debugger not active");
				}

				protected internal void DoDebugNotification (int SourceLine, object Exception, bool PauseOnException) {
					// Forwards the line, any exception and the pause flag to the session's debug
					// handler.
					FDatabaseManager.SessionManager.DebugNotification(SourceLine, Exception, PauseOnException);
				}

				protected internal void DoDebugCompletion (bool Stopped) {
					// The flag is cleared before the session is told, so a handler that queries
					// variables after completion sees the run as inactive.
					FDebugging = false;
					TEDBLocalSessionManager SessionManager;
					SessionManager = FDatabaseManager.SessionManager;
					SessionManager.DebugCompletion(Stopped);
				}

				/// <summary>
				/// Rebuilds the parameter list from the script's declared parameters in argument 0,
				/// in declaration order. The shared evaluator evaluates each token first, so its
				/// Value is current when it is added.
				/// </summary>
				protected internal void PrepareParams () {
					TEDBLocalExprEvaluator LocalExprEvaluator;
					int I;
					ParamValues.DeleteAll();
					LocalExprEvaluator = FDatabaseManager.SessionManager.Evaluator;
					{
						int LastIndex = FScript.Tokens.ArgumentTokens[0].NumArguments - 1;
						for (I = 0; I <= LastIndex; I ++) {
							LocalExprEvaluator.EvaluateNextToken(FScript.Tokens.ArgumentTokens[0].ArgumentTokens[I]);
							ParamValues.Add(FScript.Tokens.ArgumentTokens[0].ArgumentTokens[I].Value);
						}
					}
				}

				protected internal void StopEvaluation () {
					TEDBLocalExprEvaluator LocalExprEvaluator;
					LocalExprEvaluator = FDatabaseManager.SessionManager.Evaluator;
					// Sets esStop on whatever context the shared evaluator holds now.
					// EvaluateScript reads that state afterwards and treats the run as stopped.
					if (LocalExprEvaluator.Context != null) LocalExprEvaluator.Context.EvaluationState = 
							TEDBEvaluationState.esStop;
				}

				/// <summary>
				/// Returns true only if evaluation finished without esStop. Start status 0 is
				/// reported first. Status 2 is reported after a completed run and status 1 after a
				/// stopped or failed run. A failure is also passed to HandleException with code 361
				/// and then rethrown.
				/// </summary>
				protected internal bool EvaluateScript () {
					bool result;
					TEDBDatabaseScript Script;
					TEDBLocalSessionManager SessionManager, SessionManagerA;
					TEDBLocalExprEvaluator Evaluator;
					TEDBEvaluatorContext SavedContext;
					result = false;
					FElapsedTime = 0;
					FResultCursor = null;
					SessionManager = FDatabaseManager.SessionManager;
					SessionManager.ExecuteStatus(0, FScript, false, 0, false, 0);
					SessionManager.StartProgress();

					try {
						Script = FScript;
						Evaluator = FDatabaseManager.SessionManager.Evaluator;
						// Saves the evaluator's current context and installs this manager's
						// context; the outer finally restores it even if evaluation throws.
						SavedContext = Evaluator.NewContext(Context);
						try {
							if (FDebugThread != null) {
								// When debugging, every notification goes to the debug thread and
								// exceptions are reported as well, so the thread can pause on
								// them.
								Evaluator.Context.set_OnNotification(FDebugThread.Notification);
								Evaluator.Context.NotifyExceptions = true;
							}
							// Kept false until EvaluateRoutine returns, so the finally below does
							// not fetch a return cursor after an exception.
							result = false;
							try {
								Evaluator.EvaluateRoutine(Script.Tokens);
								result = (Evaluator.Context.EvaluationState != TEDBEvaluationState.esStop);
							} finally {
								// Argument 3 of the routine tokens is the return-cursor clause,
								// evaluated only for a run that was not stopped.
								if (result) FResultCursor = Evaluator.EvaluateReturnCursor(Script.Tokens.ArgumentTokens[3], 
									true);
							}
						} finally {
							Evaluator.RestoreContext(SavedContext);
						}
						SessionManagerA = FDatabaseManager.SessionManager;
						SessionManagerA.EndProgress();
						// The elapsed time is read only after EndProgress so that it covers the
						// whole run.
						FElapsedTime = SessionManagerA.TotalProgressTime;
						if (! result) SessionManagerA.ExecuteStatus(1, FScript, true, FElapsedTime, false, 0);
else SessionManagerA.ExecuteStatus(2, FScript, true, FElapsedTime, false, 0);
					} catch (System.Exception E) {
						// The failure path repeats the progress close-out and reports status 1
						// before the exception is handled and rethrown.
						SessionManager = FDatabaseManager.SessionManager;
						SessionManager.EndProgress();
						FElapsedTime = SessionManager.TotalProgressTime;
						SessionManager.ExecuteStatus(1, FScript, true, FElapsedTime, false, 0);
						SessionManager.HandleException(E, 361);
						throw;
					}
					return result;
				}

				protected internal void Reset () {
					// Halts and joins any debug thread before the script is freed, because that
					// thread may still be evaluating it.
					if (FDebugThread != null) {
						StopEvaluation();
						StopDebugThread();
					}
					object Script = FScript;
					Units.edbcommon.FreeAndNil (ref Script);
					FScript = Script as TEDBDatabaseScript;
				}

				// ===========================================================================
				// = Public Methods =
				// ===========================================================================
				public TEDBLocalScriptManager (TEDBLocalDatabaseManager DatabaseManagerToUse) {
					// The database manager must be assigned first because CreateParamValues reads
					// the session settings through it. The registrations made here are undone at
					// the start of Dispose.
					FDatabaseManager = DatabaseManagerToUse;
					FParamValues = CreateParamValues();
					FDatabaseManager.SessionManager.ScriptManagers.AddObject(this, false);
					FDatabaseManager.ScriptManagers.SetObject(this);
					// The script inherits the database's catalog and runs as the session's current
					// user.
					FScript = new TEDBDatabaseScript();
					FScript.Catalog = FDatabaseManager.Catalog;
					FScript.EffectiveUser = FDatabaseManager.SessionManager.CurrentUser;
					FContext = new TEDBEvaluatorContext();
					FContext.SetDatabaseManager(FDatabaseManager);
					// Binds the context's progress, status and log events to this instance, which
					// forwards them to the session manager.
					FContext.set_OnProgress(new TEDBProgressEvent(DoProgress));
					FContext.set_OnStatusMessage(new TEDBUserStatusMessageEvent(DoStatusMessage));
					FContext.set_OnLogMessage(new TEDBLogMessageEvent(DoLogMessage));
				}

				public override void Dispose () {
					// The Disposed_ guard makes repeated calls do nothing. The manager unregisters
					// first, then Reset stops debugging and frees the script before the context is
					// freed. On an error, code 362 is reported and the error rethrown, so
					// base.Dispose and the flag are skipped.
					if (! Disposed_) {
						FDatabaseManager.ScriptManagers.ClearObject(this);
						FDatabaseManager.SessionManager.ScriptManagers.RemoveObject(this, false);
						try {
							Reset();
							object EvaluatorContext = FContext;
							Units.edbcommon.FreeAndNil (ref EvaluatorContext);
							FContext = EvaluatorContext as TEDBEvaluatorContext;
						} catch (System.Exception E) {
							FDatabaseManager.SessionManager.HandleException(E, 362);
							throw;
						}
						base.Dispose();
						Disposed_ = true;
					}
				}

				[System.ComponentModel.Browsable(false)]
				public TEDBLocalDatabaseManager DatabaseManager {
					get {
						return FDatabaseManager;
					}
				}

				/// <summary>
				/// Assigning Expression marks the script not compiled. The catalog read lock is
				/// held across compile, parameter preparation and evaluator initialization. Unlock
				/// runs once Compile has returned, even if a later step fails.
				/// </summary>
				public void Prepare ([In] string ScriptToPrepare) {
					TEDBLocalExprEvaluator LocalExprEvaluator;
					TEDBEvaluatorContext SavedContext;
					TEDBDatabaseScript Script;
					Script = FScript;
					Script.Expression = ScriptToPrepare;
					FDatabaseManager.CatalogManager.BeginRead();
					try {
						Script.Compile();
						try {
							// Parameters are evaluated before this manager's context is swapped
							// in, so they use the evaluator's current context.
							PrepareParams();
							LocalExprEvaluator = FDatabaseManager.SessionManager.Evaluator;
							SavedContext = LocalExprEvaluator.NewContext(Context);
							try {
								LocalExprEvaluator.Initialize(Script.Tokens);
							} finally {
								LocalExprEvaluator.RestoreContext(SavedContext);
							}
						} finally {
							Script.Unlock();
						}
					} finally {
						FDatabaseManager.CatalogManager.EndRead();
					}
				}

				public override TEDBCursor Execute () {
					TEDBCursor result;
					// The success flag is not returned; a stopped run leaves the returned cursor
					// null.
					EvaluateScript();
					result = FResultCursor;
					return result;
				}

				public override bool SetBreakpoint (int LineNumber) {
					bool result;
					bool Status;
					Status = false;
					// Argument 5 of the routine tokens is the body block. The result is true only
					// if a token starts on that line; for example, a line with no statement
					// returns false and changes nothing.
					result = BlockBreakpoints(FScript.Tokens.ArgumentTokens[5], LineNumber, TEDBBreakpointAction.baSet, ref 
						Status);
					return result;
				}

				public override bool BreakpointSet (int LineNumber) {
					bool result;
					result = false;
					// The result variable doubles as the status output; the match flag is
					// discarded, so an unmatched line reads as not set.
					BlockBreakpoints(FScript.Tokens.ArgumentTokens[5], LineNumber, TEDBBreakpointAction.baStatus, ref 
						result);
					return result;
				}

				public override bool RemoveBreakpoint (int LineNumber) {
					bool result;
					bool Status;
					Status = false;
					result = BlockBreakpoints(FScript.Tokens.ArgumentTokens[5], LineNumber, TEDBBreakpointAction.baClear, ref 
						Status);
					return result;
				}

				public override void Debug () {
					// The thread starts evaluating at once, so breakpoints set before this call
					// already apply at the first statements.
					StartDebugThread();
				}

				public override TEDBCursor GetDebugCursor () {
					TEDBCursor result;
					// This is the same field that Execute returns: the cursor from the last run
					// that was not stopped.
					result = FResultCursor;
					return result;
				}

				public override void Pause () {
					CheckDebugging();
					// Only sets the paused flag; the thread blocks at its next notification.
					FDebugThread.Pause();
				}

				public override void StepOver () {
					CheckDebugging();
					// Signals once without clearing the paused flag, so evaluation runs to the
					// next notification and blocks again.
					FDebugThread.StepOver();
				}

				public override void StepInto () {
					CheckDebugging();
				}

				public override void Resume () {
					CheckDebugging();
					// Clears the paused flag and releases the thread, so it runs until the next
					// breakpoint or reported exception.
					FDebugThread.Continue();
				}

				public override void Stop () {
					CheckDebugging();
					// esStop is set before the thread is joined, so the evaluation winds down
					// instead of continuing after Notification returns.
					StopEvaluation();
					StopDebugThread();
				}

				/// <summary>
				/// Body argument 0 holds the declarations, and each declaration's argument 0 lists
				/// the names it declares. A cursor also adds the name of its statement from
				/// argument 1, so a cursor yields two names.
				/// </summary>
				public override void GetVariableNames (TEDBStringsList VariableNames) {
					TEDBExprToken TokenB;
					int I, J;
					CheckDebugging();
					VariableNames.Clear();
					{
						int LastDeclaration = FScript.Tokens.ArgumentTokens[5].ArgumentTokens[0].NumArguments - 1;
						for (I = 0; I <= LastDeclaration; I ++) {
							TokenB = FScript.Tokens.ArgumentTokens[5].ArgumentTokens[0].ArgumentTokens[I].ArgumentTokens[0];
							{
								int LastVariable = TokenB.NumArguments - 1;
								for (J = 0; J <= LastVariable; J ++) {
									VariableNames.Add(TokenB.ArgumentTokens[J].Name);
									if (TokenB.ArgumentTokens[J].TokenType == TEDBTokenType.ttCURSOR) VariableNames.Add(TokenB.ArgumentTokens[J]
												.ArgumentTokens[1].Name);
								} // for
							}
						} // for
					}
				}

				public override TEDBVariableData GetVariableData ([In] 
					string VariableName) {
					TEDBVariableData result;
					TEDBExprToken TokenB;
					int I, J;
					// Every field of the returned struct is filled first. A name that is not
					// found, or a call made while not debugging, returns VariableType -1 with
					// empty values.
					result.Name = "";
					result.VariableType = - 1;
					result.Line = 0;
					result.Column = 0;
					result.DataType = "";
					result.Count = 0;
					result.Value = "";
					// The search goes on after a match, so a later declaration with the same name
					// overwrites an earlier one.
					if (FDebugging) {
						{
							int LastDeclaration = FScript.Tokens.ArgumentTokens[5].ArgumentTokens[0].NumArguments - 1;
							for (I = 0; I <= LastDeclaration; I ++) {
								TokenB = FScript.Tokens.ArgumentTokens[5].ArgumentTokens[0].ArgumentTokens[I].ArgumentTokens[0];
								{
									int LastVariable = TokenB.NumArguments - 1;
									for (J = 0; J <= LastVariable; J ++) {
										switch (TokenB.ArgumentTokens[J].TokenType) {
											case TEDBTokenType.ttARRAY:
												if (Units.edbstring.SameString(VariableName, TokenB.ArgumentTokens[J].Name)) {
													{
														result.Name = TokenB.ArgumentTokens[J].Name;
														// The type codes used here are: 0 scalar variable, 1
														// array, 2 row variable, 3 cursor, 4 statement,
														// including a cursor's statement.
														result.VariableType = 1;
														result.Line = TokenB.ArgumentTokens[J].Line;
														result.Column = TokenB.ArgumentTokens[J].Col;
														result.DataType = Units.edbtypefunc.DataTypeToSQLString(TokenB.ArgumentTokens[J].DataType, TokenB.ArgumentTokens[
															J].SubType, TokenB.ArgumentTokens[J].Length, TokenB.ArgumentTokens[J].Scale);
														result.Count = ((TEDBArrayValuesValue)TokenB.ArgumentTokens[J].Value).Cardinality;
														result.Value = "[";
														{
															// Array elements are indexed from 1 to Cardinality;
															// for example, elements 1, null and 3 render as [1,
															// NULL, 3].
															int LastElement = ((TEDBArrayValuesValue)TokenB.ArgumentTokens[J].Value).Cardinality;
															for (int K = 1; K <= LastElement; K ++) {
																if (K > 1) result.Value = result.Value + ", ";
																if (((TEDBArrayValuesValue)TokenB.ArgumentTokens[J].Value)[K].Null) result.Value = result.Value + "NULL";
																else result.Value = result.Value + ((TEDBArrayValuesValue)TokenB.ArgumentTokens[J].Value)[K].AsString;
															} // for
														}
														result.Value = result.Value + "]";
													}
												}
												break;

											case TEDBTokenType.ttCURSOR:
												if (Units.edbstring.SameString(VariableName, TokenB.ArgumentTokens[J].Name)) {
													{
														result.Name = TokenB.ArgumentTokens[J].Name;
														result.VariableType = 3;
														result.Line = TokenB.ArgumentTokens[J].Line;
														result.Column = TokenB.ArgumentTokens[J].Col;
														result.DataType = "";
														result.Count = 0;
														// A cursor's statement is its argument 1. "Not
														// Prepared" is shown when no statement manager
														// exists, and "Not Open" when there is no result
														// cursor yet. Otherwise the text gives the row count
														// and the Sensitive, BOF and EOF flags.
														if (((TEDBStatementValue)TokenB.ArgumentTokens[J].ArgumentTokens[1].Value).StatementManager == 
															null) result.Value = "Not Prepared";
else if (((TEDBStatementValue)TokenB.ArgumentTokens[J].ArgumentTokens[1].Value).ResultCursor == null) result.Value = 
																"Not Open";
else {
															result.Count = ((TEDBStatementValue)TokenB.ArgumentTokens[J].ArgumentTokens[1].Value).ResultCursor.RowCount;
															result.Value = "Sensitive=" + Units.edbstring.BooleanToSQLStr(((TEDBStatementValue)TokenB.ArgumentTokens[J].ArgumentTokens[
																1].Value).StatementManager.LiveResult) + ", " + "BOF" + "=" + Units.edbstring.BooleanToSQLStr(
																((TEDBStatementValue)TokenB.ArgumentTokens[J].ArgumentTokens[1].Value).ResultCursor.BoF) + 
																", " + "EOF" + "=" + Units.edbstring.BooleanToSQLStr(((TEDBStatementValue)TokenB.ArgumentTokens[J].ArgumentTokens[
																1].Value).ResultCursor.EoF);
														}
													}
												} else if (Units.edbstring.SameString(VariableName, TokenB.ArgumentTokens[J].ArgumentTokens[1].Name)) {
														// The name matched the cursor's statement, so the
														// statement's own affected row count and SQL text
														// are reported.
														result.Name = TokenB.ArgumentTokens[J].ArgumentTokens[1].Name;
														result.VariableType = 4;
														result.Line = TokenB.ArgumentTokens[J].ArgumentTokens[1].Line;
														result.Column = TokenB.ArgumentTokens[J].ArgumentTokens[1].Col;
														result.DataType = "";
														result.Count = 0;
														if (((TEDBStatementValue)TokenB.ArgumentTokens[J].ArgumentTokens[1].Value).StatementManager ==
															null) result.Value = "Not Prepared";
else {
															result.Count = ((TEDBStatementValue)TokenB.ArgumentTokens[J].ArgumentTokens[1].Value).StatementManager.AffectedRowCount;
															result.Value = ((TEDBStatementValue)TokenB.ArgumentTokens[J].ArgumentTokens[1].Value).StatementManager.Statement.Expression;
														}
													}
												break;

											case TEDBTokenType.ttSTATEMENT:
												if (Units.edbstring.SameString(VariableName, TokenB.ArgumentTokens[J].Name)) {
													{
														result.Name = TokenB.ArgumentTokens[J].Name;
														result.VariableType = 4;
														result.Line = TokenB.ArgumentTokens[J].Line;
														result.Column = TokenB.ArgumentTokens[J].Col;
														result.DataType = "";
														result.Count = 0;
														// For a standalone statement, CR-LF pairs in the SQL
														// text are replaced by spaces so the value is a
														// single line.
														if (((TEDBStatementValue)TokenB.ArgumentTokens[J].Value).StatementManager == null) result.Value = "Not Prepared";
														else {
															result.Count = ((TEDBStatementValue)TokenB.ArgumentTokens[J].Value).StatementManager.AffectedRowCount;
															result.Value = Units.edbstring.ReplaceString(((TEDBStatementValue)TokenB.ArgumentTokens[J].Value).StatementManager.Statement.Expression, "\r\n", " ", false);
														}
													}
												}
												break;

											case TEDBTokenType.ttVARIABLE:
												if (Units.edbstring.SameString(VariableName, TokenB.ArgumentTokens[J].Name)) {
													{
														result.Name = TokenB.ArgumentTokens[J].Name;
														result.VariableType = 0;
														result.Line = TokenB.ArgumentTokens[J].Line;
														result.Column = TokenB.ArgumentTokens[J].Col;
														result.DataType = Units.edbtypefunc.DataTypeToSQLString(TokenB.ArgumentTokens[J].DataType, TokenB.ArgumentTokens[
															J].SubType, TokenB.ArgumentTokens[J].Length, TokenB.ArgumentTokens[J].Scale);
														result.Count = 0;
														// A null scalar is shown as NULL rather than as its
														// string form.
														if (TokenB.ArgumentTokens[J].Value.Null) result.Value = "NULL";
														else result.Value = TokenB.ArgumentTokens[J].Value.AsString;
													}
												}
												break;

											case TEDBTokenType.ttROWVARIABLE:
												if (Units.edbstring.SameString(VariableName, TokenB.ArgumentTokens[J].Name)) {
													{
														// Row variables report only their name and position;
														// their value stays empty.
														result.Name = TokenB.ArgumentTokens[J].Name;
														result.VariableType = 2;
														result.Line = TokenB.ArgumentTokens[J].Line;
														result.Column = TokenB.ArgumentTokens[J].Col;
														result.DataType = "";
														result.Count = 0;
													}
												}
												break;
										} // switch
									} // for
								}
							} // for
						}
					}
					return result;
				}
			}

			[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
			public class TEDBDatabaseScript: TEDBScriptRoutine {

				// ===========================================================================
				// = Methods =
				protected internal override TEDBExprToken Parse () {
					TEDBExprToken result;
					TEDBExprParser ExprParser;
					// Uses the catalog configuration's parser, bound to this script, and allows
					// database use, schema and table qualifiers and a returned cursor, and checks
					// the end of the routine.
					ExprParser = Catalog.Config.Parser;
					ExprParser.Initialize(this);
					result = ExprParser.ParseScriptRoutine(TEDBParseOptions.poAllowDatabaseUse | TEDBParseOptions.poAllowSchemaQualifier | 
						TEDBParseOptions.poAllowTableQualifier | TEDBParseOptions.poAllowCursorReturn | TEDBParseOptions.poCheckEndRoutine);
					return result;
				}

				protected internal override void ExpressionChanged () {
					// Changing the text clears Compiled, so the new expression is not treated as
					// already compiled.
					Compiled = false;
				}

				public TEDBDatabaseScript (TEDBConfigObject ParentObject) : base(ParentObject) {
				}
				public TEDBDatabaseScript () {
				}

			}

			[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
			public class TEDBScriptDebugThread: TEDBThread {

				/// <summary>
				/// Manager whose EvaluateScript this thread runs and to which completion is
				/// reported.
				/// </summary>
				internal TEDBLocalScriptManager FScriptManager;

				/// <summary>
				/// Blocks Notification while the run is paused; StepOver, Continue and Stop each
				/// signal it.
				/// </summary>
				internal TEDBEvent FEvent;

				/// <summary>
				/// Once true, every notification blocks until Continue clears it, which is how
				/// single stepping works.
				/// </summary>
				internal bool FPaused;

				/// <summary>
				/// Once true, Notification returns at once, so a stopped run is never blocked
				/// again.
				/// </summary>
				internal bool FStopped;

				/// <summary>
				/// Runs on this thread inside evaluation. It does nothing after a stop or when the
				/// session has no debug handler. It pauses when already paused, at a breakpoint
				/// token, or at an exception the manager wants reported, and then waits for the
				/// event.
				/// </summary>
				protected internal void Notification (TEDBExprToken Token, object Exception) {
					if (! FStopped) {
						if (FScriptManager.DatabaseManager.SessionManager.get_OnDebugNotification() != null) {
							if ((FPaused || Token.Breakpoint) || ((Exception != null) && FScriptManager.WantDebugExceptions)) {
								FPaused = true;
								FScriptManager.DoDebugNotification(Token.Line, Exception, true);
								FEvent.WaitFor(unchecked((uint)(-1)));
							}
						}
					}
				}

				protected internal override void Execute () {
					try {
						try {
							// A false return means the evaluation ended in esStop, which counts as
							// stopped.
							FStopped = ! FScriptManager.EvaluateScript();
						} catch (System.Exception E) {
							FStopped = true;
							// When exceptions were not being reported during the run, an engine
							// exception is reported once here with its error line and without
							// pausing.
							if ((! FScriptManager.WantDebugExceptions) && (E as EEDBException) != null) FScriptManager.DoDebugNotification
									((E as EEDBException).ErrorLine, E, false);
						}
					} finally {
						// Completion is always reported, with FStopped telling the session whether
						// the run ended early.
						FScriptManager.DoDebugCompletion(FStopped);
					}
				}

				public TEDBScriptDebugThread (TEDBLocalScriptManager ScriptManagerToUse) : 
						base(TEDBThreadPriority.tpLower) {
					// The fields are assigned before Start because the thread runs Execute, which
					// uses both of them, as soon as it starts.
					FScriptManager = ScriptManagerToUse;
					FEvent = new TEDBEvent();
					Start();
				}

				public override void Dispose () {
					if (! Disposed_) {
						// Frees the event before the base thread cleanup; the Disposed_ guard
						// makes repeated calls do nothing.
						object Event = FEvent;
						Units.edbcommon.FreeAndNil (ref Event);
						FEvent = Event as TEDBEvent;
						base.Dispose();
						Disposed_ = true;
					}
				}

				[System.ComponentModel.Browsable(false)]
				public TEDBLocalScriptManager ScriptManager {
					get {
						return FScriptManager;
					}
				}

				[System.ComponentModel.Browsable(false)]
				public bool Paused {
					get {
						return FPaused;
					}
				}

				public void Pause () {
					FPaused = true;
				}

				public void StepOver () {
					FEvent.Signal();
				}

				public void Continue () {
					FPaused = false;
					FEvent.Signal();
				}

				public void Stop () {
					// Marking the run stopped and paused, then signalling, releases a Notification
					// that is waiting, and later notifications return without blocking.
					FStopped = true;
					FPaused = true;
					FEvent.Signal();
				}
			}

		}

	}

}
