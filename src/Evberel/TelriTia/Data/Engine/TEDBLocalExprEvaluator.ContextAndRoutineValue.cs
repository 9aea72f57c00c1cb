/*
 * Holds the state an expression evaluator carries while it runs, and wraps a stored routine call
 * as a typed value. TEDBEvaluatorContext keeps a base database manager and a current one that can
 * be switched for a while and then restored by ResetDatabaseManager, plus one handler per callback
 * and a set of status fields that Assign copies from one context to another. TEDBRoutineValue must
 * be prepared before it executes: Prepare opens the context's current database manager and gets a
 * procedure manager from it. Execute pushes parameters, runs the routine, copies outputs and the
 * result value back, and keeps any returned cursor and its current row. UnPrepare, which Dispose
 * also runs, releases all of them; the nested classes nt, nu and nv create instances through xg.
 */
namespace Evberel.TelriTia.Data.Engine {
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using Evberel.TelriTia.Data.Engine.Units;
    
    
    #region TEDBLocalExprEvaluator

    public partial class TEDBLocalExprEvaluator : TEDBExprEvaluator {
        
        /// <summary>Metamodel for <see cref="TEDBLocalExprEvaluator"/>.</summary>
        public new partial class nt : TEDBExprEvaluator.dx {
            
            /// <summary>
            /// Creates a TEDBLocalExprEvaluator from the given character set and null-behavior
            /// flag; the flag carries a default of true in the parameter metadata, and the new
            /// evaluator is returned as a plain Object.
            /// </summary>
            public override Object xg(int CharacterSetToUse, [System.Runtime.InteropServices.DefaultParameterValue(true)] Boolean UseStandardNullBehavior) {
                object _result = new TEDBLocalExprEvaluator(CharacterSetToUse, UseStandardNullBehavior);
                return _result;
            }
        }
    }
    #endregion

    #region TEDBEvaluatorContext

    /// <summary>
    /// Shared run-time state for one evaluation: which database managers to use, which callbacks to
    /// raise, status flags, and the table and row values being worked on. Apart from the
    /// database-manager methods and Assign, the members here only store and return values.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBEvaluatorContext : object {
        
        /// <summary>
        /// Base database manager, set only through SetDatabaseManager; ResetDatabaseManager always
        /// returns FCurrentDatabaseManager to this one.
        /// </summary>
        internal TEDBLocalDatabaseManager FDatabaseManager;
        
        /// <summary>
        /// Manager in use at the moment; it equals FDatabaseManager unless
        /// SetCurrentDatabaseManager has pointed it somewhere else.
        /// </summary>
        internal TEDBLocalDatabaseManager FCurrentDatabaseManager;
        
        /// <summary>
        /// Holds at most one handler, because the event's add accessor overwrites this field
        /// instead of combining delegates.
        /// </summary>
        internal TEDBProgressEvent FOnProgress;
        
        internal TEDBUserStatusMessageEvent FOnStatusMessage;
        
        internal TEDBLogMessageEvent FOnLogMessage;
        
        internal TEDBEvaluatorNotificationEvent FOnNotification;
        
        /// <summary>
        /// Stored flag with no behavior of its own in this class; it is kept here so that Assign
        /// can carry it to another context.
        /// </summary>
        internal Boolean FAborted;
        
        internal Boolean FStatementResult;
        
        internal TEDBEvaluationState FEvaluationState;
        
        internal Boolean FNotifyExceptions;
        
        /// <summary>
        /// Exception object kept with the context; like the other status fields it is only stored,
        /// returned and copied here.
        /// </summary>
        internal EEDBException FCurException;
        
        internal Boolean FRetryAfterException;
        
        internal Boolean FLoadingUpdates;
        
        internal Boolean FFoundErrors;
        
        /// <summary>
        /// Operation kind stored for whoever handles the current table; nothing in this class
        /// branches on it.
        /// </summary>
        internal TEDBTableOperation FOperationType;
        
        /// <summary>
        /// Table and row-value references for the row being evaluated and the row being built; they
        /// are held by reference and never created or freed here.
        /// </summary>
        internal TEDBVirtualTable FCurrentTable;
        
        internal TEDBRowValues FCurrentRowValues;
        
        internal TEDBRowValues FResultRowValues;

        /// <summary>
        /// Forces the edblocal unit type's static constructor to run before this class is first
        /// used, so that unit's setup is in place.
        /// </summary>
        static TEDBEvaluatorContext() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
        }

        #region Methods

        /// <summary>
        /// Sets both the base and the current manager, so any earlier temporary switch is dropped
        /// without closing the manager that was current.
        /// </summary>
        protected internal void SetDatabaseManager(TEDBLocalDatabaseManager DatabaseManagerToUse) {
            this.FDatabaseManager = DatabaseManagerToUse;
            this.FCurrentDatabaseManager = this.FDatabaseManager;
        }
        
        /// <summary>
        /// Switches only the current manager; the base one stays as it is for ResetDatabaseManager
        /// to come back to.
        /// </summary>
        protected internal void SetCurrentDatabaseManager(TEDBLocalDatabaseManager DatabaseManagerToUse) {
            this.FCurrentDatabaseManager = DatabaseManagerToUse;
        }
        
        /// <summary>
        /// Closes the temporary manager, if one is in use, and returns to the base manager.
        /// </summary>
        protected internal void ResetDatabaseManager() {
            try {
                // When current and base are the same object it must stay open, so Close is called
                // only for a different manager.
                if (!object.Equals(this.FCurrentDatabaseManager, this.FDatabaseManager)) {
                    this.FCurrentDatabaseManager.Close(false);
                }
            }
            finally {
                // Runs in finally so the context points back at the base manager even when Close
                // throws.
                this.FCurrentDatabaseManager = this.FDatabaseManager;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read-only view of the base manager; it can be changed only through SetDatabaseManager.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public TEDBLocalDatabaseManager DatabaseManager {
            get {
                object _result = this.FDatabaseManager;
                return ((TEDBLocalDatabaseManager)(_result));
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBLocalDatabaseManager CurrentDatabaseManager {
            get {
                object _result = this.FCurrentDatabaseManager;
                return ((TEDBLocalDatabaseManager)(_result));
            }
        }
        
        /// <summary>
        /// Synchronized, so reads and writes of the handler lock on this context instance, as do
        /// the event accessors that call them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public TEDBProgressEvent get_OnProgress() {
            object _result = this.FOnProgress;
            return ((TEDBProgressEvent)(_result));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void set_OnProgress(TEDBProgressEvent Value) {
            this.FOnProgress = Value;
        }
        
        /// <summary>
        /// Single-handler event: adding replaces whatever handler was stored, and removing clears
        /// the field only when the given delegate equals the stored one, so removing a handler that
        /// is not stored leaves the current one in place.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public event TEDBProgressEvent OnProgress {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.set_OnProgress(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                // Delegate equality decides the match; after two adds of A then B, removing A does
                // nothing and removing B leaves no handler.
                if (this.FOnProgress == value) {
                    this.set_OnProgress(null);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public TEDBUserStatusMessageEvent get_OnStatusMessage() {
            object _result = this.FOnStatusMessage;
            return ((TEDBUserStatusMessageEvent)(_result));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void set_OnStatusMessage(TEDBUserStatusMessageEvent Value) {
            this.FOnStatusMessage = Value;
        }
        
        /// <summary>
        /// Same single-handler scheme as OnProgress, applied to the status-message callback.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public event TEDBUserStatusMessageEvent OnStatusMessage {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.set_OnStatusMessage(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                if (this.FOnStatusMessage == value) {
                    this.set_OnStatusMessage(null);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public TEDBLogMessageEvent get_OnLogMessage() {
            object _result = this.FOnLogMessage;
            return ((TEDBLogMessageEvent)(_result));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void set_OnLogMessage(TEDBLogMessageEvent Value) {
            this.FOnLogMessage = Value;
        }
        
        /// <summary>
        /// Same single-handler scheme as OnProgress, applied to the log-message callback.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public event TEDBLogMessageEvent OnLogMessage {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.set_OnLogMessage(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                if (this.FOnLogMessage == value) {
                    this.set_OnLogMessage(null);
                }
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public TEDBEvaluatorNotificationEvent get_OnNotification() {
            object _result = this.FOnNotification;
            return ((TEDBEvaluatorNotificationEvent)(_result));
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public void set_OnNotification(TEDBEvaluatorNotificationEvent Value) {
            this.FOnNotification = Value;
        }
        
        /// <summary>
        /// Same single-handler scheme as OnProgress, applied to the notification callback.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public event TEDBEvaluatorNotificationEvent OnNotification {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.set_OnNotification(value);
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                if (this.FOnNotification == value) {
                    this.set_OnNotification(null);
                }
            }
        }
        
        /// <summary>
        /// Plain read-write access to the stored flag; setting it triggers nothing in this class.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public Boolean Aborted {
            get {
                object _result = this.FAborted;
                return ((Boolean)(_result));
            }
            set {
                this.FAborted = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public Boolean StatementResult {
            get {
                object _result = this.FStatementResult;
                return ((Boolean)(_result));
            }
            set {
                this.FStatementResult = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBEvaluationState EvaluationState {
            get {
                object _result = this.FEvaluationState;
                return ((TEDBEvaluationState)(_result));
            }
            set {
                this.FEvaluationState = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public Boolean NotifyExceptions {
            get {
                object _result = this.FNotifyExceptions;
                return ((Boolean)(_result));
            }
            set {
                this.FNotifyExceptions = value;
            }
        }
        
        /// <summary>
        /// The setter stores the reference as given; nothing here raises or clears it.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public EEDBException CurException {
            get {
                object _result = this.FCurException;
                return ((EEDBException)(_result));
            }
            set {
                this.FCurException = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public Boolean RetryAfterException {
            get {
                object _result = this.FRetryAfterException;
                return ((Boolean)(_result));
            }
            set {
                this.FRetryAfterException = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public Boolean LoadingUpdates {
            get {
                object _result = this.FLoadingUpdates;
                return ((Boolean)(_result));
            }
            set {
                this.FLoadingUpdates = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public Boolean FoundErrors {
            get {
                object _result = this.FFoundErrors;
                return ((Boolean)(_result));
            }
            set {
                this.FFoundErrors = value;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public TEDBTableOperation OperationType {
            get {
                object _result = this.FOperationType;
                return ((TEDBTableOperation)(_result));
            }
            set {
                this.FOperationType = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBVirtualTable CurrentTable {
            get {
                object _result = this.FCurrentTable;
                return ((TEDBVirtualTable)(_result));
            }
            set {
                this.FCurrentTable = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBRowValues CurrentRowValues {
            get {
                object _result = this.FCurrentRowValues;
                return ((TEDBRowValues)(_result));
            }
            set {
                this.FCurrentRowValues = value;
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBRowValues ResultRowValues {
            get {
                object _result = this.FResultRowValues;
                return ((TEDBRowValues)(_result));
            }
            set {
                this.FResultRowValues = value;
            }
        }

        #endregion

        /// <summary>
        /// Copies all 18 fields from the given context field by field, including both database
        /// managers and all four handlers; the objects they refer to are not cloned, so both
        /// contexts share the same managers, table and row-value objects.
        /// </summary>
        public void Assign(TEDBEvaluatorContext ContextToAssign) {
            this.FDatabaseManager = ContextToAssign.FDatabaseManager;
            this.FCurrentDatabaseManager = ContextToAssign.FCurrentDatabaseManager;
            this.FOnProgress = ContextToAssign.FOnProgress;
            this.FOnStatusMessage = ContextToAssign.FOnStatusMessage;
            this.FOnLogMessage = ContextToAssign.FOnLogMessage;
            this.FOnNotification = ContextToAssign.FOnNotification;
            this.FAborted = ContextToAssign.FAborted;
            this.FStatementResult = ContextToAssign.FStatementResult;
            this.FEvaluationState = ContextToAssign.FEvaluationState;
            this.FNotifyExceptions = ContextToAssign.FNotifyExceptions;
            this.FCurException = ContextToAssign.FCurException;
            this.FRetryAfterException = ContextToAssign.FRetryAfterException;
            this.FLoadingUpdates = ContextToAssign.FLoadingUpdates;
            this.FFoundErrors = ContextToAssign.FFoundErrors;
            this.FOperationType = ContextToAssign.FOperationType;
            this.FCurrentTable = ContextToAssign.FCurrentTable;
            this.FCurrentRowValues = ContextToAssign.FCurrentRowValues;
            this.FResultRowValues = ContextToAssign.FResultRowValues;
        }

        /// <summary>
        /// Releases the instance through the Borland.Delphi TObjectHelper instead of freeing
        /// anything itself.
        /// </summary>
        public void Free() {
            Borland.Delphi.TObjectHelper.Free(this);
        }
        
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
        public Borland.Delphi.g ClassType() {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }
        
        /// <summary>
        /// These static helpers take a nu instance as Self and pass the call straight on to the
        /// matching Borland.Delphi TObjectHelper method.
        /// </summary>
        [Borland.Delphi.TMethodAttribute(4)]
        public static String ClassName(nu Self) {
            return Borland.Delphi.TObjectHelper.ClassName(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static Boolean ClassNameIs(nu Self, [System.Runtime.InteropServices.In] String Name) {
            return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.g))]
        public static Borland.Delphi.g ClassParent(nu Self) {
            return Borland.Delphi.TObjectHelper.ClassParent(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static System.Type ClassInfo(nu Self) {
            return Borland.Delphi.TObjectHelper.ClassInfo(Self);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static Boolean InheritsFrom(nu Self, Borland.Delphi.g AClass) {
            return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static System.Reflection.MemberInfo MethodAddress(nu Self, [System.Runtime.InteropServices.In] String AName) {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }
        
        [Borland.Delphi.TMethodAttribute(4)]
        public static String MethodName(nu Self, System.Reflection.MemberInfo ACode) {
            return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
        }
        
        /// <summary>
        /// Looks up a field by name through TObjectHelper on this instance.
        /// </summary>
        public Object FieldAddress([System.Runtime.InteropServices.In] String AName) {
            return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
        }

        /// <summary>
        /// Hands the message to TObjectHelper.Dispatch, which may replace it through the ref
        /// parameter.
        /// </summary>
        public void Dispatch(ref object Message) {
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }


        /// <summary>Metamodel for <see cref="TEDBEvaluatorContext"/>.</summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        [CLSCompliant(false)]
        public class nu : Borland.Delphi.g {
            
            /// <summary>
            /// The single shared nu instance, created when nu's static constructor runs.
            /// </summary>
            public static TEDBEvaluatorContext.nu aki;
            
            /// <summary>
            /// Creates the shared instance first, then makes sure TEDBEvaluatorContext's own static
            /// constructor, and so the edblocal unit setup, has run.
            /// </summary>
            static nu() {
                TEDBEvaluatorContext.nu.aki = new TEDBEvaluatorContext.nu();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBEvaluatorContext).TypeHandle);
            }

            public nu() {
                // Records the type that this nu describes, namely TEDBEvaluatorContext.
                this.FInstanceTypeHandle = typeof(TEDBEvaluatorContext).TypeHandle;
            }
            
            /// <summary>
            /// Creates a new context through its parameterless constructor; all fields start at
            /// their defaults, so no database manager is set yet.
            /// </summary>
            public virtual Object xg() {
                object _result = new TEDBEvaluatorContext();
                return _result;
            }
        }
    }
    #endregion

    #region TEDBRoutineValue

    /// <summary>
    /// Value produced by calling a stored routine; it owns the procedure manager, the result cursor
    /// and its row, and keeps the database manager open between Prepare and UnPrepare.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBRoutineValue : TEDBContainedValue {
        
        /// <summary>
        /// Evaluator whose Context supplies the database manager in Prepare and which copies
        /// parameters in and out in Execute.
        /// </summary>
        internal TEDBLocalExprEvaluator FEvaluator;
        
        /// <summary>
        /// Token for the routine call; it gives the value's type details as well as the name, line
        /// and column used in every error message here.
        /// </summary>
        internal TEDBExprToken FTokens;
        
        /// <summary>
        /// Manager opened by Prepare and closed by UnPrepare; it is null whenever the value is not
        /// prepared.
        /// </summary>
        internal TEDBLocalDatabaseManager FDatabaseManager;
        
        /// <summary>
        /// Non-null exactly when Prepare has succeeded; CheckRoutinePrepared tests this field.
        /// </summary>
        internal TEDBLocalProcedureManager FProcedureManager;
        
        /// <summary>
        /// Cursor returned by the last Execute, or null when the routine returned none.
        /// </summary>
        internal TEDBLocalCursor FResultCursor;
        
        internal TEDBCursorRow FResultCursorRow;

        /// <summary>
        /// Forces the edblocal unit's static constructor to run before this class is used.
        /// </summary>
        static TEDBRoutineValue() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
        }

        #region Methods
        
        /// <summary>
        /// Always frees the row; the cursor is freed only when FreeCursor is true, and when it is
        /// false the reference is simply dropped, leaving the cursor to whoever else holds it.
        /// </summary>
        protected internal void FreeResultCursor([System.Runtime.InteropServices.DefaultParameterValue(true)] Boolean FreeCursor) {
            // FreeAndNil takes a ref Object, so each field goes through a local and is then
            // written back from what the call leaves in it.
            Object O = this.FResultCursorRow;
            edbcommon.FreeAndNil(ref O);
            this.FResultCursorRow = ((TEDBCursorRow)(O));
            if (FreeCursor) {
                Object O0 = this.FResultCursor;
                edbcommon.FreeAndNil(ref O0);
                this.FResultCursor = ((TEDBLocalCursor)(O0));
            }
            else  {
                this.FResultCursor = null;
            }
        }
        
        /// <summary>
        /// Virtual; the base version always throws code 1000, with the cursor name, line and column
        /// filling the first three %s slots and the fixed reason the fourth.
        /// </summary>
        protected internal virtual void CursorNotOpenError([System.Runtime.InteropServices.In] String CursorName, Int32 Line, Int32 Column) {
            const int Code = 1000;
            String[] Args = new String[4] {
                    CursorName,
                    edbstring.IntToString(Line),
                    edbstring.IntToString(Column),
                    "An attempt was made to access a closed cursor"};
            String Msg = edbstring.FormatString("An error occurred with the cursor %s at line %s and column %s (%s)", Args);
            throw new EEDBException(Code, Msg);
        }
        
        /// <summary>
        /// Only checks that a result cursor is held; it does not check whether that cursor still
        /// has rows.
        /// </summary>
        protected internal void CheckCursorOpen([System.Runtime.InteropServices.In] String CursorName, Int32 Line, Int32 Column) {
            if (this.FResultCursor == null) {
                this.CursorNotOpenError(CursorName, Line, Column);
            }
        }
        
        /// <summary>
        /// Throws code 901 and reports the position of the routine token, not a position passed in;
        /// the routine name is used only inside the inner reason text.
        /// </summary>
        protected internal virtual void RoutineNotPreparedError([System.Runtime.InteropServices.In] String RoutineName) {
            const int Code = 901;
            String[] Args = new String[4] {
                    this.FTokens.Name,
                    edbstring.IntToString(this.FTokens.Line),
                    edbstring.IntToString(this.FTokens.Col),
                    edbstring.FormatString("An attempt was made to execute the unprepared procedure %s", new String[1] {
                            RoutineName})};
            String Msg = edbstring.FormatString("An error occurred with the %s routine at line %s and column %s (%s)", Args);
            throw new EEDBException(Code, Msg, this.FTokens.Line, this.FTokens.Col);
        }
        
        /// <summary>
        /// Prepared means a procedure manager is held, which Prepare sets and UnPrepare clears.
        /// </summary>
        protected internal void CheckRoutinePrepared() {
            if (this.FProcedureManager == null) {
                this.RoutineNotPreparedError(this.FTokens.Name);
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The character set goes to the base value, and the data type, subtype, scale and
        /// collation are taken from the token, so the value has the routine's declared result type
        /// before it is ever run.
        /// </summary>
        public TEDBRoutineValue(TEDBLocalExprEvaluator EvaluatorToUse, Int32 CharacterSetToUse, TEDBExprToken TokensToUse) : 
                base(CharacterSetToUse) {
            this.FEvaluator = EvaluatorToUse;
            this.FTokens = TokensToUse;
            this.DataType = this.FTokens.DataType;
            this.SubType = this.FTokens.SubType;
            this.Scale = this.FTokens.Scale;
            this.Collation = this.FTokens.Collation;
        }
        #endregion
        
        #region Destructor

        /// <summary>
        /// The Disposed_ guard makes a second call do nothing, and UnPrepare runs before the base
        /// Dispose so the cursor, procedure manager and database manager are all released first.
        /// </summary>
        public override void Dispose() {
            if (!this.Disposed_) {
                this.UnPrepare();
                base.Dispose();
                this.Disposed_ = true;
            }
        }
        #endregion

        #region Properties
        
        [System.ComponentModel.Browsable(false)]
        public TEDBLocalCursor ResultCursor {
            get {
                object _result = this.FResultCursor;
                return ((TEDBLocalCursor)(_result));
            }
        }
        
        [System.ComponentModel.Browsable(false)]
        public TEDBCursorRow ResultCursorRow {
            get {
                object _result = this.FResultCursorRow;
                return ((TEDBCursorRow)(_result));
            }
        }

        #endregion

        /// <summary>
        /// Any earlier preparation is released first, so calling Prepare again does not leave the
        /// old procedure manager or an extra open database manager behind.
        /// </summary>
        public void Prepare([System.Runtime.InteropServices.In] String RoutineToPrepare) {
            this.UnPrepare();
            // Reads the context's current manager at this moment, so a temporary manager set with
            // SetCurrentDatabaseManager is the one used and kept open.
            this.FDatabaseManager = this.FEvaluator.Context.CurrentDatabaseManager;
            // Opens with no lock; UnPrepare later pairs this Open with a Close.
            this.FDatabaseManager.Open(TEDBLockType.ltNone);
            // The `as` cast gives null for a procedure manager of any other type.
            this.FProcedureManager = this.FDatabaseManager.PrepareProcedure(RoutineToPrepare) as TEDBLocalProcedureManager;
            // Marks the procedure manager as running inside a routine and tells it to free the
            // statement behind the cursor it returns.
            this.FProcedureManager.InRoutine = true;
            this.FProcedureManager.FreeReturnCursorStatement = true;
        }
        
        /// <summary>
        /// Undoes Prepare in reverse order: result cursor and row, then procedure manager, then the
        /// database manager, and finally marks the value Null.
        /// </summary>
        public void UnPrepare() {
            this.FreeResultCursor(true);
            Object O = this.FProcedureManager;
            edbcommon.FreeAndNil(ref O);
            this.FProcedureManager = ((TEDBLocalProcedureManager)(O));
            // The null check lets UnPrepare run when nothing was prepared, as happens on the first
            // Prepare or when Dispose follows a failed Prepare.
            if (this.FDatabaseManager != null) {
                this.FDatabaseManager.Close(false);
                this.FDatabaseManager = null;
            }
            this.Null = true;
        }
        
        /// <summary>
        /// Runs the prepared routine with the given parameter token; afterwards the value holds the
        /// routine's result or Null, and ResultCursor and ResultCursorRow hold any returned cursor.
        /// </summary>
        public void Execute(TEDBExprToken ParamsToken) {
            // The previous run's cursor and row are released before anything else, so they never
            // survive a new call, even one that fails.
            this.FreeResultCursor(true);
            // Sits outside the try below, so a not-prepared error reaches the caller as raised,
            // without the wrapping that the catch adds.
            this.CheckRoutinePrepared();
            TEDBLocalProcedureManager ProcedureManager = this.FProcedureManager;
            try {
                // PushParams comes before the inputs are copied, and the finally below always pops
                // them, so the parameter stack stays balanced even when the routine throws.
                ProcedureManager.PushParams(ParamsToken);
                try {
                    this.FEvaluator.AssignInputParams(ParamsToken, ProcedureManager.ParamValues);
                    // Only when the enclosing token is a CURSOR token is its name given to the
                    // procedure manager as the name of the result cursor.
                    if ((this.FTokens.UpperToken != null)) {
                        if ((this.FTokens.UpperToken.TokenType == TEDBTokenType.ttCURSOR)) {
                            ProcedureManager.ResultCursorName = this.FTokens.UpperToken.Name;
                        }
                    }
                    // The `as` cast leaves FResultCursor null when nothing, or a cursor of another
                    // type, is returned, and then no row is created below.
                    this.FResultCursor = ProcedureManager.Execute() as TEDBIndexedLocalCursor;
                    // Output parameters are copied back only after a successful run, before the
                    // result value is read.
                    this.FEvaluator.AssignOutputParams(ParamsToken, ProcedureManager.ParamValues);
                    // A missing result value sets Null, so a routine that returns nothing does not
                    // keep the result of an earlier call.
                    if ((ProcedureManager.GetResultValue() != null)) {
                        this.Assign(ProcedureManager.GetResultValue());
                    }
                    else  {
                        this.Null = true;
                    }
                    if ((this.FResultCursor != null)) {
                        // Creates a row buffer for the cursor and loads the cursor's current row
                        // into it, so ResultCursorRow is ready to read as soon as Execute returns.
                        this.FResultCursorRow = this.FResultCursor.CreateRow(true);
                        this.FResultCursor.GetCurrentRow(this.FResultCursorRow, false);
                    }
                }
                finally {
                    ProcedureManager.PopParams(ParamsToken);
                }
            }
            catch (Exception E) {
                // The caught exception is stored in Borland.Delphi.Units.System.aps before it is
                // wrapped.
                Borland.Delphi.Units.System.aps = E;
                // EEDBException keeps its own error code, while any other exception becomes code
                // 901; both get the routine's name and position as a prefix, and the inner message
                // in parentheses.
                if ((E is EEDBException)) {
                    int ErrorCode = ((E as EEDBException).ErrorCode);
                    String Msg = edbstring.FormatString("An error occurred with the %s routine at line %s and column %s (%s)", new String[4] {
                            this.FTokens.Name,
                            edbstring.IntToString(this.FTokens.Line),
                            edbstring.IntToString(this.FTokens.Col),
                            (E as EEDBException).ErrorMsg});
                    throw new EEDBException(ErrorCode, Msg, this.FTokens.Line, this.FTokens.Col);
                }
                else  {
                    const int ErrorCode = 901;
                    String Msg = edbstring.FormatString("An error occurred with the %s routine at line %s and column %s (%s)", new String[4] {
                            this.FTokens.Name,
                            edbstring.IntToString(this.FTokens.Line),
                            edbstring.IntToString(this.FTokens.Col),
                            E.Message});
                    throw new EEDBException(ErrorCode, Msg, this.FTokens.Line, this.FTokens.Col);
                }
            }
        }


        [System.Runtime.InteropServices.ComVisible(false)]
        [CLSCompliant(false)]
        public new class nv : TEDBContainedValue.ds {
            
            public static TEDBRoutineValue.nv akj;
            
            /// <summary>
            /// Creates the shared akj instance, then makes sure TEDBRoutineValue's static
            /// constructor has run.
            /// </summary>
            static nv() {
                TEDBRoutineValue.nv.akj = new TEDBRoutineValue.nv();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBRoutineValue).TypeHandle);
            }

            public nv() {
                this.FInstanceTypeHandle = typeof(TEDBRoutineValue).TypeHandle;
                // Unlike nu, this one also sets FClassParent, linking it to
                // TEDBContainedValue.ds.aai.
                this.FClassParent = TEDBContainedValue.ds.aai;
            }
            
            /// <summary>
            /// Override that builds a TEDBRoutineValue from the evaluator, character set and token
            /// and returns it as an Object; the value starts unprepared.
            /// </summary>
            public override Object xg(TEDBLocalExprEvaluator EvaluatorToUse, Int32 CharacterSetToUse, TEDBExprToken TokensToUse) {
                object _result = new TEDBRoutineValue(EvaluatorToUse, CharacterSetToUse, TokensToUse);
                return _result;
            }
        }
    }
    #endregion
}
