/*
 * Runs stored routines and manages the per-database objects around them. TEDBLocalProcedureManager
 * opens a routine through the database manager in Prepare and fills ParamValues from the routine's
 * argument tokens. Execute then runs the routine as the system user with its own evaluator
 * context, either through the expression evaluator or through an external module, and returns a
 * cursor. TEDBRoutineManager compiles and initializes a routine when opened and undoes that when
 * closed, while TEDBCatalogManager and TEDBDatabaseLockManager build file paths and supply
 * settings from the database and session managers. TEDBSchemaObjectManagers keeps managers in a
 * handle table linked to each schema object through its ManagerHandle, creating them on demand and
 * freeing unused ones. Prepare must run before Execute, GetResultValue or the Params methods,
 * since all of them read FRoutineManager.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine.Units;
using System;
using System.Data.Common;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace Evberel.TelriTia.Data.Engine
{
	using System.ComponentModel;
	
	/// <summary>
	/// Values of TEDBRoutine.ImplementationType: a routine written in SQL, or one implemented by
	/// an external module.
	/// </summary>
	public static class TEDBRoutineImplType
	{
		/// <summary>
		/// Execute, InternalOpen and InternalClose compare Routine.ImplementationType against these
		/// two values. With any other value Execute runs no routine body but still evaluates the
		/// return cursor, and open and close skip the compile and module steps.
		/// </summary>
		public const int rtEDBImpl = 0;
		public const int rtEXTImpl = 1;
	}

	/// <summary>
	/// Runs one routine for a database manager; the constructor registers it with the session and
	/// database lists and Dispose unregisters it.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
	public class TEDBLocalProcedureManager : TEDBProcedureManager
	{
		/// <summary>
		/// Owning database manager; every session, evaluator, catalog and OpenRoutine access goes
		/// through it.
		/// </summary>
		internal TEDBLocalDatabaseManager FDatabaseManager;
		/// <summary>
		/// Set by Prepare and cleared by Reset, so it is null before Prepare and after Reset.
		/// </summary>
		internal TEDBRoutineManager FRoutineManager;
		/// <summary>
		/// Execute passes the negation of this flag as the second argument of EvaluateReturnCursor.
		/// </summary>
		internal bool FFreeReturnCursorStatement;
		internal string FResultCursorName;
		/// <summary>
		/// Created in the constructor with progress, status and log callbacks that forward to the
		/// session manager. Execute installs it on the shared evaluator for the call, and Dispose
		/// frees it.
		/// </summary>
		internal TEDBEvaluatorContext FContext;
		/// <summary>
		/// Set to 0 at the start of each Execute and later taken from the session's
		/// TotalProgressTime, but only when FInRoutine is false.
		/// </summary>
		internal uint FElapsedTime;
		/// <summary>
		/// When true, Execute skips the session's progress start and end and its status reports, so
		/// FElapsedTime stays 0.
		/// </summary>
		internal bool FInRoutine;
		
		internal TEDBCatalog GetCatalog()
		{
			TEDBCatalog RESULT = FDatabaseManager.Catalog;
			return RESULT;
		}
		
		protected internal TEDBEvaluatorContext Context
		{
			get
			{
				TEDBEvaluatorContext RESULT = FContext;
				return RESULT;
			}
		}
		
		protected internal bool InRoutine
		{
			get
			{
				bool RESULT = FInRoutine;
				return RESULT;
			}
			set
			{
				FInRoutine = value;
			}
		}
		
		/// <summary>
		/// Called from the constructor to create FParamValues; the values are built with the
		/// session's character set setting.
		/// </summary>
		protected internal override TEDBParamValues CreateParamValues()
		{
			TEDBParamValues RESULT = new TEDBReferencedParamValues(FDatabaseManager.SessionManager.Settings.CharacterSet);
			return RESULT;
		}
		
		protected internal override uint GetElapsedTime()
		{
			uint RESULT = FElapsedTime;
			return RESULT;
		}
		
		/// <summary>
		/// Hooked to the context's progress event; the session manager's SetProgress return value
		/// becomes Continue, so the session decides whether work goes on.
		/// </summary>
		protected internal void DoProgress(int PercentDone, ref bool Continue)
		{
			Continue = FDatabaseManager.SessionManager.SetProgress(PercentDone);
		}
		
		/// <summary>
		/// This and DoLogMessage are the status and log handlers bound to FContext; they pass the
		/// text straight to the session manager.
		/// </summary>
		protected internal void DoStatusMessage([In] string StatusMsg, bool UserStatus = false)
		{
			FDatabaseManager.SessionManager.StatusMessage(StatusMsg, UserStatus);
		}
		
		protected internal void DoLogMessage([In] string LogMsg)
		{
			FDatabaseManager.SessionManager.LogMessage(LogMsg);
		}
		
		/// <summary>
		/// Clears and rebuilds ParamValues from the routine definition. Argument token 0 holds the
		/// declared parameters; each one is evaluated and its Value added in order. If argument
		/// token 2 exists, its first child is evaluated and appended last. For example, two
		/// parameters plus a result give three entries: param 0, param 1, result.
		/// </summary>
		protected internal void PrepareParams()
		{
			ParamValues.DeleteAll();
			int I = 0, Loop;
			TEDBExprToken ProcArgsToken;
			int Loop2;
			TEDBLocalExprEvaluator Ev;
			// Dereferences FRoutineManager, so Prepare must have set it.
			TEDBUserRoutine Proc = FRoutineManager.Routine.Definition;
			ProcArgsToken = Proc.Tokens.ArgumentTokens[0];
			Ev = FDatabaseManager.SessionManager.Evaluator;
			for (Loop2 = ProcArgsToken.NumArguments - 1, Loop = I; Loop <= Loop2; Loop++) 
			{
				Ev.EvaluateNextToken(ProcArgsToken.ArgumentTokens[Loop]);
				ParamValues.Add(ProcArgsToken.ArgumentTokens[Loop].Value);
			}
			// Argument token 2 is the token GetResultValue reads; routines without it add no
			// trailing entry.
			if (Proc.Tokens.ArgumentTokens[2] != null) {
				TEDBExprToken ResultArgToken = Proc.Tokens.ArgumentTokens[2];
				TEDBLocalExprEvaluator Ev2 = FDatabaseManager.SessionManager.Evaluator;
				Ev2.EvaluateNextToken(ResultArgToken.ArgumentTokens[0]);
				ParamValues.Add(ResultArgToken.ArgumentTokens[0].Value);
			}
		}
		
		/// <summary>
		/// Uses the same layout as PrepareParams but evaluates nothing. It copies the tokens'
		/// current Values, so it reflects whatever the evaluator, PushParams or PopParams last left
		/// in them.
		/// </summary>
		protected internal void AddParams()
		{
			ParamValues.DeleteAll();
			int Loop2, Loop;
			TEDBExprToken ProcArgsToken;
			TEDBUserRoutine Proc = FRoutineManager.Routine.Definition;
			ProcArgsToken = Proc.Tokens.ArgumentTokens[0];
			TEDBLocalExprEvaluator Ev = FDatabaseManager.SessionManager.Evaluator;
			for (Loop2 = ProcArgsToken.NumArguments - 1, Loop = 0; Loop <= Loop2; Loop++) 
			{
				ParamValues.Add(ProcArgsToken.ArgumentTokens[Loop].Value);
			}
			if (Proc.Tokens.ArgumentTokens[2] != null) {
				TEDBExprToken ResultArgToken = Proc.Tokens.ArgumentTokens[2];
				TEDBLocalExprEvaluator Ev2 = FDatabaseManager.SessionManager.Evaluator;
				ParamValues.Add(ResultArgToken.ArgumentTokens[0].Value);
			}
		}
		
		/// <summary>
		/// For each declared parameter that meets the condition below, saves the token's current
		/// value on the evaluator stack. It then evaluates every parameter, evaluates and nulls the
		/// result slot, and rebuilds ParamValues. PopParams restores the saved values under the
		/// same condition, so the two must be paired with the same ParamsToken.
		/// </summary>
		protected internal void PushParams(TEDBExprToken ParamsToken)
		{
			int Loop;
			TEDBExprToken ProcArgsToken;
			int Loop4;
			TEDBLocalExprEvaluator Ev;
			TEDBUserRoutine Proc = FRoutineManager.Routine.Definition;
			ProcArgsToken = Proc.Tokens.ArgumentTokens[0];
			Ev = FDatabaseManager.SessionManager.Evaluator;
			Loop4 = ProcArgsToken.NumArguments - 1;
			for (Loop = 0; Loop <= Loop4; Loop++) 
			{
				// No push happens for INPUTOUTPUT parameters, for indexes at or past ParamsToken's
				// argument count, or when the caller's argument has this very parameter token as
				// its SourceToken. The count test comes before the ParamsToken index, so
				// short-circuiting keeps that index in range. For example, with three declared
				// parameters and two caller arguments, index 2 is never pushed.
				if (ProcArgsToken.ArgumentTokens[Loop].TokenOperator != TEDBTokenOperator.toINPUTOUTPUT && Loop < ParamsToken.NumArguments && !object.Equals(ProcArgsToken.ArgumentTokens[Loop], ParamsToken.ArgumentTokens[Loop].SourceToken))
				{
					Ev.PushValue(ProcArgsToken.ArgumentTokens[Loop]);
				}
				// Runs for every parameter, whether or not its value was pushed.
				Ev.EvaluateNextToken(ProcArgsToken.ArgumentTokens[Loop]);
			}
			if (Proc.Tokens.ArgumentTokens[2] != null) {
				TEDBExprToken ResultArgToken = Proc.Tokens.ArgumentTokens[2];
				TEDBLocalExprEvaluator Ev2 = FDatabaseManager.SessionManager.Evaluator;
				Ev2.EvaluateNextToken(ResultArgToken.ArgumentTokens[0]);
				// After evaluation the result value is set to null, so it stays null until the
				// routine assigns it.
				ResultArgToken.ArgumentTokens[0].Value.Null = true;
			}
			// Copies the freshly evaluated values into ParamValues without evaluating them again.
			this.AddParams();
		}
		
		/// <summary>
		/// Walks parameters from last to first, the reverse of PushParams, so each pop matches its
		/// push in last-in-first-out order. The identical condition keeps the number of pops equal
		/// to the number of pushes.
		/// </summary>
		protected internal void PopParams(TEDBExprToken ParamsToken)
		{
			int Loop;
			TEDBExprToken ProcArgsToken;
			TEDBLocalExprEvaluator Ev;
			TEDBUserRoutine Proc = FRoutineManager.Routine.Definition;
			ProcArgsToken = Proc.Tokens.ArgumentTokens[0];
			Ev = FDatabaseManager.SessionManager.Evaluator;
			for (Loop = ProcArgsToken.NumArguments - 1; Loop >= 0; Loop--) 
			{
				if (ProcArgsToken.ArgumentTokens[Loop].TokenOperator != TEDBTokenOperator.toINPUTOUTPUT && Loop < ParamsToken.NumArguments && !object.Equals(ProcArgsToken.ArgumentTokens[Loop], ParamsToken.ArgumentTokens[Loop].SourceToken))
				{
					Ev.PopValue(ProcArgsToken.ArgumentTokens[Loop]);
				}
			}
			this.AddParams();
		}

        /// <summary>
        /// Closes the routine manager and drops the reference even if Close throws. Calling it
        /// again, or before any Prepare, does nothing.
        /// </summary>
        protected internal void Reset()
        {
            if (FRoutineManager != null)
            {
                try
                {
                    FRoutineManager.Close(false, true, true);
                }
                finally
                {
                    FRoutineManager = null;
                }
            }
        }

        /// <summary>
        /// Registers with the session's and the database's procedure manager lists, then builds the
        /// context. The context's events are bound to this instance's Do methods.
        /// </summary>
        public TEDBLocalProcedureManager(TEDBLocalDatabaseManager DatabaseManagerToUse)
        {
            TEDBEvaluatorContext TempContext;
            FDatabaseManager = DatabaseManagerToUse;
            // CreateParamValues reads FDatabaseManager, so this assignment must follow the one
            // above it.
            FParamValues = CreateParamValues();
            FDatabaseManager.SessionManager.ProcedureManagers.AddObject(this, false);
            FDatabaseManager.ProcedureManagers.SetObject(this);
            FContext = new TEDBEvaluatorContext();
            FContext.SetDatabaseManager(FDatabaseManager);
            TempContext = FContext;
            TempContext.set_OnProgress(new TEDBProgressEvent(this.DoProgress));
            TempContext.set_OnStatusMessage(new TEDBUserStatusMessageEvent(this.DoStatusMessage));
            TempContext.set_OnLogMessage(new TEDBLogMessageEvent(this.DoLogMessage));
        }

        /// <summary>
        /// Unregisters from the database and session lists in the reverse of the constructor's
        /// order, then resets and frees the context. A failure there goes to HandleException with
        /// code 262 and is rethrown, which skips base.Dispose and leaves Disposed_ false.
        /// </summary>
        public override void Dispose()
        {
            Exception LocalException;
            if (!Disposed_)
            {
                FDatabaseManager.ProcedureManagers.ClearObject(this);
                FDatabaseManager.SessionManager.ProcedureManagers.RemoveObject(this, false);
                try
                {
                    Reset();
                    object TempObject = FContext;
                    // The field goes through an object-typed local because the ref parameter is
                    // typed object; the field is then written back from that local.
                    Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref TempObject);
                    FContext = TempObject as TEDBEvaluatorContext;
                }
                catch (Exception E)
                {
                    Borland.Delphi.Units.System.aps = E;
                    LocalException = E;
                    FDatabaseManager.SessionManager.HandleException(LocalException, 262);
                    throw;
                }
                base.Dispose();
                Disposed_ = true;
            }
        }

        [Browsable(false)]
        public TEDBLocalDatabaseManager DatabaseManager
        {
            get
            {
                TEDBLocalDatabaseManager RESULTLocalDatabaseManager = FDatabaseManager;
                return RESULTLocalDatabaseManager;
            }
        }

        [Browsable(false)]
        public TEDBCatalog Catalog
        {
            get
            {
                TEDBCatalog RESULTCatalog = GetCatalog();
                return RESULTCatalog;
            }
        }

        [Browsable(false)]
        public bool FreeReturnCursorStatement
        {
            get
            {
                bool RESULT = FFreeReturnCursorStatement;
                return RESULT;
            }
            set
            {
                FFreeReturnCursorStatement = value;
            }
        }

        [Browsable(false)]
        public string ResultCursorName
        {
            get
            {
                string RESULT = FResultCursorName;
                return RESULT;
            }
            set
            {
                FResultCursorName = value;
            }
        }

        /// <summary>
        /// Opens the named routine through the database manager, passing an empty first argument,
        /// and evaluates its parameters into ParamValues.
        /// </summary>
        public void Prepare([In] string ProcedureToPrepare)
        {
            FRoutineManager = FDatabaseManager.OpenRoutine("", ProcedureToPrepare);
            this.PrepareParams();
        }

        /// <summary>
        /// Runs the prepared routine and returns its result cursor. Unless FInRoutine is set, the
        /// session gets a start status and progress. The current user is switched to the system
        /// user, and this manager's context replaces the evaluator's. Both are restored in finally
        /// blocks, so a nested or failing call leaves the session and evaluator as it found them.
        /// </summary>
        public override TEDBCursor Execute()
        {
            TEDBCursor RESULT;
            TEDBLocalSessionManager SM;
            TEDBLocalExprEvaluator Ev;
            TEDBRoutine Routine;
            TEDBLocalSessionManager SM2;
            FElapsedTime = 0;
            try
            {
                SM = FDatabaseManager.SessionManager;
                if (!FInRoutine)
                {
                    // Status code 0 marks the start; 2 is sent on success and 1 on failure, each
                    // with the elapsed time.
                    SM.ExecuteStatus(0, FRoutineManager.Routine.Definition, false, 0, false, 0);
                    SM.StartProgress();
                }
                // The pushed user is popped in the finally block below, on success or failure.
                SM.PushCurrentUser();
                SM.SetCurrentUser(SM.Config.SystemUser);
                try
                {
                    TEDBEvaluatorContext OldContext;
                    Routine = FRoutineManager.Routine;
                    Ev = FDatabaseManager.SessionManager.Evaluator;
                    // NewContext returns the evaluator's previous context, which is restored in
                    // the outer finally block.
                    OldContext = Ev.NewContext(this.Context);
                    try
                    {
                        try
                        {
                            switch (Routine.ImplementationType)
                            {
                                case TEDBRoutineImplType.rtEDBImpl:
                                    Ev.EvaluateRoutine(Routine.Definition.Tokens);
                                    break;
                                case TEDBRoutineImplType.rtEXTImpl:
                                    // External routines receive ParamValues as they stand, so
                                    // Prepare or PushParams must have filled them.
                                    Routine.CallExternalRoutine(ParamValues);
                                    break;
                            }
                        }
                        finally
                        {
                            // Sits in a finally block, so the return cursor from argument token 3
                            // is evaluated even when the routine body throws. In that case the
                            // exception still propagates and the cursor is not returned.
                            RESULT = Ev.EvaluateReturnCursor(Routine.Definition.Tokens.ArgumentTokens[3], !FFreeReturnCursorStatement);
                        }
                    }
                    finally
                    {
                        Ev.RestoreContext(OldContext);
                    }
                    // Reached only when the routine and cursor evaluation succeeded.
                    SM2 = FDatabaseManager.SessionManager;
                    if (!FInRoutine)
                    {
                        SM2.EndProgress();
                        FElapsedTime = SM2.TotalProgressTime;
                        SM2.ExecuteStatus(2, FRoutineManager.Routine.Definition, true, FElapsedTime, false, 0);
                    }
                }
                finally
                {
                    FDatabaseManager.SessionManager.PopCurrentUser();
                }
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E;
                TEDBLocalSessionManager SM3;
                Exception LocalException = E;
                SM3 = FDatabaseManager.SessionManager;
                // On failure, a call that is not nested ends progress and reports status 1 with
                // the elapsed time. The exception then goes to HandleException with code 261 and
                // is rethrown.
                if (!FInRoutine)
                {
                    SM3.EndProgress();
                    FElapsedTime = SM3.TotalProgressTime;
                    SM3.ExecuteStatus(1, FRoutineManager.Routine.Definition, true, FElapsedTime, false, 0);
                }
                SM3.HandleException(LocalException, 261);
                throw;
            }
            return RESULT;
        }

        /// <summary>
        /// Reads the first child of argument token 2 after Execute; returns null when the routine
        /// declares no such token.
        /// </summary>
        public TEDBValue GetResultValue()
        {
            TEDBValue RESULT;
            TEDBUserRoutine Routine = FRoutineManager.Routine.Definition;
            if (Routine.Tokens.ArgumentTokens[2] != null)
                RESULT = Routine.Tokens.ArgumentTokens[2].ArgumentTokens[0].Value;
            else
                RESULT = null;
            return RESULT;
        }

        /// <summary>
        /// Forces edblocal's static constructor to run before this class is first used.
        /// </summary>
        static TEDBLocalProcedureManager()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }

        /// <summary>
        /// Its xg builds a new TEDBLocalProcedureManager from the given database manager. Instance
        /// is created once in the static constructor, which also triggers the outer class's static
        /// constructor.
        /// </summary>
        [CLSCompliant(false), ComVisible(false)]
        public class TEDBLocalProcedureManagerMeta : TEDBProcedureManager.jv
        {
            public static TEDBLocalProcedureManagerMeta Instance;

            public TEDBLocalProcedureManagerMeta()
            {
                FInstanceTypeHandle = typeof(TEDBLocalProcedureManager).TypeHandle;
                FClassParent = TEDBProcedureManager.jv.agj;
            }

            static TEDBLocalProcedureManagerMeta()
            {
                Instance = new TEDBLocalProcedureManagerMeta();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBLocalProcedureManager).TypeHandle);
            }

            public override object xg(TEDBLocalDatabaseManager DatabaseManagerToUse)
            {
                object RESULT = new TEDBLocalProcedureManager(DatabaseManagerToUse);
                return RESULT;
            }
        }//TEDBLocalProcedureManagerMeta
    }//TEDBLocalProcedureManager
    /// <summary>
    /// Manages one routine schema object, preparing it for execution when opened and releasing it
    /// when closed.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBRoutineManager : TEDBSchemaObjectManager
    {
        /// <summary>
        /// The managed object cast with as, so it is null if the constructor receives an object
        /// that is not a TEDBRoutine.
        /// </summary>
        internal TEDBRoutine FRoutine;

        /// <summary>
        /// Runs as the system user and pops back in finally. A SQL routine is compiled, and then
        /// the evaluator initializes its tokens under this manager's context, with the old context
        /// restored afterward. An external routine is compiled and its module opened.
        /// </summary>
        protected internal override void InternalOpen()
        {
            TEDBLocalDatabaseManager DManager = DatabaseManager;
            DManager.SessionManager.PushCurrentUser();
            DManager.SessionManager.SetCurrentUser(DManager.SessionManager.Config.SystemUser);
            try
            {
                if (FRoutine.ImplementationType == TEDBRoutineImplType.rtEDBImpl)
                {
                    FRoutine.Compile();
                    TEDBEvaluatorContext OldContext;
                    TEDBLocalExprEvaluator Ev = Evaluator;
                    OldContext = Ev.NewContext(this.Context);
                    try
                    {
                        Ev.Initialize(FRoutine.Definition.Tokens);
                    }
                    finally
                    {
                        Ev.RestoreContext(OldContext);
                    }
                }
                else if (FRoutine.ImplementationType == TEDBRoutineImplType.rtEXTImpl)
                {
                    FRoutine.Compile();
                    FRoutine.OpenModule();
                }
            }
            finally
            {
                DatabaseManager.SessionManager.PopCurrentUser();
            }
        }

        protected internal override void InternalClose()
        {
            Exception LocalException;
            try
            {
                Evaluator.Reset(FRoutine.Definition.Tokens);
                if (FRoutine.ImplementationType == TEDBRoutineImplType.rtEDBImpl)
                    FRoutine.Decompile();
                else if (FRoutine.ImplementationType == TEDBRoutineImplType.rtEXTImpl)
                    FRoutine.CloseModule();
            }
            catch (Exception E)
            {
                Borland.Delphi.Units.System.aps = E;
                LocalException = E;
                DatabaseManager.SessionManager.HandleException(LocalException, 0);
                Borland.Delphi.Units.System.aps = null;
            }
        }

        /// <summary>
        /// The base constructor receives the owner and object; FRoutine is the same object typed as
        /// a routine.
        /// </summary>
        public TEDBRoutineManager(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBPrivilegedSchemaObject SchemaObjectToManage) : base(OwnerDatabaseManager, SchemaObjectToManage)
        {
            FRoutine = SchemaObjectToManage as TEDBRoutine;
        }

        [Browsable(false)]
        public TEDBRoutine Routine
        {
            get
            {
                TEDBRoutine RESULTRoutine = FRoutine;
                return RESULTRoutine;
            }
        }

        /// <summary>
        /// Triggers edblocal's static initialization ahead of first use of this class.
        /// </summary>
        static TEDBRoutineManager()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }

        /// <summary>
        /// Its xg creates a TEDBRoutineManager from an owner and schema object; Instance is built
        /// once when the nested class is first used.
        /// </summary>
        [CLSCompliant(false), ComVisible(false)]
        public class TEDBRoutineManagerMeta : TEDBSchemaObjectManager.nm
        {
            public static TEDBRoutineManagerMeta Instance;

            public TEDBRoutineManagerMeta()
            {
                FInstanceTypeHandle = typeof(TEDBRoutineManager).TypeHandle;
                FClassParent = TEDBSchemaObjectManager.nm.aka;
            }

            static TEDBRoutineManagerMeta()
            {
                Instance = new TEDBRoutineManagerMeta();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRoutineManager).TypeHandle);
            }

            public override object xg(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBPrivilegedSchemaObject SchemaObjectToManage)
            {
                object RESULT = new TEDBRoutineManager(OwnerDatabaseManager, SchemaObjectToManage);
                return RESULT;
            }
        }//TEDBRoutineManagerMeta
    }//TEDBRoutineManager
    /// <summary>
    /// Manages the database catalog as a lockable config object, drawing file location, signature
    /// and encryption from the database and session managers.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBCatalogManager : TEDBConfigObjectManager
    {
        internal TEDBLocalDatabaseManager FDatabaseManager;
        internal TEDBCatalog FCatalog;

        /// <summary>
        /// Builds the path in one of three forms. A virtual-only file manager with session
        /// isolation joins ProcessName, the session Handle as text, the session Name, the database
        /// Name and FileName, in that order. Without isolation it joins only the database Name and
        /// FileName. A file manager that is not virtual-only puts FileName under GetFullPath.
        /// </summary>
        protected internal override string GetFullFileName()
        {
            string RESULT;
            if (FileManager.VirtualOnly)
            {
                if (FDatabaseManager.Database.SessionIsolation)
                    RESULT = edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.SessionManager.ProcessName) + edbfilemgr.IncludeTrailingBackslash(edbstring.IntToString(FDatabaseManager.SessionManager.Handle)) + edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.SessionManager.Name) + edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.Database.Name) + FileName;
                else
                    RESULT = edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.Database.Name) + FileName;
            }
            else
                RESULT = edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.GetFullPath()) + FileName;
            return RESULT;
        }

        /// <summary>
        /// Always sits under the database manager's full path, even when the file manager is
        /// virtual-only, unlike GetFullFileName.
        /// </summary>
        protected internal override string GetFullBackupCopyFileName()
        {
            string RESULT = edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.GetFullPath()) + BackupCopyFileName;
            return RESULT;
        }

        /// <summary>
        /// The signature digest and its check both come from the session settings, so every catalog
        /// opened by a session uses that session's signature.
        /// </summary>
        protected internal override TEDBDigest GetMasterSignatureDigest()
        {
            TEDBDigest RESULT = FDatabaseManager.SessionManager.Settings.SignatureDigest;
            return RESULT;
        }

        protected internal override bool ValidateMasterSignatureDigest(TEDBDigest Value)
        {
            bool RESULT = FDatabaseManager.SessionManager.Settings.ValidateSignature(Value);
            return RESULT;
        }

        /// <summary>
        /// The encrypted flag comes from the catalog's own database, while the password digest
        /// comes from the session settings.
        /// </summary>
        protected internal override bool GetMasterEncrypted()
        {
            bool RESULT = FCatalog.Database.EncryptedCatalog;
            return RESULT;
        }

        protected internal override TEDBDigest GetMasterPasswordDigest()
        {
            TEDBDigest RESULT = FDatabaseManager.SessionManager.Settings.EncryptionPasswordDigest;
            return RESULT;
        }

        /// <summary>
        /// Logs the automatic creation only for databases that are not in-memory, system objects or
        /// temporary; for any other database it does nothing.
        /// </summary>
        protected internal override void ConfigObjectCreated()
        {
            TEDBLocalDatabaseManager DatabaseManagerToCheck = FDatabaseManager;
            if (!(DatabaseManagerToCheck.Database.InMemory || DatabaseManagerToCheck.Database.SystemObject || DatabaseManagerToCheck.Database.Temporary))
            {
                TEDBLocalSessionManager LocalSession = DatabaseManagerToCheck.SessionManager;
                LocalSession.LogEvent(1, 33, 0, edbstring.FormatString("The database catalog file %s was not present on disk and was automatically created", new string[] { FullFileName }));
            }
        }

        /// <summary>
        /// FCatalog is the config object cast with as, so it is null if that object is not a
        /// TEDBCatalog.
        /// </summary>
        public TEDBCatalogManager(TEDBLockableConfigObject ConfigObjectToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse, TEDBLocalDatabaseManager DatabaseManagerToUse) : base(ConfigObjectToManage, LockManagerToUse, FileManagerToUse)
        {
            FDatabaseManager = DatabaseManagerToUse;
            FCatalog = ConfigObjectToManage as TEDBCatalog;
        }

        [Browsable(false)]
        public TEDBCatalog Catalog
        {
            get
            {
                TEDBCatalog RESULTCatalog = FCatalog;
                return RESULTCatalog;
            }
        }

        /// <summary>
        /// Runs edblocal's static constructor before this type is used.
        /// </summary>
        static TEDBCatalogManager()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }

        /// <summary>
        /// Its xg creates a TEDBCatalogManager from the four constructor arguments; Instance is
        /// created once in its static constructor.
        /// </summary>
        [CLSCompliant(false), ComVisible(false)]
        public class TEDBCatalogManagerMeta : TEDBConfigObjectManager.nh
        {
            public static TEDBCatalogManagerMeta Instance;

            public TEDBCatalogManagerMeta()
            {
                FInstanceTypeHandle = typeof(TEDBCatalogManager).TypeHandle;
                FClassParent = TEDBConfigObjectManager.nh.ajv;
            }

            static TEDBCatalogManagerMeta()
            {
                Instance = new TEDBCatalogManagerMeta();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCatalogManager).TypeHandle);
            }

            public override object xg(TEDBLockableConfigObject ConfigObjectToManage, TEDBLockManager LockManagerToUse, TEDBFileManager FileManagerToUse, TEDBLocalDatabaseManager DatabaseManagerToUse)
            {
                object RESULT = new TEDBCatalogManager(ConfigObjectToManage, LockManagerToUse, FileManagerToUse, DatabaseManagerToUse);
                return RESULT;
            }
        }//TEDBCatalogManagerMeta
    }//TEDBCatalogManager
    /// <summary>
    /// Abstract table of schema object managers for one database manager; subclasses supply
    /// CreateNew and GetMaximumCapacity. Each schema object records the handle of its manager in
    /// ManagerHandle, where 0 means none, and the methods below keep that field and the table in
    /// step.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public abstract class TEDBSchemaObjectManagers : IDisposable
    {
        internal TEDBLocalDatabaseManager FDatabaseManager;
        internal TEDBHandleObjects FManagers;
        protected internal bool Disposed_;

        protected internal abstract TEDBSchemaObjectManager CreateNew(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBPrivilegedSchemaObject SchemaObject);

        protected internal abstract int GetMaximumCapacity();

        internal void FreeAll()
        {
            FManagers.FreeObjects();
        }

        /// <summary>
        /// GetMaximumCapacity is virtual and called from this base constructor, so an override runs
        /// before the subclass constructor body and cannot rely on fields set there.
        /// </summary>
        public TEDBSchemaObjectManagers(TEDBLocalDatabaseManager OwnerDatabaseManager)
        {
            FDatabaseManager = OwnerDatabaseManager;
            FManagers = new TEDBHandleObjects(GetMaximumCapacity(), false);
        }

        /// <summary>
        /// Frees every manager before freeing the table itself; Disposed_ makes repeated calls do
        /// nothing.
        /// </summary>
        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                FreeAll();
                object TempObject = FManagers;
                Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref TempObject);
                FManagers = TempObject as TEDBHandleObjects;
                Disposed_ = true;
            }
        }

        public TEDBSchemaObjectManager Get(TEDBPrivilegedSchemaObject SchemaObject, bool CreateIfNotFound = true)
        {
            TEDBSchemaObjectManager RESULT;
            // A handle of 0 means no manager yet. A nonzero handle whose object is gone is treated
            // the same way, and a new manager is created and its handle stored back.
            // When CreateIfNotFound is false, null is returned instead of creating one.
            if (SchemaObject.ManagerHandle == 0 || !FManagers.ObjectExists(SchemaObject.ManagerHandle))
            {
                if (!CreateIfNotFound)
                    return null;
                RESULT = CreateNew(FDatabaseManager, SchemaObject);
                FManagers.AddObject(RESULT, false);
                SchemaObject.ManagerHandle = RESULT.Handle;
            }
            else
                RESULT = FManagers.FindObject(SchemaObject.ManagerHandle) as TEDBSchemaObjectManager;
            return RESULT;
        }

        /// <summary>
        /// Gets or creates the manager. If it is not already Opening, it takes a lock of LockType
        /// and opens, releasing that lock if Open throws. If it is already Opening, it opens
        /// without another lock. Any failure removes the manager when its UseCount is 0 and then
        /// rethrows.
        /// </summary>
        public TEDBSchemaObjectManager Open(TEDBPrivilegedSchemaObject SchemaObject, TEDBLockType LockType)
        {
            TEDBSchemaObjectManager RESULT = Get(SchemaObject, true);
            try
            {
                if (!RESULT.Opening)
                {
                    RESULT.LockObject(LockType);
                    try
                    {
                        RESULT.Open(true);
                    }
                    catch (Exception E)
                    {
                        // The runtime wraps thrown objects that are not Exceptions in
                        // RuntimeWrappedException, so the inner object is taken here.
                        object LocalException = E is RuntimeWrappedException ? ((RuntimeWrappedException)(E)).WrappedException : E;
                        Borland.Delphi.Units.System.aps = LocalException;
                        RESULT.UnlockObject(LockType);
                        throw;
                    }
                }
                else
                    RESULT.Open(true);
            }
            catch (Exception E)
            {
                object LocalException = E is RuntimeWrappedException ? ((RuntimeWrappedException)(E)).WrappedException : E;
                Borland.Delphi.Units.System.aps = LocalException;
                // A manager still held by earlier opens, with UseCount above 0, is kept. Otherwise
                // Remove frees it and clears the schema object's handle.
                if (RESULT.UseCount == 0)
                    Remove(SchemaObject);
                throw;
            }
            return RESULT;
        }

        /// <summary>
        /// Walks every manager via NextObject starting from handle 0, clears KeepOpen and closes
        /// it. The managers stay in the table.
        /// </summary>
        public void CloseAll()
        {
            TEDBSchemaObjectManager Manager;
            int Handle = 0;
            TEDBHandleObject TempObject = default(TEDBHandleObject);
            while (FManagers.NextObject(ref Handle, ref TempObject))
            {
                Manager = TempObject as TEDBSchemaObjectManager;
                Manager.KeepOpen = false;
                Manager.Close(false, true, true);
            }
        }

        /// <summary>
        /// Closes only managers with UseCount 0; KeepOpen is left as it is and the managers stay in
        /// the table.
        /// </summary>
        public void CloseAllUnused()
        {
            TEDBSchemaObjectManager Manager;
            int Handle = 0;
            TEDBHandleObject TempObject = default(TEDBHandleObject);
            while (FManagers.NextObject(ref Handle, ref TempObject))
            {
                Manager = TempObject as TEDBSchemaObjectManager;
                if (Manager.UseCount == 0)
                    Manager.Close(false, true, true);
            }
        }

        /// <summary>
        /// The schema object's handle is cleared before the lookup result is checked, so the object
        /// is detached even if the handle no longer names a live manager. A found manager is taken
        /// out of the table, given BeforeDestroy, then freed.
        /// </summary>
        public void Remove(TEDBPrivilegedSchemaObject SchemaObject)
        {
            if (SchemaObject.ManagerHandle != 0)
            {
                TEDBSchemaObjectManager Manager = FManagers.FindObject(SchemaObject.ManagerHandle) as TEDBSchemaObjectManager;
                SchemaObject.ManagerHandle = 0;
                if (Manager != null)
                {
                    FManagers.RemoveObject(Manager, false);
                    Manager.BeforeDestroy();
                    object TempObject = Manager;
                    Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref TempObject);
                    Manager = TempObject as TEDBSchemaObjectManager;
                }
            }
        }

        /// <summary>
        /// Frees every manager that is not Opened, which differs from CloseAllUnused's UseCount
        /// test, and clears its schema object's handle before removal.
        /// </summary>
        public void RemoveAllUnused()
        {
            TEDBSchemaObjectManager Manager;
            int Handle = 0;
            TEDBHandleObject TempObject = default(TEDBHandleObject);
            while (FManagers.NextObject(ref Handle, ref TempObject))
            {
                Manager = TempObject as TEDBSchemaObjectManager;
                if (!Manager.Opened)
                {
                    Manager.SchemaObject.ManagerHandle = 0;
                    FManagers.RemoveObject(Manager, false);
                    Manager.BeforeDestroy();
                    object TempObject2 = Manager;
                    Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref TempObject2);
                    Manager = TempObject2 as TEDBSchemaObjectManager;
                }
            }
        }

        /// <summary>
        /// Iterator over the table: start with Handle 0 and call repeatedly while it returns true;
        /// Manager is null if the stored object is not a schema object manager.
        /// </summary>
        public bool NextManager(ref int Handle, ref TEDBSchemaObjectManager Manager)
        {
            bool RESULT;
            TEDBHandleObject TempObject = null;
            RESULT = FManagers.NextObject(ref Handle, ref TempObject);
            Manager = TempObject as TEDBSchemaObjectManager;
            return RESULT;
        }

        /// <summary>
        /// This and the helpers below delegate to TObjectHelper, passing this instance or the Self
        /// argument unchanged.
        /// </summary>
        public void Free()
        {
            TObjectHelper.Free(this);
        }

        [return: TAliasType(typeof(g))]
        public g ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [TMethod(TMethodKind.mkClassProcedure)]
        public static string ClassName(nz Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        [TMethod(TMethodKind.mkClassProcedure)]
        public static bool ClassNameIs(nz Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [TMethod(TMethodKind.mkClassProcedure)]
        [return: TAliasType(typeof(g))]
        public static g ClassParent(nz Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        [TMethod(TMethodKind.mkClassProcedure)]
        public static Type ClassInfo(nz Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        [TMethod(TMethodKind.mkClassProcedure)]
        public static bool InheritsFrom(nz Self, g AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        [TMethod(TMethodKind.mkClassProcedure)]
        public static MemberInfo MethodAddress(nz Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        [TMethod(TMethodKind.mkClassProcedure)]
        public static string MethodName(nz Self, MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }

        public object FieldAddress([In] string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }

        /// <summary>
        /// Ensures edblocal's static constructor has run before this class is used.
        /// </summary>
        static TEDBSchemaObjectManagers()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }

        /// <summary>
        /// Records TEDBSchemaObjectManagers' type handle; akn is created once in the static
        /// constructor, and this class's xg returns null.
        /// </summary>
        [ComVisible(false), CLSCompliant(false)]
        public class nz : g
        {
            public static nz akn;

            public nz()
            {
                FInstanceTypeHandle = typeof(TEDBSchemaObjectManagers).TypeHandle;
            }

            static nz()
            {
                akn = new nz();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBSchemaObjectManagers).TypeHandle);
            }

            public virtual object xg(TEDBLocalDatabaseManager OwnerDatabaseManager)
            {
                object RESULT = null;
                return RESULT;
            }
        }//nz
    }//TEDBSchemaObjectManagers
    /// <summary>
    /// Lock manager for one database; its lock file path follows the same three forms as the
    /// catalog, and it keeps this database's session lock slot.
    /// </summary>
    [TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBDatabaseLockManager : TEDBLockManager
    {
        internal TEDBLocalDatabaseManager FDatabaseManager;
        /// <summary>
        /// Starts at 0 and changes only through SetSessionLockSlot, which the base class reaches
        /// through the overrides below.
        /// </summary>
        internal int FSessionLockSlot;

        public TEDBDatabaseLockManager(TEDBLockableConfigObject ConfigObjectToManage, TEDBFileManager FileManagerToUse, TEDBLocalDatabaseManager DatabaseManagerToUse) : base(ConfigObjectToManage, FileManagerToUse)
        {
            FDatabaseManager = DatabaseManagerToUse;
        }

        /// <summary>
        /// Same path rules as TEDBCatalogManager.GetFullFileName: session-isolated virtual, plain
        /// virtual, or under the database manager's full path.
        /// </summary>
        protected internal override string GetFullFileName()
        {
            string RESULT;
            if (FileManager.VirtualOnly)
            {
                if (FDatabaseManager.Database.SessionIsolation)
                    RESULT = edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.SessionManager.ProcessName) + edbfilemgr.IncludeTrailingBackslash(edbstring.IntToString(FDatabaseManager.SessionManager.Handle)) + edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.SessionManager.Name) + edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.Database.Name) + FileName;
                else
                    RESULT = edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.Database.Name) + FileName;
            }
            else
                RESULT = edbfilemgr.IncludeTrailingBackslash(FDatabaseManager.GetFullPath()) + FileName;
            return RESULT;
        }

        protected internal override int GetSessionLockSlot()
        {
            int RESULT = FSessionLockSlot;
            return RESULT;
        }

        protected internal override void SetSessionLockSlot(int Value)
        {
            FSessionLockSlot = Value;
        }

        [Browsable(false)]
        public TEDBLocalDatabaseManager DatabaseManager
        {
            get
            {
                TEDBLocalDatabaseManager RESULTLocalDatabaseManager = FDatabaseManager;
                return RESULTLocalDatabaseManager;
            }
        }

        /// <summary>
        /// Runs edblocal's static constructor before first use of this lock manager type.
        /// </summary>
        static TEDBDatabaseLockManager()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal).TypeHandle);
        }

        [ComVisible(false), CLSCompliant(false)]
        public class TEDBDatabaseLockManagerMeta : TEDBLockManager.kg
        {
            public static TEDBDatabaseLockManagerMeta Instance;

            public TEDBDatabaseLockManagerMeta()
            {
                FInstanceTypeHandle = typeof(TEDBDatabaseLockManager).TypeHandle;
                FClassParent = TEDBLockManager.kg.agu;
            }

            static TEDBDatabaseLockManagerMeta()
            {
                Instance = new TEDBDatabaseLockManagerMeta();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBDatabaseLockManager).TypeHandle);
            }
            /// <summary>
            /// Creates a TEDBDatabaseLockManager from the given config object, file manager and
            /// database manager.
            /// </summary>
            public override object xg(TEDBLockableConfigObject ConfigObjectToManage, TEDBFileManager FileManagerToUse, TEDBLocalDatabaseManager DatabaseManagerToUse)
            {
                object RESULT = new TEDBDatabaseLockManager(ConfigObjectToManage, FileManagerToUse, DatabaseManagerToUse);
                return RESULT;
            }
        }//TEDBDatabaseLockManagerMeta
    }//TEDBDatabaseLockManager
}//Evberel.TelriTia.Data.Engine
