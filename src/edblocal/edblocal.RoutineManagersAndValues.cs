/*
 * Runs stored routines for the local database engine and wraps the values that expressions read
 * from routine calls, variables and subqueries. TEDBRoutineRefValue and TEDBLocalProcedureManager
 * both get a TEDBRoutineManager from the database manager's OpenRoutine. They then run the routine
 * in one of two ways: by evaluating its script tokens with the database manager's evaluator, or by
 * copying parameter values into the routine and calling its external routine. Both switch the
 * session's current user to the configured system user for the call and restore it in a finally
 * block. TEDBRoutineManager compiles and opens the routine on open and undoes that on close, and
 * TEDBViewManagers and TEDBRoutineManagers create such managers in lists with capacities of 8 and
 * 16. Each class carries a nested class whose static constructor stores one instance of it and
 * whose sp methods construct the outer class.
 */
using System;
using System.ComponentModel;
namespace edblocal
{
	/// <summary>
	/// Value whose reference is the result of a routine call inside an expression. Data type,
	/// subtype, scale and collation are copied from the call tokens, so the value is typed before
	/// Prepare or Execute ever run.
	/// </summary>
	[Borland.Delphi.TUnitName("edblocal")]
	public class TEDBRoutineRefValue : edbvalue.TEDBReferencedValue
	{
		internal TEDBLocalDatabaseManager FDatabaseManager;
		/// <summary>
		/// Call tokens: SourceName and Name select the routine, and ArgumentTokens hold the
		/// argument expressions matched by position to the routine's parameters.
		/// </summary>
		internal edbexpr.TEDBExprToken FTokens;
		/// <summary>
		/// Set by Prepare and cleared by UnPrepare; Execute reads its Routine, so Prepare must have
		/// run first.
		/// </summary>
		internal TEDBRoutineManager FRoutineManager;

		public TEDBRoutineRefValue(TEDBLocalDatabaseManager DatabaseManagerToUse, edbexpr.TEDBExprToken TokensToUse)
		{
            FDatabaseManager = DatabaseManagerToUse;
            FTokens = TokensToUse;
            DataType = FTokens.DataType;
            SubType = FTokens.SubType;
            Scale = FTokens.Scale;
            Collation = FTokens.Collation;
		}

		/// <summary>
		/// UnPrepare runs before base disposal so an open routine manager gets closed; the
		/// Disposed_ check makes later calls do nothing.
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

		/// <summary>
		/// Opens the routine named by the call tokens and drops any reference left by an earlier
		/// execution, so the value has no result until Execute runs.
		/// </summary>
		public void Prepare()
		{
            FRoutineManager = FDatabaseManager.OpenRoutine(FTokens.SourceName, FTokens.Name);
            ValueReference = null;
		}

		/// <summary>
		/// Closes the routine manager (passing false to Close) only when one is open; with nothing
		/// prepared it just clears the reference.
		/// </summary>
		public void UnPrepare()
		{
            if (FRoutineManager != null)
            {
                FRoutineManager.Close(false);
                FRoutineManager = null;
            }
            ValueReference = null;
		}

		/// <summary>
		/// Runs the prepared routine with the current argument values and points ValueReference at
		/// its result. The definition's ArgumentTokens are used by position: [0] parameters, [2]
		/// returns clause, [3] return statement. Parameters, return statement and system user are
		/// pushed in that order, and the nested finally blocks undo them in reverse even when the
		/// routine throws.
		/// </summary>
		public void Execute(TEDBDatabaseEvaluator EvaluatorToUse)
		{
			int I;
			edbconfig.TEDBRoutine RoutineToExec;
			TEDBLocalDatabaseManager DatabaseManagerToUse;

            RoutineToExec = FRoutineManager.Routine;
            // Pushes the routine's parameter set before the loop below writes into it; PopParams
            // in the outermost finally is its partner.
            EvaluatorToUse.EvaluateParams(RoutineToExec.Definition.Tokens.ArgumentTokens[0]);
            try
            {
                edbexpr.TEDBExprToken ParamsToExec;
                edbparam.TEDBParamValue ParamValueToUse;

                ParamsToExec = RoutineToExec.Definition.Tokens.ArgumentTokens[0];
                // The loop runs over the routine's parameter count, evaluating each call argument
                // in the caller's context and copying it into the same-position parameter, so the
                // call must supply at least that many arguments. With zero parameters nothing is
                // copied.
                for (int Index = 0, LastIndex = ParamsToExec.NumArguments - 1; Index <= LastIndex; Index++)
                {
                    I = Index;
                    EvaluatorToUse.Evaluate(FTokens.ArgumentTokens[I]);
                    // The parameter token's value is read as a TEDBParamValue, and Assign copies
                    // the evaluated argument into it.
                    ParamValueToUse = (object)ParamsToExec.ArgumentTokens[I].Value as edbparam.TEDBParamValue;
                    ParamValueToUse.Assign(FTokens.ArgumentTokens[I].Value);
                }
                // Sets up the return statement tokens; PopReturnStatement in the matching finally
                // undoes this.
                EvaluatorToUse.EvaluateReturnStatement(RoutineToExec.Definition.Tokens.ArgumentTokens[3], true);
                try
                {
                    DatabaseManagerToUse = FDatabaseManager;
                    // The routine body runs as the configured system user; the caller's user is
                    // pushed first and PopCurrentUser restores it even on failure.
                    DatabaseManagerToUse.SessionManager.PushCurrentUser();
                    DatabaseManagerToUse.SessionManager.SetCurrentUser(DatabaseManagerToUse.SessionManager.Config.SystemUser);
                    try
                    {
                        // The returns clause is evaluated before either implementation runs;
                        // afterwards its first argument's value is the one ValueReference points
                        // at.
                        EvaluatorToUse.EvaluateReturns(RoutineToExec.Definition.Tokens.ArgumentTokens[2]);
                        switch (RoutineToExec.ImplementationType)
                        {
                            case edbconfig.TEDBRoutineImplementationType.editSCRIPT:
                                EvaluatorToUse.EvaluateRoutine(RoutineToExec.Definition.Tokens);
                                break;
                            case edbconfig.TEDBRoutineImplementationType.editPRECOMPILED:
                                // The external routine gets its values as a list rebuilt on every
                                // call: cleared, then each parameter value in order, then the
                                // return slot if a returns clause exists. With two parameters and
                                // a return, the list holds three entries.
                                RoutineToExec.ReferencedParamValues.DeleteAll();
                                for (int ParamIndex = 0, LastParamIndex = ParamsToExec.NumArguments - 1; ParamIndex <= LastParamIndex; ParamIndex++)
                                {
                                    I = ParamIndex;
                                    RoutineToExec.ReferencedParamValues.Add(ParamsToExec.ArgumentTokens[I].Value);
                                }
                                if (RoutineToExec.Definition.Tokens.ArgumentTokens[2] != null)
                                {
                                    RoutineToExec.ReferencedParamValues.Add(RoutineToExec.Definition.Tokens.ArgumentTokens[2].ArgumentTokens[0].Value);
                                }
                                RoutineToExec.CallExternalRoutine();
                                break;
                        }
                        // A routine without a returns clause leaves ValueReference null.
                        if (RoutineToExec.Definition.Tokens.ArgumentTokens[2] != null)
                        {
                            ValueReference = RoutineToExec.Definition.Tokens.ArgumentTokens[2].ArgumentTokens[0].Value;
                        }
                        else
                        {
                            ValueReference = null;
                        }
                    }
                    finally
                    {
                        FDatabaseManager.SessionManager.PopCurrentUser();
                    }
                }
                finally
                {
                    EvaluatorToUse.PopReturnStatement(RoutineToExec.Definition.Tokens.ArgumentTokens[3]);
                }
            }
            finally
            {
                EvaluatorToUse.PopParams(RoutineToExec.Definition.Tokens.ArgumentTokens[0]);
            }
		}

		/// <summary>
		/// Runs the edblocal unit's class constructor before this type is first used; the other
		/// classes below do the same.
		/// </summary>
		static TEDBRoutineRefValue() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		/// <summary>
		/// Leaves database manager and tokens unset; the nested class's parameterless sp calls
		/// this.
		/// </summary>
		public    TEDBRoutineRefValue()
		{
		}

		/// <summary>
		/// Carries the TEDBRoutineRefValue type handle and a parent taken from km.acv; the static
		/// constructor stores one instance in agl and then runs the outer class's static
		/// constructor.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class ob : edbvalue.TEDBReferencedValue.km
		{
			public static TEDBRoutineRefValue.ob agl;
			public ob() 
			{
				FInstanceTypeHandle = typeof(TEDBRoutineRefValue).TypeHandle;
				FClassParent = edbvalue.TEDBReferencedValue.km.acv;
			}
			static ob() 
			{
				agl = new TEDBRoutineRefValue.ob();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRoutineRefValue).TypeHandle);
			}
			/// <summary>
			/// Builds the value with the same arguments as the public constructor.
			/// </summary>
			public override object sp(TEDBLocalDatabaseManager DatabaseManagerToUse, edbexpr.TEDBExprToken TokensToUse) {
				object Result_ = new TEDBRoutineRefValue(DatabaseManagerToUse, TokensToUse);
				return Result_;
			}
			public override object sp() {
				object Result_ = new TEDBRoutineRefValue();
				return Result_;
			}
		}
	}
}
namespace edblocal
{
	/// <summary>
	/// Schema object manager for one routine. It uses the database manager's evaluator instead of
	/// its own and prepares script and precompiled routines in different ways.
	/// </summary>
	[Borland.Delphi.TUnitName("edblocal")]
	public class TEDBRoutineManager : TEDBSchemaObjectManager
	{
		internal edbconfig.TEDBRoutine FRoutine;
		/// <summary>
		/// Hands back the database manager's evaluator; FreeEvaluator is empty, so closing this
		/// manager does not release it.
		/// </summary>
		protected internal override TEDBDatabaseEvaluator CreateEvaluator() {
			TEDBDatabaseEvaluator Result_ = DatabaseManager.Evaluator;
			return Result_;
		}
		protected internal override void FreeEvaluator() {
		}
		/// <summary>
		/// Compiles the routine as the system user. A script routine is then initialized in the
		/// evaluator, and a precompiled one has its external module opened; other implementation
		/// types get no work here. The previous user is restored even when compiling fails.
		/// </summary>
		protected internal override void InternalOpen() {
			TEDBLocalDatabaseManager DatabaseManagerToUse;

            DatabaseManagerToUse = DatabaseManager;
            DatabaseManagerToUse.SessionManager.PushCurrentUser();
            DatabaseManagerToUse.SessionManager.SetCurrentUser(DatabaseManagerToUse.SessionManager.Config.SystemUser);
            try
            {
                if (FRoutine.ImplementationType == edbconfig.TEDBRoutineImplementationType.editSCRIPT)
                {
                    FRoutine.Compile();
                    Evaluator.Initialize(FRoutine.Definition.Tokens);
                }
                else if (FRoutine.ImplementationType == edbconfig.TEDBRoutineImplementationType.editPRECOMPILED)
                {
                    FRoutine.Compile();
                    FRoutine.OpenExternalModule();
                }
            }
            finally
            {
                DatabaseManager.SessionManager.PopCurrentUser();
            }
		}

		/// <summary>
		/// Resets the evaluator's state for this routine's definition tokens.
		/// </summary>
		protected internal override void InternalReset() {
            Evaluator.Reset(FRoutine.Definition.Tokens);
		}

		protected internal override void InternalClose() {
            if (FRoutine.ImplementationType == edbconfig.TEDBRoutineImplementationType.editSCRIPT)
            {
                FRoutine.Decompile();
            }
            else if (FRoutine.ImplementationType == edbconfig.TEDBRoutineImplementationType.editPRECOMPILED)
            {
                FRoutine.CloseExternalModule();
            }
		}

		public TEDBRoutineManager(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBSchemaObjectManagers OwnerSchemaObjectManagers, edbconfig.TEDBPrivilegedSchemaObject SchemaObjectToManage)
            : base(OwnerDatabaseManager, OwnerSchemaObjectManagers, SchemaObjectToManage){
            // Keeps the managed schema object as a TEDBRoutine for Routine and the Internal
            // methods; the base constructor also receives it.
            FRoutine = (object)SchemaObjectToManage as edbconfig.TEDBRoutine;
		}

		[Browsable(false)]
		public edbconfig.TEDBRoutine Routine {
			get {
				edbconfig.TEDBRoutine Result_ = FRoutine;
				return Result_;
			}
		}
		static TEDBRoutineManager() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		/// <summary>
		/// Carries the TEDBRoutineManager type handle and a parent from mb.ael; agm holds the one
		/// instance the static constructor creates.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class oc : TEDBSchemaObjectManager.mb
		{
			public static TEDBRoutineManager.oc agm;
			public oc() 
			{
				FInstanceTypeHandle = typeof(TEDBRoutineManager).TypeHandle;
				FClassParent = TEDBSchemaObjectManager.mb.ael;
			}
			static oc() 
			{
				agm = new TEDBRoutineManager.oc();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRoutineManager).TypeHandle);
			}
			public override object sp(TEDBLocalDatabaseManager OwnerDatabaseManager, TEDBSchemaObjectManagers OwnerSchemaObjectManagers, edbconfig.TEDBPrivilegedSchemaObject SchemaObjectToManage) {
				object Result_ = new TEDBRoutineManager(OwnerDatabaseManager, OwnerSchemaObjectManagers, SchemaObjectToManage);
				return Result_;
			}
		}
	}
}
namespace edblocal
{
	/// <summary>
	/// Contained value for a named variable. It always uses its defined length, and errors not
	/// raised during assignment become error 1011 with a message naming the variable.
	/// </summary>
	[Borland.Delphi.TUnitName("edblocal")]
	public class TEDBVariableValue : edbvalue.TEDBContainedValue
	{
		internal string FName;
		/// <summary>
		/// Collation restored by ResetCollation; changing Collation does not change this stored
		/// value.
		/// </summary>
		internal int FBindCollation;
		protected internal override bool UseDefinedLength() {
			bool Result_ = true;
			return Result_;
		}
		/// <summary>
		/// Assignment errors keep the base behaviour; any other truncation raises error 1011,
		/// filling the message template with "variable", the variable's name and the reason.
		/// </summary>
		protected internal override void TruncationError([System.Runtime.InteropServices.In] string ErrorValue, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool Assignment) {
			if (Assignment)
			{
                base.TruncationError(ErrorValue, Assignment);
            }
            else
            {
                throw new edberror.EEDBException(1011, edbstring.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[] { "variable", FName, "The value was truncated" }));
            }
		}

		/// <summary>
		/// Same pattern as TruncationError, but the reason includes the type name that
		/// DataTypeToString gives for this value's DataType and SubType.
		/// </summary>
		protected internal override void RangeError([System.Runtime.InteropServices.In] string ErrorValue, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool Assignment) {
			if (Assignment)
			{
                base.RangeError(ErrorValue, Assignment);
            }
            else
            {
                throw new edberror.EEDBException(1011, edbstring.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[] { "variable", FName, edbstring.Units.edbstring.FormatString("The value is out of the range of permissible values for the %s type", new string[] { edbtypefunc.Units.edbtypefunc.DataTypeToString(DataType, SubType) }) }));
            }
		}

		/// <summary>
		/// Non-assignment conversion failures raise error 1011 naming the variable; assignment
		/// failures go to the base class.
		/// </summary>
		protected internal override void ConversionError([System.Runtime.InteropServices.In] string ErrorValue, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool Assignment) {
			if (Assignment)
			{
                base.ConversionError(ErrorValue, Assignment);
            }
            else
            {
                throw new edberror.EEDBException(1011, edbstring.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new string[] { "variable", FName, "A conversion error occurred" }));
            }
		}

		/// <summary>
		/// Variable name placed into the error 1011 messages.
		/// </summary>
		[Browsable(false)]
		public string Name {
			get {
				string Result_ = FName;
				return Result_;
			}
			set {
                FName = value;
            }
		}
        [Browsable(false)]
		public int BindCollation {
			get {
				int Result_ = FBindCollation;
				return Result_;
			}
			set {
                FBindCollation = value;
            }
		}
		/// <summary>
		/// Sets Collation back to the bound collation, undoing any change made since.
		/// </summary>
		public void ResetCollation() {
            Collation = FBindCollation;
		}
		static TEDBVariableValue() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		public    TEDBVariableValue()
		{
		}

		/// <summary>
		/// Carries the TEDBVariableValue type handle and a parent from dp.wb; agn holds the one
		/// instance and sp builds an empty variable value.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class od : edbvalue.TEDBContainedValue.dp
		{
			public static TEDBVariableValue.od agn;
			public od() 
			{
				FInstanceTypeHandle = typeof(TEDBVariableValue).TypeHandle;
				FClassParent = edbvalue.TEDBContainedValue.dp.wb;
			}
			static od() 
			{
				agn = new TEDBVariableValue.od();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBVariableValue).TypeHandle);
			}
			public override object sp() {
				object Result_ = new TEDBVariableValue();
				return Result_;
			}
		}
	}
}
namespace edblocal
{
	/// <summary>
	/// Value taken from the first column of a query's current row. The cursor and row buffer are
	/// created on the first Execute and reused afterwards.
	/// </summary>
	[Borland.Delphi.TUnitName("edblocal")]
	public class TEDBQueryValue : TEDBQueryManagerValue
	{
		/// <summary>
		/// Null until the first Execute, which fills it through the query manager.
		/// </summary>
		internal TEDBLocalCursor FResultCursor;
		internal edbcursor.TEDBCursorRow FResultCursorRow;
		internal edbcursor.TEDBMappedCursorColumns FSubQueryColumns;
		internal edbcursor.TEDBContainedCursorColumnValues FSubQueryValues;
		/// <summary>
		/// Frees the row and then the cursor. Each goes through an object local passed by ref to
		/// FreeAndNil, and the local is cast back so the typed field holds what FreeAndNil left
		/// there.
		/// </summary>
		internal void FreeResultCursor() {
			object RowToFree = FResultCursorRow;
            edbcommon.Units.edbcommon.FreeAndNil(ref RowToFree);
            FResultCursorRow = RowToFree as edbcursor.TEDBCursorRow;
            object CursorToFree = FResultCursor;
            edbcommon.Units.edbcommon.FreeAndNil(ref CursorToFree);
            FResultCursor = CursorToFree as TEDBLocalCursor;
		}

		/// <summary>
		/// Builds, only while FSubQueryColumns is null, a column mapping over the result cursor's
		/// first column and a value holder for it. Needs FResultCursor to exist, so Execute must
		/// have run.
		/// </summary>
		internal void CreateSubQuerySearch() {
			if (FSubQueryColumns == null)
			{
                FSubQueryColumns = new edbcursor.TEDBMappedCursorColumns(FResultCursor);
                FSubQueryColumns.Add(FResultCursor.CursorColumns[0]);
                FSubQueryValues = new edbcursor.TEDBContainedCursorColumnValues(FSubQueryColumns);
            }
		}

		/// <summary>
		/// Frees and clears the columns and values, so a later CreateSubQuerySearch builds them
		/// again.
		/// </summary>
		internal void FreeSubQuerySearch() {
			object ColumnsToFree = FSubQueryColumns;
            edbcommon.Units.edbcommon.FreeAndNil(ref ColumnsToFree);
            FSubQueryColumns = ColumnsToFree as edbcursor.TEDBMappedCursorColumns;
            object ValuesToFree = FSubQueryValues;
            edbcommon.Units.edbcommon.FreeAndNil(ref ValuesToFree);
            FSubQueryValues = ValuesToFree as edbcursor.TEDBContainedCursorColumnValues;
		}

		protected internal TEDBLocalCursor ResultCursor {
			get {
				TEDBLocalCursor Result_ = FResultCursor;
				return Result_;
			}
		}
		protected internal edbcursor.TEDBCursorRow ResultCursorRow {
			get {
				edbcursor.TEDBCursorRow Result_ = FResultCursorRow;
				return Result_;
			}
		}
		protected internal edbcursor.TEDBMappedCursorColumns SubQueryColumns {
			get {
				edbcursor.TEDBMappedCursorColumns Result_ = FSubQueryColumns;
				return Result_;
			}
		}
		protected internal edbcursor.TEDBContainedCursorColumnValues SubQueryValues {
			get {
				edbcursor.TEDBContainedCursorColumnValues Result_ = FSubQueryValues;
				return Result_;
			}
		}
		/// <summary>
		/// Subquery search objects are freed before the result cursor they map.
		/// </summary>
		public override void Dispose() {
			if (!Disposed_)
			{
                FreeSubQuerySearch();
                FreeResultCursor();
                base.Dispose();
                Disposed_ = true;
            }
		}

		/// <summary>
		/// Runs the query when there is no cursor yet or the query manager's AlwaysExecute or
		/// AlwaysExecuteCursor flag is set, then points ValueReference at the first cursor column's
		/// value in the current row. Otherwise it returns true and keeps the reference from the
		/// last run.
		/// </summary>
		public override bool Execute() {
			bool Result_;
			TEDBLocalCursor ResultCursorToUse;
			edbcursor.TEDBCursorRow ResultCursorRowToUse;
			bool UnPreparedCursor;

			UnPreparedCursor = false;
            if (FResultCursor == null || FQueryManager.AlwaysExecute || FQueryManager.AlwaysExecuteCursor)
            {
                if (FResultCursor == null)
                {
                    // First run: the query manager receives the token name and fills
                    // FResultCursor, and a row buffer is made from the new cursor. Later forced
                    // runs pass false and an empty name and reuse the existing cursor and row.
                    Result_ = FQueryManager.Execute(true, FTokens.Name, true, ref FResultCursor, ref UnPreparedCursor, false);
                    FResultCursorRow = FResultCursor.CreateRow();
                }
                else
                {
                    Result_ = FQueryManager.Execute(false, "", false, ref FResultCursor, ref UnPreparedCursor, false);
                }
                FResultCursor.GetCurrentRow(FResultCursorRow, false);
                ResultCursorToUse = FResultCursor;
                ResultCursorRowToUse = FResultCursorRow;
                // The first cursor column's source position picks the row entry; if that column
                // maps to source position 2, the reference becomes Values.Items[2].
                ValueReference = ResultCursorRowToUse.Values.Items[ResultCursorToUse.CursorColumns[0].SourceColumn.Position];
            }
            else
            {
                Result_ = true;
            }
			return Result_;
		}

		static TEDBQueryValue() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		public    TEDBQueryValue(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, edbexpr.TEDBExprToken TokensToUse) : base(DatabaseManagerToUse, EvaluatorToUse, TokensToUse)
		{
		}

		public    TEDBQueryValue()
		{
		}

		/// <summary>
		/// Carries the TEDBQueryValue type handle and a parent from nw.agg; ago holds the one
		/// instance, and sp constructs query values.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class oe : TEDBQueryManagerValue.nw
		{
			public static TEDBQueryValue.oe ago;
			public oe() 
			{
				FInstanceTypeHandle = typeof(TEDBQueryValue).TypeHandle;
				FClassParent = TEDBQueryManagerValue.nw.agg;
			}
			static oe() 
			{
				ago = new TEDBQueryValue.oe();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBQueryValue).TypeHandle);
			}
			public override object sp(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, edbexpr.TEDBExprToken TokensToUse) {
				object Result_ = new TEDBQueryValue(DatabaseManagerToUse, EvaluatorToUse, TokensToUse);
				return Result_;
			}
			public override object sp() {
				object Result_ = new TEDBQueryValue();
				return Result_;
			}
		}
	}
}
namespace edblocal
{
	/// <summary>
	/// List of view managers; CreateNew makes a TEDBViewManager owned by this list, and both
	/// default capacity and expand count are 8.
	/// </summary>
	[Borland.Delphi.TUnitName("edblocal")]
	public class TEDBViewManagers : TEDBSchemaObjectManagers
	{
		protected internal override TEDBSchemaObjectManager CreateNew(TEDBLocalDatabaseManager OwnerDatabaseManager, edbconfig.TEDBPrivilegedSchemaObject SchemaObject) {
            TEDBSchemaObjectManager Result_ = new TEDBViewManager(OwnerDatabaseManager, this, SchemaObject);
			return Result_;
		}

		protected internal override int GetDefaultCapacity() {
			int Result_ = 8;
			return Result_;
		}

		protected internal override int GetCapacityExpandCount() {
			int Result_ = 8;
			return Result_;
		}

		static TEDBViewManagers() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		public    TEDBViewManagers(TEDBLocalDatabaseManager OwnerDatabaseManager) : base(OwnerDatabaseManager)
		{
		}

		/// <summary>
		/// Carries the TEDBViewManagers type handle and a parent from mc.aem; agp holds the one
		/// instance.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class of : TEDBSchemaObjectManagers.mc
		{
			public static TEDBViewManagers.of agp;
			public of() 
			{
				FInstanceTypeHandle = typeof(TEDBViewManagers).TypeHandle;
				FClassParent = TEDBSchemaObjectManagers.mc.aem;
			}
			static of() 
			{
				agp = new TEDBViewManagers.of();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBViewManagers).TypeHandle);
			}
			public override object sp(TEDBLocalDatabaseManager OwnerDatabaseManager) {
				object Result_ = new TEDBViewManagers(OwnerDatabaseManager);
				return Result_;
			}
		}
	}
}
namespace edblocal
{
	/// <summary>
	/// List of routine managers; CreateNew makes a TEDBRoutineManager owned by this list, with
	/// default capacity and expand count of 16.
	/// </summary>
	[Borland.Delphi.TUnitName("edblocal")]
	public class TEDBRoutineManagers : TEDBSchemaObjectManagers
	{
		protected internal override TEDBSchemaObjectManager CreateNew(TEDBLocalDatabaseManager OwnerDatabaseManager, edbconfig.TEDBPrivilegedSchemaObject SchemaObject) {
            TEDBSchemaObjectManager Result_ = new TEDBRoutineManager(OwnerDatabaseManager, this, SchemaObject);
			return Result_;
		}

		protected internal override int GetDefaultCapacity() {
			int Result_ = 16;
			return Result_;
		}

		protected internal override int GetCapacityExpandCount() {
			int Result_ = 16;
			return Result_;
		}

		static TEDBRoutineManagers() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		public    TEDBRoutineManagers(TEDBLocalDatabaseManager OwnerDatabaseManager) : base(OwnerDatabaseManager)
		{
		}

		/// <summary>
		/// Carries the TEDBRoutineManagers type handle and a parent from mc.aem; agq holds the one
		/// instance.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class og : TEDBSchemaObjectManagers.mc
		{
			public static TEDBRoutineManagers.og agq;
			public og() 
			{
				FInstanceTypeHandle = typeof(TEDBRoutineManagers).TypeHandle;
				FClassParent = TEDBSchemaObjectManagers.mc.aem;
			}
			static og() 
			{
				agq = new TEDBRoutineManagers.og();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBRoutineManagers).TypeHandle);
			}
			public override object sp(TEDBLocalDatabaseManager OwnerDatabaseManager) {
				object Result_ = new TEDBRoutineManagers(OwnerDatabaseManager);
				return Result_;
			}
		}
	}
}
namespace edblocal
{
	/// <summary>
	/// Runs a stored procedure by name against a local database. Prepare opens the routine and
	/// collects parameter values, Execute runs it and may return a cursor, and Dispose closes the
	/// routine. The instance adds itself to the database manager's Procedures list on construction
	/// and removes itself on Dispose.
	/// </summary>
	[Borland.Delphi.TUnitName("edblocal")]
	public class TEDBLocalProcedureManager : edbprocmgr.TEDBProcedureManager
	{
		internal TEDBLocalDatabaseManager FDatabaseManager;
		internal TEDBRoutineManager FRoutineManager;
		/// <summary>
		/// Set to 0 when Execute starts and to the session's TotalProgressTime when it ends, on
		/// success or failure.
		/// </summary>
		internal uint FElapsedTime;
		internal edbconfig.TEDBCatalog GetCatalog() {
			edbconfig.TEDBCatalog Result_ = FDatabaseManager.Catalog;
			return Result_;
		}

		/// <summary>
		/// Rebuilds ParamValues from scratch: each parameter token is evaluated by the database
		/// evaluator and its value added, so the i-th entry is the i-th parameter token's value.
		/// Precompiled execution later reads values from these same tokens.
		/// </summary>
		internal void PrepareParams(edbexpr.TEDBExprToken ParamsToken) {
            ParamValues.DeleteAll();
            for (int Index = 0, LastIndex = ParamsToken.NumArguments - 1; Index <= LastIndex; Index++)
            {
                int I = Index;
                FDatabaseManager.Evaluator.EvaluateNextToken(ParamsToken.ArgumentTokens[I]);
                ParamValues.Add(ParamsToken.ArgumentTokens[I].Value);
            }
		}

		/// <summary>
		/// Parameter values are held in a referenced list, which PrepareParams fills with the
		/// parameter tokens' values.
		/// </summary>
		protected internal override edbparam.TEDBParamValues CreateParamValues() {
			edbparam.TEDBParamValues Result_ = new edbparam.TEDBReferencedParamValues();
			return Result_;
		}

		protected internal override uint GetElapsedTime() {
			uint Result_ = FElapsedTime;
			return Result_;
		}

		/// <summary>
		/// Progress callback for the evaluator context; Continue receives the result of the
		/// session's SetProgress.
		/// </summary>
		protected internal void DoProgress(int PercentDone, ref bool Continue) {
            Continue = FDatabaseManager.SessionManager.SetProgress(PercentDone);
		}

		protected internal void DoStatusMessage([System.Runtime.InteropServices.In] string StatusMsg) {
            FDatabaseManager.SessionManager.StatusMessage(StatusMsg);
		}

		protected internal void DoLogMessage([System.Runtime.InteropServices.In] string LogMsg) {
            FDatabaseManager.SessionManager.LogMessage(LogMsg);
		}

		/// <summary>
		/// Registers the new manager in the database manager's Procedures list.
		/// </summary>
		public TEDBLocalProcedureManager(TEDBLocalDatabaseManager DatabaseManagerToUse) {
            FDatabaseManager = DatabaseManagerToUse;
            FDatabaseManager.Procedures.AddObject(this);
		}

		/// <summary>
		/// Unregisters first. If closing the routine manager throws, the session's HandleException
		/// receives the error with 262 and it is rethrown, so base disposal and the Disposed_ flag
		/// are skipped.
		/// </summary>
		public override void Dispose() {
            if (!Disposed_)
            {
                FDatabaseManager.Procedures.RemoveObject(this);
                try
                {
                    if (FRoutineManager != null)
                    {
                        FRoutineManager.Close(false);
                        FRoutineManager = null;
                    }
                }
                catch (System.Exception Caught)
                {
                    Borland.Delphi.Units.System.ahy = Caught;
                    System.Exception e = Caught;
                    FDatabaseManager.SessionManager.HandleException(e, 262);
                    throw;
                }
                base.Dispose();
                Disposed_ = true;
            }
		}

		[Browsable(false)]
		public TEDBLocalDatabaseManager DatabaseManager {
			get {
				TEDBLocalDatabaseManager Result_ = FDatabaseManager;
				return Result_;
			}
		}
		[Browsable(false)]
		public edbconfig.TEDBCatalog Catalog {
			get {
				edbconfig.TEDBCatalog Result_ = GetCatalog();
				return Result_;
			}
		}
		/// <summary>
		/// Opens the routine with an empty source name and evaluates its parameter tokens; Execute
		/// reads FRoutineManager, so this must run first.
		/// </summary>
		public void Prepare([System.Runtime.InteropServices.In] string ProcedureToPrepare) {
            FRoutineManager = FDatabaseManager.OpenRoutine("", ProcedureToPrepare);
            PrepareParams(FRoutineManager.Routine.Definition.Tokens.ArgumentTokens[0]);
		}

		/// <summary>
		/// Runs the prepared routine as the system user inside a fresh evaluator context whose
		/// progress, status and log callbacks forward to the session. Status is reported with 0
		/// before running, 2 after success and 1 in the catch, which also ends progress, records
		/// elapsed time and passes the error to HandleException with 261 before rethrowing. Returns
		/// a cursor only for a script routine with a return statement, otherwise null.
		/// </summary>
		public override edbcursor.TEDBCursor Execute() {
			edbconfig.TEDBRoutine RoutineToExec;
			TEDBLocalSessionManager SessionManagerToUse;
			TEDBDatabaseEvaluator EvaluatorToUse;
			TEDBLocalSessionManager Result_;
			edbcursor.TEDBCursor ReturnCursor;

            ReturnCursor = null;
            FElapsedTime = 0U;
            try
            {
                SessionManagerToUse = FDatabaseManager.SessionManager;
                SessionManagerToUse.ExecuteStatus(0, FRoutineManager.Routine.Definition, false, 0U, false, 0);
                SessionManagerToUse.StartProgress();
                SessionManagerToUse.PushCurrentUser();
                SessionManagerToUse.SetCurrentUser(SessionManagerToUse.Config.SystemUser);
                try
                {
                    RoutineToExec = FRoutineManager.Routine;
                    FDatabaseManager.Evaluator.StartContext();
                    try
                    {
                        EvaluatorToUse = FDatabaseManager.Evaluator;
                        EvaluatorToUse.Context.OnProgress = new edbsessionmgr.TEDBProgressEvent(DoProgress);
                        EvaluatorToUse.Context.OnStatusMessage = new edbsessionmgr.TEDBStatusMessageEvent(DoStatusMessage);
                        EvaluatorToUse.Context.OnLogMessage = new edbsessionmgr.TEDBLogMessageEvent(DoLogMessage);
                        // Clears the context's abort flag before the routine starts.
                        EvaluatorToUse.Context.Aborted = false;
                        EvaluatorToUse.EvaluateReturnStatement(RoutineToExec.Definition.Tokens.ArgumentTokens[3], false);
                        switch (RoutineToExec.ImplementationType)
                        {
                            case edbconfig.TEDBRoutineImplementationType.editSCRIPT:
                                FDatabaseManager.Evaluator.EvaluateRoutine(RoutineToExec.Definition.Tokens);
                                if (RoutineToExec.Definition.Tokens.ArgumentTokens[3] != null)
                                {
                                    // The cursor is read from the return statement's value before
                                    // FreeResultCursor(false) is called on that value;
                                    // ReturnCursor keeps the reference for the caller.
                                    TEDBStatementValue ReturnValue = (object)RoutineToExec.Definition.Tokens.ArgumentTokens[3].Value as TEDBStatementValue;
                                    ReturnCursor = ReturnValue.ResultCursor;
                                    ReturnValue.FreeResultCursor(false);
                                }
                                break;
                            case edbconfig.TEDBRoutineImplementationType.editPRECOMPILED:
                                // Unlike the routine reference value, no return slot is appended;
                                // the list holds only the parameter values, in order.
                                RoutineToExec.ReferencedParamValues.DeleteAll();
                                edbexpr.TEDBExprToken ParamsToExec = RoutineToExec.Definition.Tokens.ArgumentTokens[0];
                                for (int Index = 0, LastIndex = ParamsToExec.NumArguments - 1; Index <= LastIndex; Index++)
                                {
                                    int I = Index;
                                    RoutineToExec.ReferencedParamValues.Add(ParamsToExec.ArgumentTokens[I].Value);
                                }
                                RoutineToExec.CallExternalRoutine();
                                break;
                        }
                    }
                    finally
                    {
                        // EndContext runs even when the routine throws, closing the context
                        // StartContext opened.
                        EvaluatorToUse = FDatabaseManager.Evaluator;
                        EvaluatorToUse.EndContext();
                    }
                    // Reached only on success: progress ends and the elapsed time is recorded
                    // before status 2 is reported.
                    SessionManagerToUse = FDatabaseManager.SessionManager;
                    SessionManagerToUse.EndProgress();
                    FElapsedTime = SessionManagerToUse.TotalProgressTime;
                    SessionManagerToUse.ExecuteStatus(2, FRoutineManager.Routine.Definition, true, FElapsedTime, false, 0);
                }
                finally
                {
                    // Restores the caller's user on success or failure.
                    SessionManagerToUse = FDatabaseManager.SessionManager;
                    SessionManagerToUse.PopCurrentUser();
                }
            }
            catch (System.Exception Caught)
            {
                Borland.Delphi.Units.System.ahy = Caught;
                System.Exception e = Caught;
                Result_ = FDatabaseManager.SessionManager;
                Result_.EndProgress();
                FElapsedTime = Result_.TotalProgressTime;
                Result_.ExecuteStatus(1, FRoutineManager.Routine.Definition, true, FElapsedTime, false, 0);
                Result_.HandleException(e, 261);
                throw;
            }
            return ReturnCursor;
		}

		static TEDBLocalProcedureManager() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
		}

		public    TEDBLocalProcedureManager()
		{
		}

		/// <summary>
		/// Carries the TEDBLocalProcedureManager type handle and a parent from im.aax; agr holds
		/// the one instance the static constructor creates.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class oh : edbprocmgr.TEDBProcedureManager.im
		{
			public static TEDBLocalProcedureManager.oh agr;
			public oh() 
			{
				FInstanceTypeHandle = typeof(TEDBLocalProcedureManager).TypeHandle;
				FClassParent = edbprocmgr.TEDBProcedureManager.im.aax;
			}
			static oh() 
			{
				agr = new TEDBLocalProcedureManager.oh();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBLocalProcedureManager).TypeHandle);
			}
			public override object sp(TEDBLocalDatabaseManager DatabaseManagerToUse) {
				object Result_ = new TEDBLocalProcedureManager(DatabaseManagerToUse);
				return Result_;
			}
			public override object sp() {
				object Result_ = new TEDBLocalProcedureManager();
				return Result_;
			}
		}
	}
}
