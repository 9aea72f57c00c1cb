/*
 * Provides an ADO.NET command over the TelriTia engine. EDBCommand holds SQL text, a command type
 * and a parameter collection, and runs them through a statement, script or procedure manager taken
 * from its connection. Assigning CommandText classifies the text and, for plain statements, parses
 * it into an internal form and a parameter list. Prepare gets the matching manager and reconciles
 * parameters with the engine's parameter values; Execute copies input values in, runs, copies
 * outputs back and keeps the resulting cursor and row. A reader or cursor built on that result
 * marks the command as opened, which blocks changes to text, type and connection until Close frees
 * the cursor.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data;
using Evberel.TelriTia.Data.Units;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;
using EDBProviderDataType = Evberel.TelriTia.Data.EDBType;

namespace Evberel.TelriTia.Data {
	/// <summary>
	/// The kind of SQL text a command holds, worked out by main.StatementTypeToCommandTextType
	/// when CommandText is assigned while CommandType is Text.
	/// </summary>
	public enum EDBCommandTextType : byte {
		/// <summary>
		/// Unknown is also the field's value before any text is assigned; like Script, it leaves
		/// the text unparsed.
		/// </summary>
		Unknown,
		Select,
		SQLDML,
		SQLDDL,
		SQLDCL,
		SQLEXECUTEIMMEDIATE,
		/// <summary>
		/// Script text is kept as written; its parameters come from the script manager at Prepare
		/// through CreateParameters, not from parsing.
		/// </summary>
		Script
	}

	/// <summary>
	/// Keeps one prepared engine manager, chosen by CommandType and CommandTextType, plus the
	/// cursor and row of the last run; Close frees the cursor and row, and UnPrepare frees the
	/// manager as well.
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
	[ToolboxBitmap(typeof(EDBCommand))]
	public class EDBCommand : DbCommand, ICloneable {
		public EDBCommand() : base() {
			Initialize();
		}

		public EDBCommand(string CommandText) : base() {
			Initialize();
			this.CommandText = CommandText;
		}

		/// <summary>
		/// _Connection is set before Initialize so that Initialize registers the command with it;
		/// CommandText is assigned last so it is parsed with the defaults Initialize sets (Text
		/// type, ParamCheck on).
		/// </summary>
		public EDBCommand(string CommandText, EDBConnection Connection) : base() {
			_Connection = Connection;
			Initialize();
			this.CommandText = CommandText;
		}

		/// <summary>
		/// The transaction is stored directly, so the connection match that the Transaction setter
		/// checks is not applied here.
		/// </summary>
		public EDBCommand(string CommandText, EDBConnection Connection, EDBTransaction Transaction) : base() {
			_Connection = Connection;
			_Transaction = Transaction;
			Initialize();
			this.CommandText = CommandText;
		}

		internal EDBConnection _Connection;
		internal EDBTransaction _Transaction;
		/// <summary>
		/// Text as the caller assigned it; _InternalCommandText is what goes to the engine, the
		/// ParseSQL output for parsed statement kinds and otherwise the same string.
		/// </summary>
		internal string _CommandText;
		internal string _InternalCommandText;
		internal EDBCommandTextType _CommandTextType;
		internal CommandType _CommandType;
		internal UpdateRowSource _UpdatedRowSource;
		internal bool _DesignTimeVisible;
		internal bool _ParamCheck;
		internal EDBParameterCollection _Parameters;
		internal bool _IsPrepared;
		/// <summary>
		/// True while a reader or cursor built on this command is open; CheckNotOpened uses it to
		/// block changes to text, type, connection and flags, and Close clears it.
		/// </summary>
		internal bool _IsOpened;
		/// <summary>
		/// Set by Cancel, reset at the start of Execute, and read only by DoProgress.
		/// </summary>
		internal bool _IsAborted;
		internal bool _RequestSensitive;
		internal bool _RequestPlan;
		internal string _Plan;
		internal TEDBStatementManager _StatementManager;
		internal TEDBProcedureManager _ProcedureManager;
		internal TEDBScriptManager _ScriptManager;
		internal TEDBCursor _Cursor;
		internal TEDBCursorRow _CursorRow;
		internal bool _ReadOnly;
		/// <summary>
		/// Rows the engine cursor reads at a time; pushed to the cursor after each Execute and on
		/// every assignment while a cursor exists.
		/// </summary>
		internal int _RowReadSize;
		internal int _RowsAffected;
		internal double _ExecutionTime;
		internal bool _ExecutionResult;
		internal bool _Sensitive;
		internal EDBProgressEvent _OnProgress;
		internal EDBStatusMessageEvent _OnStatusMessage;
		internal EDBLogMessageEvent _OnLogMessage;

		/// <summary>
		/// Registration with the connection happens here, so constructors must set _Connection
		/// before calling it. Defaults: Text commands, no row-source update, parameter parsing on,
		/// one row per read, an empty parameter collection.
		/// </summary>
		internal void Initialize() {
			if (_Connection != null) {
				_Connection.AddCommand(this);
			}
			_CommandType = CommandType.Text;
			_UpdatedRowSource = UpdateRowSource.None;
			_IsAborted = false;
			_ParamCheck = true;
			_Parameters = new EDBParameterCollection();
			_RowReadSize = 1;
			_DesignTimeVisible = true;
		}

		/// <summary>
		/// Throws when no connection is assigned; otherwise the connection's own CheckOpen decides
		/// whether it can be used.
		/// </summary>
		internal void CheckConnection() {
			if (_Connection == null) {
				throw new InvalidOperationException("No connection assigned to this command");
			}
			_Connection.CheckOpen();
		}

		/// <summary>
		/// Checks the internal text, so both null and empty fail.
		/// </summary>
		internal void CheckCommandText() {
			if (string.IsNullOrEmpty(_InternalCommandText)) {
				throw new InvalidOperationException("No command text specified");
			}
		}

		internal void CheckNotOpened() {
			if (_IsOpened) {
				throw new InvalidOperationException("There is an active data reader still using this command");
			}
		}

		/// <summary>
		/// Callback handed to ParseSQL by the CommandText setter. ParameterData is the collection
		/// passed along with it, so each placeholder found appends a new parameter owned by that
		/// collection, with the found name and a direction translated from the engine's parameter
		/// type code.
		/// </summary>
		internal void ParamFound(string ParamName, int ParameterType, object ParameterData) {
			EDBParameter Param;
			EDBParameterCollection ParameterList = ParameterData as EDBParameterCollection;
			Param = new EDBParameter();
			ParameterList.Add(Param);
			Param.Owner = ParameterData as EDBParameterCollection;
			Param.ParameterName = ParamName;
			Param.Direction = main.TranslateParamType(ParameterType);
		}

		/// <summary>
		/// The engine cursor of the last Execute; null before any run, after Close, and when the
		/// run returned no result set.
		/// </summary>
		protected internal TEDBCursor Cursor {
			get {
				TEDBCursor result = _Cursor;
				return result;
			}
		}

		protected internal TEDBCursorRow CursorRow {
			get {
				TEDBCursorRow result = _CursorRow;
				return result;
			}
		}

		/// <summary>
		/// Matches engine parameter values to _Parameters by position, not by name. Existing
		/// entries are filled from the engine only while their ProviderType is still Unknown, so
		/// types set by the caller are kept; surplus engine values append new parameters. For
		/// example, with 2 parameters and 3 values, indexes 0 and 1 are checked and index 2 is
		/// added.
		/// </summary>
		protected internal virtual void CreateParameters(TEDBParamValues ParamValues) {
			int I;
			int stop1;
			stop1 = ParamValues.Count - 1;
			I = 0;
			// stop1 becomes Count, so the loop visits 0 to Count-1; with no values the body never
			// runs.
			if ((stop1) >= (I)) {
				stop1++;
				do {

					if (I <= _Parameters.Count - 1) {
						EDBParameter P = _Parameters[I] as EDBParameter;
						if ((byte)P.ProviderType == (byte)EDBProviderDataType.Unknown) {
							main.SetParam(P, ParamValues.Items[I] as TEDBParamValue);
						}
					} else {
						main.AddParamValue(_Parameters, ParamValues.Items[I] as TEDBParamValue);
					}
					I++;
				} while ((I) != (stop1));
			}
		}

		/// <summary>
		/// Used for parsed statements, whose parameters already came from ParseSQL. Only positions
		/// that exist are touched, direction is always taken from the engine value, and type
		/// details are copied only while ProviderType is Unknown. Engine values beyond the
		/// collection's count are ignored.
		/// </summary>
		protected internal virtual void UpdateParameters(TEDBParamValues ParamValues) {
			int I;
			int stop1;
			stop1 = ParamValues.Count - 1;
			I = 0;
			if ((stop1) >= (I)) {
				stop1++;
				do {

					if (I <= _Parameters.Count - 1) {
						EDBParameter P = _Parameters[I] as EDBParameter;
						P.Direction = main.TranslateParamType((ParamValues.Items[I] as TEDBParamValue).ParamType);
						if ((byte)P.ProviderType == (byte)EDBProviderDataType.Unknown) {
							main.SetParam(P, ParamValues.Items[I] as TEDBParamValue);
						}
					}
					I++;
				} while ((I) != (stop1));
			}
		}

		/// <summary>
		/// After Cancel every later progress call of the run reports false without raising the
		/// event. Otherwise a handler can stop the run by clearing Args.Continue.
		/// </summary>
		protected internal virtual void DoProgress(int PercentDone, ref bool Continue) {
			Continue = !_IsAborted;
			if (Continue) {
				if (_OnProgress != null) {
					EDBProgressEventArgs Args = new EDBProgressEventArgs(PercentDone);
					_OnProgress(this, Args);
					Continue = Args.Continue;
				}
			}
		}

		/// <summary>
		/// Reached only through the session callback that Execute installs while a status handler
		/// is attached.
		/// </summary>
		protected internal virtual void DoStatusMessage(string StatusMessage) {
			if (_OnStatusMessage != null) {
				EDBMessageEventArgs Args = new EDBMessageEventArgs(StatusMessage);
				_OnStatusMessage(this, Args);
			}
		}

		protected internal virtual void DoLogMessage(string LogMessage) {
			if (_OnLogMessage != null) {
				EDBMessageEventArgs Args = new EDBMessageEventArgs(LogMessage);
				_OnLogMessage(this, Args);
			}
		}

		/// <summary>
		/// UnPrepare closes the cursor and frees the manager before the command leaves its
		/// connection's list; when Disposing is false, engine objects are left alone.
		/// </summary>
		protected override void Dispose(bool Disposing) {
			if (Disposing) {
				UnPrepare();
				if (_Connection != null) {
					_Connection.RemoveCommand(this);
				}
			}
			base.Dispose(Disposing);
		}

		/// <summary>
		/// Execute runs first, so a statement without a result set has already taken effect when
		/// the exception is thrown. _IsOpened is set only after the reader is built.
		/// </summary>
		protected override DbDataReader ExecuteDbDataReader(CommandBehavior Behavior) {
			DbDataReader result;
			Execute();
			if (_Cursor != null) {
				result = new EDBDataReader(this, Behavior);
			} else {
				throw new InvalidOperationException("The command did not return a dataset that is usable with a data reader");
			}
			_IsOpened = true;
			return result;
		}

		/// <summary>
		/// The new parameter is owned by this command's collection but not added to it; the caller
		/// adds it.
		/// </summary>
		protected override DbParameter CreateDbParameter() {
			DbParameter result;
			result = new EDBParameter();
			(result as EDBParameter).Owner = _Parameters;
			return result;
		}

		protected override DbConnection DbConnection {
			get {
				DbConnection result;
				result = _Connection;
				return result;
			}

			// Assigning the same connection does nothing. A different or null connection first
			// unprepares, since the prepared manager came from the old connection, then moves the
			// command's registration and drops the transaction, which belonged to the old
			// connection.
			set {
				CheckNotOpened();
				if (value != null) {
					if (value is EDBConnection) {

						if (!object.Equals(value as EDBConnection, (object)_Connection)) {
							UnPrepare();
							if (_Connection != null) {
								_Connection.RemoveCommand(this);
							}
							_Transaction = null;
							_Connection = value as EDBConnection;
							_Connection.AddCommand(this);
						}
					} else {
						throw new InvalidOperationException("Invalid connection class specified for assignment");
					}
				} else {
					UnPrepare();
					if (_Connection != null) {
						_Connection.RemoveCommand(this);
					}
					_Transaction = null;
					_Connection = null;
				}
			}
		}

		protected override DbTransaction DbTransaction {
			get {
				DbTransaction result;
				result = _Transaction;
				return result;
			}

			set {
				if (value != null) {
					if (value is EDBTransaction) {
						// While no connection is assigned, any EDBTransaction is accepted without
						// this check.
						if ((_Connection != null) && !object.Equals((value as EDBTransaction).Connection, (object)_Connection)) {
							throw new InvalidOperationException("Transaction created for a different connection");
						}
						_Transaction = value as EDBTransaction;
					} else {
						throw new InvalidOperationException("Invalid transaction class specified for assignment");
					}
				} else {
					_Transaction = null;
				}
			}
		}

		protected override DbParameterCollection DbParameterCollection {
			get {
				DbParameterCollection result;
				result = _Parameters;
				return result;
			}
		}

		/// <summary>
		/// Class-reference object for EDBCommand: the shared Instance creates commands through
		/// virtual Create overloads that mirror the four constructors.
		/// </summary>
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass: TClass {
			public static MetaClass Instance;
			

			//Constructor
			public MetaClass(): base () {
  				FInstanceTypeHandle = typeof(EDBCommand).TypeHandle;
			}

			//Class Constructor
			static MetaClass() {
				Instance = new MetaClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(EDBCommand).TypeHandle);
			}

			//Virtual Constructors
			public virtual object Create() {
				object result;
				result = new EDBCommand();
				return result;
			}

			public virtual object Create(string CommandText) {
				object result;
				result = new EDBCommand(CommandText);
				return result;
			}

			public virtual object Create(string CommandText, EDBConnection Connection) {
				object result;
				result = new EDBCommand(CommandText, Connection);
				return result;
			}

			public virtual object Create(string CommandText, EDBConnection Connection, EDBTransaction Transaction) {
				object result;
				result = new EDBCommand(CommandText, Connection, Transaction);
				return result;
			}
		}

		/// <summary>
		/// Ensures main's static initialization has run before any command uses main's helpers,
		/// such as TranslateParamType or SetParam.
		/// </summary>
		static EDBCommand() {
			//Run Unit main's Class Constructor
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(main).TypeHandle);
		}

		/// <summary>
		/// Copies settings, text, parameters and handlers, but not run state: the clone is
		/// unprepared and has no cursor. CommandType and ParamCheck are set before CommandText so
		/// the text is classified and parsed the same way. The parameter list that parsing produced
		/// is then cleared and replaced with clones of this command's parameters.
		/// </summary>
		public object Clone() {
			object result;
			int I;
			int stop1;

			EDBCommand Command = new EDBCommand();
			// Connection is set before Transaction so the transaction setter checks it against the
			// right connection.
			Command.Connection = _Connection;
			Command.Transaction = _Transaction;
			Command.CommandType = _CommandType;
			Command.ParamCheck = _ParamCheck;
			Command.RequestSensitive = _RequestSensitive;
			Command.RequestPlan = _RequestPlan;
			Command.ReadOnly = _ReadOnly;
			Command.CommandText = _CommandText;
			Command.Parameters.Clear();
			stop1 = _Parameters.Count - 1;
			I = 0;
			if ((stop1) >= (I)) {
				stop1++;
				do {
					Command.Parameters.Add((_Parameters[I] as EDBParameter).Clone());
					I++;
				} while ((I) != (stop1));
			}
			Command.UpdatedRowSource = _UpdatedRowSource;
			// Handlers are combined into the clone's events, so both commands share the same
			// delegates.
			Command.OnProgress += _OnProgress;
			Command.OnStatusMessage += _OnStatusMessage;
			Command.OnLogMessage += _OnLogMessage;
			result = Command;
			return result;
		}
		[Browsable(false)]
		public bool IsPrepared {
			get {
				bool result;
				result = _IsPrepared;
				return result;
			}

			// true calls Prepare and false calls UnPrepare; assigning the current value does
			// nothing.
			set {
				if (value != _IsPrepared) {
					if (value) {
						Prepare();
					} else {
						UnPrepare();
					}
				}
			}
		}

		public override string CommandText {
			get {
				string result;
				result = _CommandText;
				return result;
			}

			// Null and empty compare equal here, so switching between them is no change. UnPrepare
			// runs before the fields change because it picks the manager to free from the current
			// CommandType and CommandTextType.
			set {
				int istart = 0;
				CheckNotOpened();
				if ((value ?? "") != (_CommandText ?? "")) {
					UnPrepare();
					_CommandText = value;
					// Classification happens only here; changing CommandType afterwards does not
					// reclassify or reparse, so CommandType should be set before CommandText.
					if (_CommandType == CommandType.Text) {
						_CommandTextType = main.StatementTypeToCommandTextType(edbstring.SQLStatementType(_CommandText));
						switch (_CommandTextType) {
						case EDBCommandTextType.Select:
						case EDBCommandTextType.SQLDML:
						case EDBCommandTextType.SQLDDL:
						case EDBCommandTextType.SQLDCL:
						case EDBCommandTextType.SQLEXECUTEIMMEDIATE:
								// For SELECT, DML, DDL, DCL and EXECUTE IMMEDIATE, parsing starts at
								// position 1 and stops at ';'. With ParamCheck on, each parameter
								// found is passed to ParamFound and added to _Parameters.
								istart = 1;
								if (_ParamCheck) {
									// The collection is emptied and rebuilt from the placeholders,
									// so parameters the caller added before assigning the text are
									// lost; with ParamCheck off the collection is left as it was.
									_Parameters.Clear();
									_InternalCommandText = edbstring.ParseSQL(_CommandText, ref istart, ParamFound, _Parameters, false, ';', false, false, false);
								} else {
									_InternalCommandText = edbstring.ParseSQL(_CommandText, ref istart, null, null, false, ';', false, false, false);
								}
								break;
							// Script and Unknown text go to the engine unchanged.
							default:
								_InternalCommandText = _CommandText;
								break;
						}
					} else {
						// Stored procedure names and table names are kept as written; Prepare
						// strips quotes from procedure names.
						_InternalCommandText = _CommandText;
					}
				}
			}
		}

		/// <summary>
		/// Always reports 0, and assignments are ignored.
		/// </summary>
		public override int CommandTimeout {
			get {
				int result;
				result = 0;
				return result;
			}

			set {
			}
		}

		public override CommandType CommandType {
			get {
				CommandType result;
				result = _CommandType;
				return result;
			}

			// UnPrepare runs before the type changes, so it frees the manager of the old type.
			set {
				CheckNotOpened();
				if (value != _CommandType) {
					UnPrepare();
					_CommandType = value;
				}
			}
		}

		public override UpdateRowSource UpdatedRowSource {
			get {
				UpdateRowSource result;
				result = _UpdatedRowSource;
				return result;
			}

			set {
				_UpdatedRowSource = value;
			}
		}

		public override bool DesignTimeVisible {
			get {
				bool result;
				result = _DesignTimeVisible;
				return result;
			}

			set {
				_DesignTimeVisible = value;
			}
		}
		[Browsable(false)]
		public bool ReadOnly {
			get {
				bool result;
				result = _ReadOnly;
				return result;
			}

			// Execute can also set this to true when the engine returns a read-only cursor;
			// Execute never sets it back to false.
			set {
				if (value != _ReadOnly) {
					CheckNotOpened();
					_ReadOnly = value;
				}
			}
		}
		[Category("Data")]
		[Browsable(true)]
		[DefaultValue(false)]
		public bool RequestSensitive {
			get {
				bool result;
				result = _RequestSensitive;
				return result;
			}

			// Changing it discards the prepared manager and any cursor; Execute passes it to the
			// statement manager as WantLiveResult.
			set {
				if (value != _RequestSensitive) {
					CheckNotOpened();
					UnPrepare();
					_RequestSensitive = value;
				}
			}
		}
		[Browsable(false)]
		public bool RequestPlan {
			get {
				bool result;
				result = _RequestPlan;
				return result;
			}

			// Used only for non-script Text commands, where Execute passes it as WantExecutionPlan
			// and stores the result in Plan.
			set {
				if (value != _RequestPlan) {
					CheckNotOpened();
					UnPrepare();
					_RequestPlan = value;
				}
			}
		}
		[Browsable(false)]
		public int RowReadSize {
			get {
				int result;
				result = _RowReadSize;
				return result;
			}

			// A live cursor takes the new size at once; otherwise it applies from the next
			// Execute.
			set {
				_RowReadSize = value;
				if (_Cursor != null) {
					_Cursor.RowsToRead = _RowReadSize;
				}
			}
		}
		[Category("Version")]
		[Browsable(true)]
		[Description ("Indicates the current TelriTia engine version")]
		public string EngineVersion {
			get {
				string result;
				result = "2.27 Build 1";
				return result;
			}
		}

		/// <summary>
		/// Only sets the flag. It takes effect at the engine's next progress callback through
		/// DoProgress, which Execute installs only while an OnProgress handler is attached, so
		/// without a handler Cancel has no effect.
		/// </summary>
		public override void Cancel() {
			_IsAborted = true;
		}

		/// <summary>
		/// Returns the affected row count. Prepare handles the text and connection checks for every
		/// type, but TableDirect gets no manager; it opens the table directly from the connection's
		/// database manager.
		/// </summary>
		public int Execute() {
			Exception E;
			
			// Prepare calls Close first, so any cursor from an earlier run is freed before this
			// one runs. A Cancel before the run does not stop it.
			_IsAborted = false;
			Prepare();
			try {
				TEDBDatabaseManager DatabaseManager;
				TEDBSessionManager SessionManager;
				// Each managed branch keeps the same order: install callbacks on the connection's
				// session manager, copy input values in, execute, copy output values back, then
				// move the cursor to its first row and create the row buffer.
				switch (_CommandType) {
					case CommandType.Text:
						if (_CommandTextType == EDBCommandTextType.Script) {
							TEDBScriptManager ScriptManager = _ScriptManager;
							if (_OnProgress != null) {
								ScriptManager.WantProgress = true;
								// The session manager belongs to the connection and is shared with
								// its other commands, which is why the finally block below clears
								// all three callbacks whatever happens.
								_Connection.ConnectionManager.SessionManager.set_OnProgress(DoProgress);
							} else {
								ScriptManager.WantProgress = false;
								_Connection.ConnectionManager.SessionManager.set_OnProgress(null);
							}
							if (_OnStatusMessage != null) {
								ScriptManager.WantStatusMessages = true;
								_Connection.ConnectionManager.SessionManager.set_OnStatusMessage(DoStatusMessage);
							} else {
								ScriptManager.WantStatusMessages = false;
								_Connection.ConnectionManager.SessionManager.set_OnStatusMessage(null);
							}
							if (_OnLogMessage != null) {
								ScriptManager.WantLogMessages = true;
								_Connection.ConnectionManager.SessionManager.set_OnLogMessage(DoLogMessage);
							} else {
								ScriptManager.WantLogMessages = false;
								_Connection.ConnectionManager.SessionManager.set_OnLogMessage(null);
							}

							try {
								main.AssignInputParams(_Parameters, ScriptManager.ParamValues);
								_Cursor = ScriptManager.Execute();
								main.AssignOutputParams(_Parameters, ScriptManager.ParamValues);

								// Scripts report RowsAffected as the result cursor's row count, or
								// 0 without one; Plan keeps its previous value, and
								// ExecutionResult and Sensitive are false.
								if (_Cursor != null) {
									_Cursor.RowsToRead = _RowReadSize;
									_RowsAffected = _Cursor.RowCount;
									_Cursor.First();
									_CursorRow = _Cursor.CreateRow(true);
									if (_Cursor.ReadOnly) {
										_ReadOnly = _Cursor.ReadOnly;
									}
								} else {
									_RowsAffected = 0;
								}
								double ext1tmp;
								// The elapsed time is divided by 1000, so 2500 gives 2.5; an
								// infinite or NaN quotient throws OverflowException, which the
								// outer catch wraps in EDBException.
								_ExecutionTime = !double.IsInfinity(ext1tmp = (ScriptManager.ElapsedTime / 1000.0)) && !double.IsNaN(ext1tmp) ? ext1tmp : throw (new OverflowException());

								_ExecutionResult = false;
								_Sensitive = false;
							} finally {
								// Clearing the callbacks keeps a later command on the same
								// connection from reaching this command's handlers.
								SessionManager = _Connection.ConnectionManager.SessionManager;
								SessionManager.set_OnProgress(null);
								SessionManager.set_OnStatusMessage(null);
								SessionManager.set_OnLogMessage(null);
							}
						} else {
							TEDBStatementManager StatementManager = _StatementManager;
							StatementManager.WantLiveResult = _RequestSensitive;
							StatementManager.WantExecutionPlan = _RequestPlan;
							if (_OnProgress != null) {
								StatementManager.WantProgress = true;
								_Connection.ConnectionManager.SessionManager.set_OnProgress(DoProgress);
							} else {
								StatementManager.WantProgress = false;
								_Connection.ConnectionManager.SessionManager.set_OnProgress(null);
							}
							if (_OnStatusMessage != null) {
								StatementManager.WantStatusMessages = true;
								_Connection.ConnectionManager.SessionManager.set_OnStatusMessage(DoStatusMessage);
							} else {
								StatementManager.WantStatusMessages = false;
								_Connection.ConnectionManager.SessionManager.set_OnStatusMessage(null);
							}
							if (_OnLogMessage != null) {
								StatementManager.WantLogMessages = true;
								_Connection.ConnectionManager.SessionManager.set_OnLogMessage(DoLogMessage);
							} else {
								StatementManager.WantLogMessages = false;
								_Connection.ConnectionManager.SessionManager.set_OnLogMessage(null);
							}

							try {
								main.AssignInputParams(_Parameters, StatementManager.ParamValues);
								_Cursor = StatementManager.Execute();
								main.AssignOutputParams(_Parameters, StatementManager.ParamValues);
								if (_Cursor != null) {
									_Cursor.RowsToRead = _RowReadSize;
									_Cursor.First();
									_CursorRow = _Cursor.CreateRow(true);
									if (_Cursor.ReadOnly) {
										_ReadOnly = _Cursor.ReadOnly;
									}
								}
								// Unlike the other branches, RowsAffected comes from the engine's
								// affected count even when a cursor exists, and Plan,
								// ExecutionResult and Sensitive take the manager's values.
								_Plan = StatementManager.ExecutionPlan;
								_RowsAffected = StatementManager.AffectedRowCount;
								double ext1tmp;
								_ExecutionTime = !double.IsInfinity(ext1tmp = (StatementManager.ElapsedTime / 1000.0)) && !double.IsNaN(ext1tmp) ? ext1tmp : throw (new OverflowException());
								_ExecutionResult = StatementManager.StmtResult;
								_Sensitive = StatementManager.LiveResult;
							} finally {
								SessionManager = _Connection.ConnectionManager.SessionManager;
								SessionManager.set_OnProgress(null);
								SessionManager.set_OnStatusMessage(null);
								SessionManager.set_OnLogMessage(null);
							}
						}
						break;
					case CommandType.StoredProcedure:
							// The procedure manager was prepared from the unquoted procedure name;
							// cursor, row count and time are handled as in the script branch.
							TEDBProcedureManager ProcedureManager = _ProcedureManager;
							if (_OnProgress != null) {
								ProcedureManager.WantProgress = true;
								_Connection.ConnectionManager.SessionManager.set_OnProgress(DoProgress);
							} else {
								ProcedureManager.WantProgress = false;
								_Connection.ConnectionManager.SessionManager.set_OnProgress(null);
							}
							if (_OnStatusMessage != null) {
								ProcedureManager.WantStatusMessages = true;
								_Connection.ConnectionManager.SessionManager.set_OnStatusMessage(DoStatusMessage);
							} else {
								ProcedureManager.WantStatusMessages = false;
								_Connection.ConnectionManager.SessionManager.set_OnStatusMessage(null);
							}
							if (_OnLogMessage != null) {
								ProcedureManager.WantLogMessages = true;
								_Connection.ConnectionManager.SessionManager.set_OnLogMessage(DoLogMessage);
							} else {
								ProcedureManager.WantLogMessages = false;
								_Connection.ConnectionManager.SessionManager.set_OnLogMessage(null);
							}

							try {
								main.AssignInputParams(_Parameters, ProcedureManager.ParamValues);
								_Cursor = ProcedureManager.Execute();
								main.AssignOutputParams(_Parameters, ProcedureManager.ParamValues);
								if (_Cursor != null) {
									_Cursor.RowsToRead = _RowReadSize;
									_RowsAffected = _Cursor.RowCount;
									_Cursor.First();
									_CursorRow = _Cursor.CreateRow(true);
									if (_Cursor.ReadOnly) {
										_ReadOnly = _Cursor.ReadOnly;
									}
								} else {
									_RowsAffected = 0;
								}
								double ext1tmp;
								_ExecutionTime = !double.IsInfinity(ext1tmp = (ProcedureManager.ElapsedTime / 1000.0)) && !double.IsNaN(ext1tmp) ? ext1tmp : throw (new OverflowException());
								_ExecutionResult = false;
								_Sensitive = false;
							} finally {
								SessionManager = _Connection.ConnectionManager.SessionManager;
								SessionManager.set_OnProgress(null);
								SessionManager.set_OnStatusMessage(null);
								SessionManager.set_OnLogMessage(null);
							}
						break;
					case CommandType.TableDirect:
							DatabaseManager = _Connection.ConnectionManager.DatabaseManager;
							// The command text is the table name, opened with the current ReadOnly
							// setting; no First call is made, and ExecutionTime is 0.
							_Cursor = DatabaseManager.OpenTable("", _InternalCommandText, _ReadOnly, false);
							_Cursor.RowsToRead = _RowReadSize;
							_CursorRow = _Cursor.CreateRow(true);
							if (_Cursor.ReadOnly) {
								_ReadOnly = _Cursor.ReadOnly;
							}
							_RowsAffected = _Cursor.RowCount;
							_ExecutionTime = 0;
							_ExecutionResult = false;
							_Sensitive = false;
						break;
				}
				return _RowsAffected;
			} catch (Exception target) {
				E = target;
				if (!(E is EEDBAbortException)) {
					throw new EDBException(E.Message, E);
				}
				throw;
			}
		}

		public override int ExecuteNonQuery() {
			int result;
			result = Execute();
			return result;
		}

		/// <summary>
		/// Returns the first result column of the current row, read by its source column's position
		/// in the row values; with no cursor the result is DBNull.Value. The cursor stays until
		/// Close, Prepare or UnPrepare, but _IsOpened is not set.
		/// </summary>
		public override object ExecuteScalar() {
			object result;
			Execute();
			if (_Cursor != null) {
				_Cursor.GetCurrentRow(_CursorRow, false);
				result = _CursorRow.Values.Items[_Cursor.CursorColumns[0].SourceColumn.Position].AsVariant;
			} else {
				result = DBNull.Value;
			}
			return result;
		}

		/// <summary>
		/// Unlike ExecuteDbDataReader, a run without a result set returns null instead of throwing,
		/// and _IsOpened is set in both cases, so settings stay locked until Close.
		/// </summary>
		public virtual EDBDataCursor ExecuteCursor() {
			EDBDataCursor result;
			Execute();
			if (_Cursor != null)  {
				result = new EDBDataCursor(this, CommandBehavior.Default);
			} else {
				result = null;
			}
			_IsOpened = true;
			return result;
		}

		/// <summary>
		/// The row is freed before the cursor it was created from, and FreeAndNil leaves both
		/// fields null.
		/// </summary>
		public virtual void Close() {
			Exception E;

			try {
				object TempObject1 = _CursorRow;
				edbcommon.FreeAndNil(ref TempObject1);
				_CursorRow = TempObject1 as TEDBCursorRow;
				object TempObject2 = _Cursor;
				edbcommon.FreeAndNil(ref TempObject2);
				_Cursor = TempObject2 as TEDBCursor;
				_IsOpened = false;
			} catch (Exception target) {
				E = target;
				if (!(E is EEDBAbortException)) {
					throw new EDBException(E.Message, E);
				}
				throw;
			}
		}

		/// <summary>
		/// The file is read as UTF-16 unless a byte order mark names another encoding. The text
		/// goes through the CommandText setter, so it is classified and parsed like assigned text.
		/// </summary>
		public void LoadFromFile(string FileName) {
			StreamReader Reader = new StreamReader(FileName, Encoding.Unicode, true);
			try {
				this.CommandText = Reader.ReadToEnd();
			} finally {
				object TempObject1 = Reader;
				edbcommon.FreeAndNil(ref TempObject1);
				Reader = TempObject1 as StreamReader;
			}
		}

		/// <summary>
		/// Always closes any open cursor; if the command is already prepared, nothing else happens.
		/// Preparing opens the connection's database first, and _IsPrepared is set only when the
		/// branch succeeds, so a failed prepare can be retried.
		/// </summary>
		public override void Prepare() {
			Exception E;

			Close();
			if (!_IsPrepared) {
				CheckCommandText();
				CheckConnection();
				try {
					EDBConnectionManager ConnectionManager;
					switch (_CommandType) {
						case CommandType.Text:
							// Scripts and procedures take their parameter list from the engine
							// through CreateParameters; statements already have one from parsing
							// and only refine it through UpdateParameters.
							if (_CommandTextType == EDBCommandTextType.Script) {
								ConnectionManager = _Connection.ConnectionManager;
								ConnectionManager.OpenDatabase();
								_ScriptManager = ConnectionManager.DatabaseManager.PrepareScript(_InternalCommandText);
								CreateParameters(_ScriptManager.ParamValues);
							} else {
								ConnectionManager = _Connection.ConnectionManager;
								ConnectionManager.OpenDatabase();
								_StatementManager = ConnectionManager.DatabaseManager.PrepareStatement(_InternalCommandText);
								UpdateParameters(_StatementManager.ParamValues);
							}
							break;
						case CommandType.StoredProcedure:
								ConnectionManager = _Connection.ConnectionManager;
								ConnectionManager.OpenDatabase();
								_ProcedureManager = ConnectionManager.DatabaseManager.PrepareProcedure(edbstring.StripQuotes(_InternalCommandText));
								CreateParameters(_ProcedureManager.ParamValues);
							break;
					}
					_IsPrepared = true;
				} catch (Exception target) {
					E = target;
					if (!(E is EEDBAbortException)) {
						throw new EDBException(E.Message, E);
					}
					throw;
				}
			}
		}

		/// <summary>
		/// Frees only the manager matching the current CommandType and CommandTextType, then clears
		/// _IsPrepared; this is why setters call it before changing those fields.
		/// </summary>
		public void UnPrepare() {
			Exception E;

			Close();
			try {
				switch (_CommandType) {
					case CommandType.Text:
						if (_CommandTextType == EDBCommandTextType.Script) {
							object TempObject1 = _ScriptManager;
							edbcommon.FreeAndNil(ref TempObject1);
							_ScriptManager = TempObject1 as TEDBScriptManager;
						} else {
							object TempObject2 = _StatementManager;
							edbcommon.FreeAndNil(ref TempObject2);
							_StatementManager = TempObject2 as TEDBStatementManager;
						}
						break;
					case CommandType.StoredProcedure:
							object TempObject3 = _ProcedureManager;
							edbcommon.FreeAndNil(ref TempObject3);
							_ProcedureManager = TempObject3 as TEDBProcedureManager;
						break;
				}
				_IsPrepared = false;
			} catch (Exception target) {
				E = target;
				if (!(E is EEDBAbortException)) {
					throw new EDBException(E.Message, E);
				}

				throw;
			}
		}

		[Browsable(false)]
		public bool IsOpened {
			get {
				bool result;
				result = _IsOpened;
				return result;
			}
		}
		[Browsable(false)]
		public EDBCommandTextType CommandTextType {
			get {
				EDBCommandTextType result;
				result = _CommandTextType;
				return result;
			}
		}
		/// <summary>
		/// Set only by the non-script Text branch of Execute; other runs leave the previous value.
		/// </summary>
		[Browsable(false)]
		public string Plan {
			get {
				string result;
				result = _Plan;
				return result;
			}
		}
		[Browsable(false)]
		public int RowsAffected {
			get {
				int result;
				result = _RowsAffected;
				return result;
			}
		}
		/// <summary>
		/// Elapsed time of the last Execute divided by 1000; 0 for TableDirect.
		/// </summary>
		[Browsable(false)]
		public double ExecutionTime {
			get {
				double result;
				result = _ExecutionTime;
				return result;
			}
		}
		/// <summary>
		/// The statement manager's result for non-script Text runs; false for every other kind.
		/// </summary>
		[Browsable(false)]
		public bool ExecutionResult {
			get {
				bool result;
				result = _ExecutionResult;
				return result;
			}
		}
		/// <summary>
		/// The statement manager's LiveResult for non-script Text runs; false for other kinds.
		/// </summary>
		[Browsable(false)]
		public bool Sensitive {
			get {
				bool result;
				result = _Sensitive;
				return result;
			}
		}
		/// <summary>
		/// Read only when CommandText is assigned; changing it later does not reparse the current
		/// text.
		/// </summary>
		[Category("Data")]
		[Browsable(true)]
		[DefaultValue(true)]
		public bool ParamCheck {
			get {
				bool result;
				result = _ParamCheck;
				return result;
			}

			set {
				_ParamCheck = value;
			}
		}
		[Browsable(true)]
		[Category("Data")]
		public EDBParameterCollection Parameters {
			get {
				EDBParameterCollection result;
				result = _Parameters;
				return result;
			}
		}
		/// <summary>
		/// Add and remove are synchronized on this instance; Execute checks whether any handler is
		/// attached when it decides whether the engine reports progress.
		/// </summary>
		[Category("Data")]
		public event EDBProgressEvent OnProgress {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _OnProgress = Delegate.Combine(_OnProgress, value) as EDBProgressEvent; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _OnProgress = Delegate.Remove(_OnProgress, value) as EDBProgressEvent; }
		}
		[Category("Data")]
		public event EDBStatusMessageEvent OnStatusMessage {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _OnStatusMessage = Delegate.Combine(_OnStatusMessage, value) as EDBStatusMessageEvent; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _OnStatusMessage = Delegate.Remove(_OnStatusMessage, value) as EDBStatusMessageEvent; }
		}
		[Category("Data")]
		public event EDBLogMessageEvent OnLogMessage {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { _OnLogMessage = Delegate.Combine(_OnLogMessage, value) as EDBLogMessageEvent; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { _OnLogMessage = Delegate.Remove(_OnLogMessage, value) as EDBLogMessageEvent; }
		}
	}

}
