/*
 * Runs database scripts for the local engine and supplies the small types around them. A
 * TEDBLocalScriptManager registers itself with its database manager and owns one
 * TEDBDatabaseScript tied to the manager's catalog and the session's current user. Prepare
 * compiles the script text under a catalog read lock and fills ParamValues. Execute evaluates the
 * compiled tokens, forwarding progress, status and log events to the session manager, and returns
 * any result cursor. Dispose unregisters the manager and frees the script. TEDBBackup and TEDBLock
 * only hold values, and TEDBLocalLogManager resolves its log file against the session's
 * configuration path.
 */
using System;
using System.ComponentModel;
using edbcommon;
using edbconfig;
using edbcursor;
using edbexpr;
using edbfilemgr;
using edblockmgr;
using edblogmgr;
using edbparam;
using edbscriptmgr;
using edbsessionmgr;

namespace edblocal
{
	/// <summary>
	///  Local script manager that overrides some of the native methods from TEDBScriptManager.
	/// </summary>
	public class TEDBLocalScriptManager : TEDBScriptManager
	{
		/// <summary>
		/// Execute the given script from the calling client and return the value
		/// of the script (if any) back to the client.
		/// </summary>
		public override TEDBCursor Execute()
		{
			// Stays null when the script has no return token, so the caller gets no cursor.
			TEDBCursor Execute_result = null;
			// Elapsed time is reset and start status code 0 is reported before progress tracking
			// begins.
			FElapsedTime = 0;
			FDatabaseManager.SessionManager.ExecuteStatus(0, FScript, false, 0, false, 0);
			FDatabaseManager.SessionManager.StartProgress();
			try
			{
				TEDBDatabaseScript Script = FScript;
				{
					TEDBDatabaseEvaluator tempVar = FDatabaseManager.Evaluator;
					// StartContext is paired with EndContext in the finally below, so the
					// evaluator context is closed even when evaluation throws.
					tempVar.StartContext();
					try
					{
						{
							TEDBDatabaseEvaluator evaluator = FDatabaseManager.Evaluator;
							// Routes evaluator callbacks to the session manager through
							// DoProgress, DoStatusMessage and DoLogMessage. Aborted is then
							// cleared so an abort left from an earlier run does not stop this one.
							evaluator.Context.OnProgress = new TEDBProgressEvent(DoProgress);
							evaluator.Context.OnStatusMessage = new TEDBStatusMessageEvent(DoStatusMessage);
							evaluator.Context.OnLogMessage = new TEDBLogMessageEvent(DoLogMessage);
							evaluator.Context.Aborted = false;
							// Argument token 3 holds the script's return statement, and it is
							// evaluated before the routine body.
							evaluator.EvaluateReturnStatement(Script.Tokens.ArgumentTokens[3], false);
							evaluator.EvaluateRoutine(Script.Tokens);
							// A return token's value is taken as a TEDBStatementValue, and its
							// result cursor becomes the method result.
							if (Script.Tokens.ArgumentTokens[3] != null)
							{
								TEDBStatementValue StatementResult = Script.Tokens.ArgumentTokens[3].Value as TEDBStatementValue;
								Execute_result = StatementResult.ResultCursor;
								StatementResult.FreeResultCursor(false);
							}
						}
					}
					finally
					{
						TEDBDatabaseEvaluator tempVar2 = FDatabaseManager.Evaluator;
						tempVar2.EndContext();
					}
				}
				// On success, progress ends, the session's total progress time is saved for
				// GetElapsedTime, and status code 2 is reported.
				TEDBLocalSessionManager SessionManager = FDatabaseManager.SessionManager;
				SessionManager.EndProgress();
				FElapsedTime = SessionManager.TotalProgressTime;
				SessionManager.ExecuteStatus(2, FScript, true, FElapsedTime, false, 0);
			}
			catch (System.Exception E)
			{
				// The failure path mirrors the success path but reports status code 1. It hands
				// the exception to HandleException with code 361, then rethrows so the caller
				// still sees the original exception.
				TEDBLocalSessionManager SessionManager = FDatabaseManager.SessionManager;
				SessionManager.EndProgress();
				FElapsedTime = SessionManager.TotalProgressTime;
				SessionManager.ExecuteStatus(1, FScript, true, FElapsedTime, false, 0);
				SessionManager.HandleException(E, 361);
				throw;
			}
			return Execute_result;
		}
		protected internal TEDBDatabaseScript Script
		{
			get
			{
				return FScript;
			}
		}
		internal TEDBLocalDatabaseManager FDatabaseManager;
		internal TEDBDatabaseScript FScript;
		internal uint FElapsedTime;
		internal void PrepareParams(TEDBExprToken ParamsToken)
		{
			ParamValues.DeleteAll();
			for (int I = 0; I <= ParamsToken.NumArguments - 1; I++)
			{
				FDatabaseManager.Evaluator.EvaluateNextToken(ParamsToken.ArgumentTokens[I]);
				ParamValues.Add(ParamsToken.ArgumentTokens[I].Value);
			}
		}
		protected internal override TEDBParamValues CreateParamValues()
		{
			// Parameter values are created as the referenced kind for this manager.
			TEDBParamValues Result = new TEDBReferencedParamValues();
			return Result;
		}
		protected internal override uint GetElapsedTime()
		{
			return FElapsedTime;
		}
		protected internal void DoProgress(int PercentDone, ref bool Continue)
		{
			// Continue takes SetProgress's return value, which lets the session manager stop a
			// running script.
			Continue = FDatabaseManager.SessionManager.SetProgress(PercentDone);
		}
		protected internal void DoStatusMessage(string StatusMsg)
		{
			FDatabaseManager.SessionManager.StatusMessage(StatusMsg);
		}
		protected internal void DoLogMessage(string LogMsg)
		{
			FDatabaseManager.SessionManager.LogMessage(LogMsg);
		}

        public TEDBLocalScriptManager(TEDBLocalDatabaseManager DatabaseManagerToUse)
        {
            // Registration in Scripts is undone in Dispose. The new script starts with its
            // original and current catalog both set to the manager's catalog and runs as the
            // session's current user.
            FDatabaseManager = DatabaseManagerToUse;
            FDatabaseManager.Scripts.AddObject(this);
            FScript = new TEDBDatabaseScript();
            FScript.OriginalCatalog = FDatabaseManager.Catalog;
            FScript.Catalog = FDatabaseManager.Catalog;
            FScript.EffectiveUser = FDatabaseManager.SessionManager.CurrentUser;
        }

        public TEDBLocalScriptManager()
        {
        }

		public override void Dispose()
		{
			// The Disposed_ flag makes repeated Dispose calls do nothing.
			if (!Disposed_)
			{
				FDatabaseManager.Scripts.RemoveObject(this);
				try
				{
					// FreeAndNil takes an object by ref, so the script goes through an object
					// variable and the result is cast back into FScript.
					object TempObject = FScript;
					edbcommon.Units.edbcommon.FreeAndNil(ref TempObject);
					FScript = TempObject as TEDBDatabaseScript;
				}
				catch (System.Exception E)
				{
					// If freeing fails, the error is reported with code 362 and rethrown, so
					// base.Dispose and the Disposed_ flag are skipped.
					FDatabaseManager.SessionManager.HandleException(E, 362);
					throw;
				}
				base.Dispose();
				Disposed_ = true;
			}
		}
		public void Prepare(string ScriptToPrepare)
		{
			TEDBDatabaseScript Script = FScript;
			Script.Expression = ScriptToPrepare;
			// The catalog read lock covers compiling, parameter evaluation and evaluator
			// initialization. The inner finally unlocks the script even if one of those steps
			// throws.
			FDatabaseManager.CatalogManager.BeginRead();
			try
			{
				Script.Compile();
				try
				{
					// Argument token 0 of the compiled script holds its parameter list.
					PrepareParams(Script.Tokens.ArgumentTokens[0]);
					FDatabaseManager.Evaluator.Initialize(Script.Tokens);
				}
				finally
				{
					((TEDBJobRoutine)Script).Unlock();
				}
			}
			finally
			{
				FDatabaseManager.CatalogManager.EndRead();
			}
		}
		[Browsable(false)]
		public TEDBLocalDatabaseManager DatabaseManager
		{
			get
			{
				return FDatabaseManager;
			}
		}
	}

	/// <summary>
	///  Native script class which prepares and parses script expressions.
	/// </summary>
	public class TEDBDatabaseScript : TEDBScriptRoutine
	{

        public TEDBDatabaseScript(TEDBConfigObject ParentObject)
            : base(ParentObject)
		{
		}
		protected internal override TEDBExprToken Parse()
		{
			TEDBExprToken Parse_result;
			// Uses the catalog configuration's parser, first initialized with this routine. The
			// options permit database use, schema and table qualifiers, and returning a cursor.
			TEDBExprParser Parser = Catalog.Config.Parser;
			Parser.Initialize(this);
            Parse_result = Parser.ParseScriptRoutine(
                TEDBParseOptions.poAllowDatabaseUse | TEDBParseOptions.poAllowSchemaQualifier | TEDBParseOptions.poAllowTableQualifier |
                TEDBParseOptions.poAllowCursorReturn
                );
			return Parse_result;
		}
		protected internal override void ExpressionChanged()
		{
			// Marks the script as not compiled whenever its expression changes.
			Compiled = false;
		}

        public TEDBDatabaseScript()
		{
		}
	}

	/// <summary>
	///  Represents the properties and fields of a database backup file.
	/// </summary>
	public class TEDBBackup
	{
		internal string FName;
		internal string FDescription;
		internal string FDatabaseName;
		internal string FDatabasePath;
		/// <summary>
		/// Stored as a raw long, and no date conversion happens in this class.
		/// </summary>
		internal long FCreatedOn;
		internal string FCreatedBy;
		internal int FCompressionLevel;
		internal long FSize;
		internal bool FIncludesCatalog;
		/// <summary>
		/// NumTables is set on its own and is not derived from the length of FTables. Tables has no
		/// setter, so FTables is only assigned inside the assembly.
		/// </summary>
		internal int FNumTables;
		internal string[] FTables;

        [Browsable(false)]
		public string Name
		{
			get
			{
				return FName;
			}
			set
			{
				FName = value;
			}
		}
		[Browsable(false)]
		public string Description
		{
			get
			{
				return FDescription;
			}
			set
			{
				FDescription = value;
			}
		}
		[Browsable(false)]
		public string DatabaseName
		{
			get
			{
				return FDatabaseName;
			}
			set
			{
				FDatabaseName = value;
			}
		}
		[Browsable(false)]
		public string DatabasePath
		{
			get
			{
				return FDatabasePath;
			}
			set
			{
				FDatabasePath = value;
			}
		}
		[Browsable(false)]
		public long CreatedOn
		{
			get
			{
				return FCreatedOn;
			}
			set
			{
				FCreatedOn = value;
			}
		}
		[Browsable(false)]
		public string CreatedBy
		{
			get
			{
				return FCreatedBy;
			}
			set
			{
				FCreatedBy = value;
			}
		}
		[Browsable(false)]
		public int CompressionLevel
		{
			get
			{
				return FCompressionLevel;
			}
			set
			{
				FCompressionLevel = value;
			}
		}
		[Browsable(false)]
		public long Size
		{
			get
			{
				return FSize;
			}
			set
			{
				FSize = value;
			}
		}
		[Browsable(false)]
		public bool IncludesCatalog
		{
			get
			{
				return FIncludesCatalog;
			}
			set
			{
				FIncludesCatalog = value;
			}
		}
		[Browsable(false)]
		public int NumTables
		{
			get
			{
				return FNumTables;
			}
			set
			{
				FNumTables = value;
			}
		}
		[Browsable(false)]
		public string[] Tables
		{
			get
			{
				return FTables;
			}
		}
    }

	/// <summary>
	///  Represents the properties and fields of a database lock.
	/// </summary>
	public class TEDBLock
	{
		internal string FDatabaseName;
		internal string FObjectName;
		internal string FObjectType;
		/// <summary>
		/// LockType and Number are plain integers that this class does not interpret.
		/// </summary>
		internal int FLockType;
		internal int FNumber;

        [Browsable(false)]
		public string DatabaseName
		{
			get
			{
				return FDatabaseName;
			}
			set
			{
				FDatabaseName = value;
			}
		}
		[Browsable(false)]
		public string ObjectName
		{
			get
			{
				return FObjectName;
			}
			set
			{
				FObjectName = value;
			}
		}
		[Browsable(false)]
		public string ObjectType
		{
			get
			{
				return FObjectType;
			}
			set
			{
				FObjectType = value;
			}
		}
		[Browsable(false)]
		public int LockType
		{
			get
			{
				return FLockType;
			}
			set
			{
				FLockType = value;
			}
		}
		[Browsable(false)]
		public int Number
		{
			get
			{
				return FNumber;
			}
			set
			{
				FNumber = value;
			}
		}
    }
    /// <summary>
	/// Local version of the log manager, which resolves the log file name
	/// against the configuration path of the session manager.
	/// </summary>
	public class TEDBLocalLogManager : TEDBLogManager
	{
		/// <summary>
		/// Used only to supply the configuration path for the log file name.
		/// </summary>
		internal TEDBLocalSessionManager FSessionManager;

        public TEDBLocalLogManager(TEDBLog LogToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse, TEDBLocalSessionManager SessionManagerToUse)
            : base(LogToManage, LockManagerToUse, FileManagerToUse)
		{
			FSessionManager = SessionManagerToUse;
		}
		protected internal override string GetFullFileName()
		{
			// A trailing backslash is ensured on the path before FileName is appended. For
			// example, path C:\data and FileName x.log give C:\data\x.log.
			return edbfilemgr.Units.edbfilemgr.IncludeTrailingBackslash(FSessionManager.Config.Path) + FileName;
		}

        public TEDBLocalLogManager(TEDBLog LogToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse)
            : base(LogToManage, LockManagerToUse, FileManagerToUse)
        {
        }

        public TEDBLocalLogManager()
        {
        }
    }
}
