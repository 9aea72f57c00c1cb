/*
 * Connects the TelriTia engine's commands and connections to the ADO.NET DbDataAdapter and
 * DbCommandBuilder classes, and declares the argument types and delegates for login, timeout,
 * reconnect, progress and trace notifications. EDBDataAdapter narrows the base Select, Insert,
 * Update and Delete commands to EDBCommand. It raises its row events from its own EventHandlerList
 * keys, using EDB-specific argument objects that it creates itself. EDBCommandBuilder subscribes
 * to such an adapter's RowUpdating event, so that during an update the base builder can generate
 * commands whose parameters it names and types from schema rows. Every top-level class's static
 * constructor first forces the static constructor of Units.main to run. Each such class also
 * carries a nested class that records its type handle and offers creation methods matching its
 * public constructors.
 */
using System;
using System.Data;
using System.Data.Common;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data
{
	/* EDBLoginEventArgs */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
	public class EDBLoginEventArgs : System.EventArgs
	{
		/// <summary>
		/// Internal, so code in this assembly can set these fields without going through the
		/// properties; a new instance starts with null strings and Continue false.
		/// </summary>
		internal string _UserName;
		internal string _Password;
		internal bool _Continue;
		/// <summary>
		/// Browsable(false) keeps this property and the matching ones below out of the designer's
		/// property grid.
		/// </summary>
		[Browsable(false)]
		public string UserName
		{
			get
			{
				string Result = _UserName;
				return Result;
			}
			
			set
			{
				this._UserName = value;
			}
		}
		
		[Browsable(false)]
		public string Password
		{
			get
			{
				string Result = _Password;
				return Result;
			}
			
			set
			{
				this._Password = value;
			}
		}
		
		[Browsable(false)]
		public bool Continue
		{
			get
			{
				bool Result = _Continue;
				return Result;
			}
			
			set
			{
				this._Continue = value;
			}
		}
		
		/// <summary>
		/// Forces the static constructor of Units.main to run before this class is first used;
		/// every top-level class in this namespace opens its static setup the same way.
		/// </summary>
		static EDBLoginEventArgs()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Units.main).TypeHandle);
		}
		
		public EDBLoginEventArgs() : base()
		{
		}
		
		/* sg */
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class sg : Borland.Delphi.g
		{
			/// <summary>
			/// Single shared instance created when sg is first touched; sg's static constructor
			/// then makes sure EDBLoginEventArgs has finished its own static setup.
			/// </summary>
			public static sg aot = new sg();
			
			/// <summary>
			/// Records the handle of the outer type in the inherited FInstanceTypeHandle field,
			/// tying this instance to EDBLoginEventArgs.
			/// </summary>
			public sg()
			{
				this.FInstanceTypeHandle = typeof(EDBLoginEventArgs).TypeHandle;
			}
			
			static sg()
			{
				RuntimeHelpers.RunClassConstructor(typeof(EDBLoginEventArgs).TypeHandle);
			}
			
			/// <summary>
			/// Returns a new default EDBLoginEventArgs typed as object, so a caller holding sg can
			/// create one without naming the class.
			/// </summary>
			public virtual object xg()
			{
				object Result = new EDBLoginEventArgs();
				return Result;
			}
		}
		/* class EDBLoginEventArgs.sg */
			
	}	//	EDBLoginEventArgs
	
	/*  EDBLoginEventArgs  */

	/// <summary>
	/// Raised when a connection needs a user name and password. The handler fills E and sets
	/// E.Continue to go on with the login.
	/// </summary>
	public delegate void EDBLoginEvent(object Sender, EDBLoginEventArgs E);

	/* EDBTimeoutEventArgs */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
	public class EDBTimeoutEventArgs : System.EventArgs
	{
		/// <summary>
		/// Starts false, so a fresh argument object asks for nothing until a handler sets it.
		/// </summary>
		internal bool _StayConnected;
		[Browsable(false)]
		public bool StayConnected
		{
			get
			{
				bool Result = _StayConnected;
				return Result;
			}
			
			set
			{
				this._StayConnected = value;
			}
		}
		
		static EDBTimeoutEventArgs()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Units.main).TypeHandle);
		}
		
		public EDBTimeoutEventArgs() : base()
		{
		}
		
		/* sh */
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class sh : Borland.Delphi.g
		{
			/// <summary>
			/// Same factory pattern as sg, here bound to EDBTimeoutEventArgs.
			/// </summary>
			public static sh aou = new sh();
			
			public sh()
			{
				this.FInstanceTypeHandle = typeof(EDBTimeoutEventArgs).TypeHandle;
			}
			
			static sh()
			{
				RuntimeHelpers.RunClassConstructor(typeof(EDBTimeoutEventArgs).TypeHandle);
			}
			
			public virtual object xg()
			{
				object Result = new EDBTimeoutEventArgs();
				return Result;
			}
		}
		/* class EDBTimeoutEventArgs.sh */
			
	}	//	EDBTimeoutEventArgs
	
	/*  EDBTimeoutEventArgs  */

	/// <summary>
	/// Raised when a remote request times out. E.StayConnected keeps the session connected.
	/// </summary>
	public delegate void EDBTimeoutEvent(object Sender, EDBTimeoutEventArgs E);

	/* EDBReconnectEventArgs */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
	public class EDBReconnectEventArgs : System.EventArgs
	{
		/// <summary>
		/// Both flags start false until a handler sets them.
		/// </summary>
		internal bool _Continue;
		internal bool _StopAsking;
		[Browsable(false)]
		public bool Continue
		{
			get
			{
				bool Result = _Continue;
				return Result;
			}
			
			set
			{
				this._Continue = value;
			}
		}
		
		[Browsable(false)]
		public bool StopAsking
		{
			get
			{
				bool Result = _StopAsking;
				return Result;
			}
			
			set
			{
				this._StopAsking = value;
			}
		}
		
		static EDBReconnectEventArgs()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Units.main).TypeHandle);
		}
		
		public EDBReconnectEventArgs() : base()
		{
		}
		
		/* si */
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class si : Borland.Delphi.g
		{
			/// <summary>
			/// Same factory pattern as sg, here bound to EDBReconnectEventArgs.
			/// </summary>
			public static si aov = new si();
			
			public si()
			{
				this.FInstanceTypeHandle = typeof(EDBReconnectEventArgs).TypeHandle;
			}
			
			static si()
			{
				RuntimeHelpers.RunClassConstructor(typeof(EDBReconnectEventArgs).TypeHandle);
			}
			
			public virtual object xg()
			{
				object Result = new EDBReconnectEventArgs();
				return Result;
			}
		}
		/* class EDBReconnectEventArgs.si */
			
	}	//	EDBReconnectEventArgs
	
	/*  EDBReconnectEventArgs  */

	/// <summary>
	/// Raised when a remote session has lost its connection and may reconnect.
	/// </summary>
	public delegate void EDBReconnectEvent(object Sender, EDBReconnectEventArgs E);

	/* EDBCommsProgressEventArgs */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
	public class EDBCommsProgressEventArgs : System.EventArgs
	{
		internal int _NumBytes;
		internal int _PercentDone;
		/// <summary>
		/// Values are fixed at construction; NumBytes and PercentDone have getters only, so
		/// handlers can read the progress but not change it.
		/// </summary>
		public EDBCommsProgressEventArgs(int ProgressNumBytes, int ProgressPercentDone) : base()
		{
			this._NumBytes = ProgressNumBytes;
			this._PercentDone = ProgressPercentDone;
		}
		
		[Browsable(false)]
		public int NumBytes
		{
			get
			{
				int Result = _NumBytes;
				return Result;
			}
		}
		
		[Browsable(false)]
		public int PercentDone
		{
			get
			{
				int Result = _PercentDone;
				return Result;
			}
		}
		
		static EDBCommsProgressEventArgs()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Units.main).TypeHandle);
		}
		
		/* sj */
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class sj : Borland.Delphi.g
		{
			/// <summary>
			/// Same factory pattern as sg, bound to EDBCommsProgressEventArgs.
			/// </summary>
			public static sj aow = new sj();
			
			public sj()
			{
				this.FInstanceTypeHandle = typeof(EDBCommsProgressEventArgs).TypeHandle;
			}
			
			static sj()
			{
				RuntimeHelpers.RunClassConstructor(typeof(EDBCommsProgressEventArgs).TypeHandle);
			}
			
			/// <summary>
			/// Mirrors the only constructor, so creation through sj needs the same two values.
			/// </summary>
			public virtual object xg(int ProgressNumBytes, int ProgressPercentDone)
			{
				object Result = new EDBCommsProgressEventArgs(ProgressNumBytes, ProgressPercentDone);
				return Result;
			}
		}
		/* class EDBCommsProgressEventArgs.sj */
			
	}	//	EDBCommsProgressEventArgs
	
	/*  EDBCommsProgressEventArgs  */

	/// <summary>
	/// Raised while a remote request is sent or a response is received.
	/// </summary>
	public delegate void EDBCommsProgressEvent(object Sender, EDBCommsProgressEventArgs E);

	/* EDBTraceEventArgs */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
	public class EDBTraceEventArgs : System.EventArgs
	{
		internal DateTime _DateTime;
		internal uint _ElapsedTime;
		internal int _Compression;
		internal int _FunctionCode;
		internal string _FunctionName;
		internal int _ResultCode;
		internal int _Size;
		/// <summary>
		/// Captures all seven trace values once; no property of this class has a public setter.
		/// </summary>
		public EDBTraceEventArgs(DateTime TraceDateTime, uint TraceElapsedTime, int TraceCompression, int TraceFunctionCode, string TraceFunctionName, int TraceResultCode, int TraceSize) : base()
		{
			this._DateTime = TraceDateTime;
			this._ElapsedTime = TraceElapsedTime;
			this._Compression = TraceCompression;
			this._FunctionCode = TraceFunctionCode;
			this._FunctionName = TraceFunctionName;
			this._ResultCode = TraceResultCode;
			this._Size = TraceSize;
		}
		
		[Browsable(false)]
		public DateTime DateTime
		{
			get
			{
				DateTime Result = _DateTime;
				return Result;
			}
		}
		
		[Browsable(false)]
		public uint ElapsedTime
		{
			get
			{
				uint Result = _ElapsedTime;
				return Result;
			}
		}
		
		[Browsable(false)]
		public int Compression
		{
			get
			{
				int Result = _Compression;
				return Result;
			}
		}
		
		[Browsable(false)]
		public int FunctionCode
		{
			get
			{
				int Result = _FunctionCode;
				return Result;
			}
		}
		
		[Browsable(false)]
		public string FunctionName
		{
			get
			{
				string Result = _FunctionName;
				return Result;
			}
		}
		
		[Browsable(false)]
		public int ResultCode
		{
			get
			{
				int Result = _ResultCode;
				return Result;
			}
		}
		
		[Browsable(false)]
		public int Size
		{
			get
			{
				int Result = _Size;
				return Result;
			}
		}
		
		static EDBTraceEventArgs()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Units.main).TypeHandle);
		}
		
		/* sk */
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class sk : Borland.Delphi.g
		{
			/// <summary>
			/// Same factory pattern as sg, bound to EDBTraceEventArgs; xg mirrors the seven-value
			/// constructor.
			/// </summary>
			public static sk aox = new sk();
			
			public sk()
			{
				this.FInstanceTypeHandle = typeof(EDBTraceEventArgs).TypeHandle;
			}
			
			static sk()
			{
				RuntimeHelpers.RunClassConstructor(typeof(EDBTraceEventArgs).TypeHandle);
			}
			
			public virtual object xg(DateTime TraceDateTime, uint TraceElapsedTime, int TraceCompression, int TraceFunctionCode, string TraceFunctionName, int TraceResultCode, int TraceSize)
			{
				object Result = new EDBTraceEventArgs(TraceDateTime, TraceElapsedTime, TraceCompression, TraceFunctionCode, TraceFunctionName, TraceResultCode, TraceSize);
				return Result;
			}
		}
		/* class EDBTraceEventArgs.sk */
			
	}	//	EDBTraceEventArgs
	
	/*  EDBTraceEventArgs  */

	/// <summary>
	/// Raised for each traced request to and response from the server.
	/// </summary>
	public delegate void EDBTraceEvent(object Sender, EDBTraceEventArgs E);

	/* EDBDataAdapter */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
	[DefaultEvent("RowUpdated")]
	[ToolboxBitmap(typeof(Evberel.TelriTia.Data.EDBDataAdapter))]
	public class EDBDataAdapter : DbDataAdapter
	{
		/// <summary>
		/// Set only by the string-based constructors (the connection only by the one taking a
		/// connection string); they hold the objects this adapter created and releases in Dispose.
		/// </summary>
		internal EDBConnection _Connection;
		internal EDBCommand _Command;
		/// <summary>
		/// Identity keys into the component's EventHandlerList; they are static, so all adapters
		/// share the same keys, which are assigned once in the static constructor.
		/// </summary>
		private static object _EventRowUpdated;
		private static object _EventRowUpdating;
		/// <summary>
		/// Empty hook that each constructor calls as its last step.
		/// </summary>
		internal void Initialize()
		{
		}
		
		/// <summary>
		/// When disposing, frees the command and connection this adapter created and nulls both
		/// fields before the base component is disposed. A connection passed in by the caller is
		/// never stored in _Connection, so it stays with the caller.
		/// </summary>
		protected override void Dispose(bool Disposing)
		{
			if ((Disposing))
			{
					{
					// FreeAndNil takes an object by reference, so the field goes through an object
					// local and the result is cast back into the typed field.
					object oa = _Command;
					edbcommon.FreeAndNil(ref oa);
					_Command = (TelriTia.Data.EDBCommand) oa;
				}
				
					{
					object oa = _Connection;
					edbcommon.FreeAndNil(ref oa);
					_Connection = (TelriTia.Data.EDBConnection) oa;
				}
				
			}
			
			base.Dispose(Disposing);
		}
		
		/// <summary>
		/// The base adapter calls this for each row; returning the EDB subtype is what lets
		/// OnRowUpdated pass its type check.
		/// </summary>
		protected override RowUpdatedEventArgs CreateRowUpdatedEvent(DataRow DataRow, System.Data.IDbCommand Command, StatementType StatementType, System.Data.Common.DataTableMapping TableMapping)
		{
			RowUpdatedEventArgs Result = new EDBRowUpdatedEventArgs(DataRow, Command, StatementType, TableMapping);
			return Result;
		}
		
		/// <summary>
		/// Creates the EDB subtype for the same reason, so OnRowUpdating and EDBCommandBuilder see
		/// typed arguments.
		/// </summary>
		protected override RowUpdatingEventArgs CreateRowUpdatingEvent(DataRow DataRow, System.Data.IDbCommand Command, StatementType StatementType, System.Data.Common.DataTableMapping TableMapping)
		{
			RowUpdatingEventArgs Result = new EDBRowUpdatingEventArgs(DataRow, Command, StatementType, TableMapping);
			return Result;
		}
		
		/// <summary>
		/// Looks up the combined handler under the static key and invokes it only when it is an
		/// EDBRowUpdatedEventHandler and the arguments are the EDB subtype. With no subscriber, the
		/// lookup gives null, the check fails and nothing is raised. The base OnRowUpdated is not
		/// called.
		/// </summary>
		protected override void OnRowUpdated(RowUpdatedEventArgs Value)
		{
			if (((object)(this.Events[_EventRowUpdated]) is TelriTia.Data.EDBRowUpdatedEventHandler) && ((object)(Value) is TelriTia.Data.EDBRowUpdatedEventArgs))
			{
				((TelriTia.Data.EDBRowUpdatedEventHandler) this.Events[_EventRowUpdated]).Invoke(this, (TelriTia.Data.EDBRowUpdatedEventArgs) Value);
			}
			
		}
		
		/// <summary>
		/// Same pattern for RowUpdating; EDBCommandBuilder subscribes through this event, so its
		/// per-row command generation runs only when this invocation happens.
		/// </summary>
		protected override void OnRowUpdating(RowUpdatingEventArgs Value)
		{
			if (((object)(this.Events[_EventRowUpdating]) is TelriTia.Data.EDBRowUpdatingEventHandler) && ((object)(Value) is TelriTia.Data.EDBRowUpdatingEventArgs))
			{
				((TelriTia.Data.EDBRowUpdatingEventHandler) this.Events[_EventRowUpdating]).Invoke(this, (TelriTia.Data.EDBRowUpdatingEventArgs) Value);
			}
			
		}
		
		/// <summary>
		/// Creates the keys after Units.main has been initialized and before any instance can add a
		/// handler.
		/// </summary>
		static EDBDataAdapter()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Units.main).TypeHandle);
			_EventRowUpdated = new object();
			_EventRowUpdating = new object();
		}
		
		public EDBDataAdapter() : base()
		{
			Initialize();
		}
		
		/// <summary>
		/// Stores the given command through the typed property; _Command stays null, so Dispose
		/// leaves that command alone.
		/// </summary>
		public EDBDataAdapter(EDBCommand SelectCommand) : base()
		{
			this.SelectCommand = SelectCommand;
			Initialize();
		}
		
		public EDBDataAdapter([In] string SelectCommandText, [In] string SelectConnectionString) : base()
		{
			// Builds its own connection from the string and a command over it; both are kept in
			// fields so that Dispose frees them.
			this._Connection = new EDBConnection(SelectConnectionString);
			this._Command = new EDBCommand(SelectCommandText, _Connection);
			this.SelectCommand = _Command;
			Initialize();
		}
		
		public EDBDataAdapter([In] string SelectCommandText, EDBConnection SelectConnection) : base()
		{
			// Only the command is created and owned here; SelectConnection remains the caller's to
			// dispose.
			this._Command = new EDBCommand(SelectCommandText, SelectConnection);
			this.SelectCommand = _Command;
			Initialize();
		}
		
		[Browsable(true)]
		[Description("Indicates the current TelriTia engine version")]
		[Category("Version")]
		public string EngineVersion
		{
			get
			{
				// Returns a fixed string rather than asking the engine.
				string Result = "2.27 Build 1";
				return Result;
			}
		}
		
		[Browsable(true)]
		[Category("Fill")]
		public new EDBCommand SelectCommand
		{
			get
			{
				// The as-cast yields null when the base holds a command of another type, for
				// example one set through a DbDataAdapter-typed reference.
				EDBCommand Result = base.SelectCommand as TelriTia.Data.EDBCommand;
				return Result;
			}
			
			set
			{
				base.SelectCommand = value;
			}
		}
		
		/// <summary>
		/// InsertCommand, UpdateCommand and DeleteCommand follow the SelectCommand pattern: the
		/// setter takes only EDBCommand, and the getter yields null for any other command type.
		/// </summary>
		[Browsable(true)]
		[Category("Update")]
		public new EDBCommand InsertCommand
		{
			get
			{
				EDBCommand Result = base.InsertCommand as TelriTia.Data.EDBCommand;
				return Result;
			}
			
			set
			{
				base.InsertCommand = value;
			}
		}
		
		[Browsable(true)]
		[Category("Update")]
		public new EDBCommand UpdateCommand
		{
			get
			{
				EDBCommand Result = base.UpdateCommand as TelriTia.Data.EDBCommand;
				return Result;
			}
			
			set
			{
				base.UpdateCommand = value;
			}
		}
		
		[Browsable(true)]
		[Category("Update")]
		public new EDBCommand DeleteCommand
		{
			get
			{
				EDBCommand Result = base.DeleteCommand as TelriTia.Data.EDBCommand;
				return Result;
			}
			
			set
			{
				base.DeleteCommand = value;
			}
		}
		
		/// <summary>
		/// Handlers are stored in the component's EventHandlerList under the static key; several
		/// subscribers combine into one delegate, which OnRowUpdated invokes.
		/// </summary>
		[Category("Update")]
		public event TelriTia.Data.EDBRowUpdatedEventHandler RowUpdated
		{
			add
			{
				this.Events.AddHandler(_EventRowUpdated, value);
			}
			remove
			{
				this.Events.RemoveHandler(_EventRowUpdated, value);
			}
		}
		
		/// <summary>
		/// Same storage for RowUpdating; the builder's subscription sits here next to any user
		/// handlers.
		/// </summary>
		[Category("Update")]
		public event TelriTia.Data.EDBRowUpdatingEventHandler RowUpdating
		{
			add
			{
				this.Events.AddHandler(_EventRowUpdating, value);
			}
			remove
			{
				this.Events.RemoveHandler(_EventRowUpdating, value);
			}
		}
		
		/* sl */
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class sl : Borland.Delphi.g
		{
			/// <summary>
			/// Shared instance whose static constructor forces EDBDataAdapter's static setup; the
			/// xg overloads below mirror the four public constructors.
			/// </summary>
			public static sl aoy = new sl();
			
			public sl()
			{
				this.FInstanceTypeHandle = typeof(EDBDataAdapter).TypeHandle;
			}
			
			static sl()
			{
				RuntimeHelpers.RunClassConstructor(typeof(EDBDataAdapter).TypeHandle);
			}
			
			public virtual object xg()
			{
				object Result = new EDBDataAdapter();
				return Result;
			}
			
			public virtual object xg(EDBCommand SelectCommand)
			{
				object Result = new EDBDataAdapter(SelectCommand);
				return Result;
			}
			
			public virtual object xg([In] string SelectCommandText, [In] string SelectConnectionString)
			{
				// Like that constructor, the adapter created here owns a new connection and a new
				// command.
				object Result = new EDBDataAdapter(SelectCommandText, SelectConnectionString);
				return Result;
			}
			
			public virtual object xg([In] string SelectCommandText, EDBConnection SelectConnection)
			{
				object Result = new EDBDataAdapter(SelectCommandText, SelectConnection);
				return Result;
			}
		}
		/* class EDBDataAdapter.sl */
			
	}	//	EDBDataAdapter
	
	/*  EDBDataAdapter  */

	/* EDBRowUpdatedEventArgs */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
	public class EDBRowUpdatedEventArgs : RowUpdatedEventArgs
	{
		/// <summary>
		/// Passes everything to the base; the command is stored as IDbCommand and narrowed by the
		/// Command property.
		/// </summary>
		public EDBRowUpdatedEventArgs(DataRow DataRow, System.Data.IDbCommand Command, StatementType StatementType, System.Data.Common.DataTableMapping TableMapping) : base(DataRow, Command, StatementType, TableMapping)
		{
		}
		
		[Browsable(false)]
		public new EDBCommand Command
		{
			get
			{
				// Yields null when the stored command is not an EDBCommand.
				EDBCommand Result = base.Command as TelriTia.Data.EDBCommand;
				return Result;
			}
		}
		
		static EDBRowUpdatedEventArgs()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Units.main).TypeHandle);
		}
		
		/* sm */
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class sm : Borland.Delphi.g
		{
			/// <summary>
			/// Same factory pattern as sg, bound to EDBRowUpdatedEventArgs.
			/// </summary>
			public static sm aoz = new sm();
			
			public sm()
			{
				this.FInstanceTypeHandle = typeof(EDBRowUpdatedEventArgs).TypeHandle;
			}
			
			static sm()
			{
				RuntimeHelpers.RunClassConstructor(typeof(EDBRowUpdatedEventArgs).TypeHandle);
			}
			
			public virtual object xg(DataRow DataRow, System.Data.IDbCommand Command, StatementType StatementType, System.Data.Common.DataTableMapping TableMapping)
			{
				object Result = new EDBRowUpdatedEventArgs(DataRow, Command, StatementType, TableMapping);
				return Result;
			}
		}
		/* class EDBRowUpdatedEventArgs.sm */
			
	}	//	EDBRowUpdatedEventArgs
	
	/*  EDBRowUpdatedEventArgs  */

	/// <summary>
	/// Handler type of EDBDataAdapter.RowUpdated.
	/// </summary>
	public delegate void EDBRowUpdatedEventHandler(object Sender, EDBRowUpdatedEventArgs E);

	/* EDBRowUpdatingEventArgs */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
	public class EDBRowUpdatingEventArgs : RowUpdatingEventArgs
	{
		public EDBRowUpdatingEventArgs(DataRow DataRow, System.Data.IDbCommand Command, StatementType StatementType, System.Data.Common.DataTableMapping TableMapping) : base(DataRow, Command, StatementType, TableMapping)
		{
		}
		
		[Browsable(false)]
		public new EDBCommand Command
		{
			get
			{
				// The getter narrows with as, so a non-EDB command reads back as null; the setter
				// lets a handler put another EDBCommand in place for the row.
				EDBCommand Result = base.Command as TelriTia.Data.EDBCommand;
				return Result;
			}
			
			[param: In]
			set
			{
				base.Command = value;
			}
		}
		
		static EDBRowUpdatingEventArgs()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Units.main).TypeHandle);
		}
		
		/* sn */
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class sn : Borland.Delphi.g
		{
			/// <summary>
			/// Same factory pattern as sg, bound to EDBRowUpdatingEventArgs.
			/// </summary>
			public static sn apa = new sn();
			
			public sn()
			{
				this.FInstanceTypeHandle = typeof(EDBRowUpdatingEventArgs).TypeHandle;
			}
			
			static sn()
			{
				RuntimeHelpers.RunClassConstructor(typeof(EDBRowUpdatingEventArgs).TypeHandle);
			}
			
			public virtual object xg(DataRow DataRow, System.Data.IDbCommand Command, StatementType StatementType, System.Data.Common.DataTableMapping TableMapping)
			{
				object Result = new EDBRowUpdatingEventArgs(DataRow, Command, StatementType, TableMapping);
				return Result;
			}
		}
		/* class EDBRowUpdatingEventArgs.sn */
			
	}	//	EDBRowUpdatingEventArgs
	
	/*  EDBRowUpdatingEventArgs  */

	/// <summary>
	/// Handler type of EDBDataAdapter.RowUpdating.
	/// </summary>
	public delegate void EDBRowUpdatingEventHandler(object Sender, EDBRowUpdatingEventArgs E);

	/* EDBCommandBuilder */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.main")]
	[ToolboxBitmap(typeof(Evberel.TelriTia.Data.EDBCommandBuilder))]
	public class EDBCommandBuilder : DbCommandBuilder
	{
		internal void Initialize()
		{
			// Names are qualified with dots, catalog first, and quoted with double quotes; these
			// settings match the character that QuoteIdentifier and UnquoteIdentifier pass to
			// edbstring.
			this.CatalogLocation = System.Data.Common.CatalogLocation.Start;
			CatalogSeparator = ".";
			QuotePrefix = "\"";
			QuoteSuffix = "\"";
			SchemaSeparator = ".";
		}
		
		/// <summary>
		/// Copies type, size, precision and scale from a schema row onto the parameter, which must
		/// be an EDBParameter. Each DBNull value is skipped, so the parameter keeps what it had.
		/// Values are unboxed as int, so any other boxed type throws InvalidCastException.
		/// Precision and scale are then narrowed to byte, which in the default unchecked context
		/// keeps only the low 8 bits, so 300 would become 44.
		/// </summary>
		protected override void ApplyParameterInfo(System.Data.Common.DbParameter Parameter, DataRow Row, StatementType StatementType, bool WhereClause)
		{
			((EDBParameter) Parameter).ProviderType = (TelriTia.Data.EDBType) Row["ProviderType"];
			if (!Object.Equals(Row["ColumnSize"], DBNull.Value))
			{
				((EDBParameter) Parameter).Size = ((int) Row["ColumnSize"]);
			}
			
			if (!Object.Equals(Row["NumericPrecision"], DBNull.Value))
			{
				((EDBParameter) Parameter).Precision = ((byte) ((int) Row["NumericPrecision"]));
			}
			
			if (!Object.Equals(Row["NumericScale"], DBNull.Value))
			{
				((EDBParameter) Parameter).Scale = ((byte) ((int) Row["NumericScale"]));
			}
			
		}
		
		protected override string GetParameterName(int ParameterOrdinal)
		{
			// Name and placeholder for an ordinal are built the same way, so each placeholder in a
			// generated statement matches its parameter's name: ordinal 2 gives ":Parameter"
			// followed by IntToString(2).
			string Result = ":Parameter" + edbstring.IntToString(ParameterOrdinal);
			return Result;
		}
		
		protected override string GetParameterName(string ParameterName)
		{
			// Returns the name unchanged; no prefix is added or removed.
			string Result = ParameterName;
			return Result;
		}
		
		protected override string GetParameterPlaceholder(int ParameterOrdinal)
		{
			// Must stay in step with GetParameterName(int), or placeholders and parameter names
			// would no longer match.
			string Result = ":Parameter" + edbstring.IntToString(ParameterOrdinal);
			return Result;
		}
		
		/// <summary>
		/// The base builder adds its parameters before it assigns the text, so ParamCheck is off
		/// and the text leaves them as they are.
		/// </summary>
		protected override System.Data.Common.DbCommand InitializeCommand(System.Data.Common.DbCommand Command)
		{
			// The hard cast throws InvalidCastException if the base returns any other command
			// type.
			EDBCommand Result = (EDBCommand) base.InitializeCommand(Command);
			Result.ParamCheck = false;
			return Result;
		}
		
		protected void InternalRowUpdatingHandler(object Sender, EDBRowUpdatingEventArgs E)
		{
			// Forwards to the base RowUpdatingHandler, which generates the insert, update or
			// delete command for the row when the adapter lacks one.
			this.RowUpdatingHandler(E);
		}
		
		protected override void SetRowUpdatingHandler(System.Data.Common.DbDataAdapter Adapter)
		{
			// Called for an adapter being detached or attached. If it is the adapter the builder
			// already holds, the handler is removed; otherwise it is added. Removal works with a
			// fresh delegate because delegates with the same target and method compare equal. Any
			// adapter that is not an EDBDataAdapter throws InvalidCastException at the cast.
			if (Object.Equals(Adapter, DataAdapter))
			{
				((EDBDataAdapter) Adapter).RowUpdating -= new TelriTia.Data.EDBRowUpdatingEventHandler(InternalRowUpdatingHandler);
			}
			else
			{
				((EDBDataAdapter) Adapter).RowUpdating += new TelriTia.Data.EDBRowUpdatingEventHandler(InternalRowUpdatingHandler);
			}
			
		}
		
		public EDBCommandBuilder()
		{
			Initialize();
		}
		
		public EDBCommandBuilder(EDBDataAdapter Adapter)
		{
			// Assigning DataAdapter goes through the base setter, which reaches
			// SetRowUpdatingHandler and so subscribes to the adapter's RowUpdating.
			this.DataAdapter = Adapter;
			Initialize();
		}
		
		public override string QuoteIdentifier(string UnQuotedIdentifier)
		{
			// Passes the double quote to edbstring.QuotedString, the same character that
			// Initialize sets as prefix and suffix.
			string Result = edbstring.QuotedString(UnQuotedIdentifier, '\"');
			return Result;
		}
		
		public override string UnquoteIdentifier(string QuotedIdentifier)
		{
			// Reverses QuoteIdentifier through edbstring.UnQuotedString with the same quote
			// character.
			string Result = edbstring.UnQuotedString(QuotedIdentifier, '\"');
			return Result;
		}
		
		[Borland.Delphi.TMethodAttribute(4)]
		public static void DeriveParameters(EDBCommandBuilder.so Self, EDBCommand Command)
		{
			// All the work is left to Command.Prepare.
			Command.Prepare();
		}
		
		static EDBCommandBuilder()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Units.main).TypeHandle);
		}
		
		/* so */
		[CLSCompliant(false)]
		[ComVisible(false)]
		public class so : Borland.Delphi.g
		{
			/// <summary>
			/// Shared instance; its static constructor forces EDBCommandBuilder's, and the xg
			/// overloads mirror the two public constructors.
			/// </summary>
			public static so apb = new so();
			
			public so()
			{
				this.FInstanceTypeHandle = typeof(EDBCommandBuilder).TypeHandle;
			}
			
			static so()
			{
				RuntimeHelpers.RunClassConstructor(typeof(EDBCommandBuilder).TypeHandle);
			}
			
			public virtual object xg()
			{
				object Result = new EDBCommandBuilder();
				return Result;
			}
			
			public virtual object xg(EDBDataAdapter Adapter)
			{
				object Result = new EDBCommandBuilder(Adapter);
				return Result;
			}
		}
		/* class EDBCommandBuilder.so */
			
	}	//	EDBCommandBuilder
	
	/*  EDBCommandBuilder  */

}	//	Evberel.TelriTia.Data
