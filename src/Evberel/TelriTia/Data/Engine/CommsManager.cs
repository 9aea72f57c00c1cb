/*
 * Sends and receives request streams over a socket wrapper in chunks of at most 65536 bytes, and
 * reports progress, errors, timeouts and traces through abstract hooks that a subclass of
 * TEDBCommsManager implements. Open must supply the socket wrapper before Send or Receive do
 * anything, and both return at once while the manager is not opened. The send and receive progress
 * objects each hold the manager and forward their byte count and percentage back into its
 * DoSendProgress or DoReceiveProgress. Request objects are pooled in a request stack, so Receive
 * and GetNewRequest reuse them before creating new ones. Each nested meta class keeps one static
 * instance, linked to its parent meta, whose xg method creates the matching object.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Progress for outgoing data: DoProgress hands the current byte count and percentage to the
	/// manager's DoSendProgress.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbcommsmgr")]
	public class TEDBCommsSendProgress : TEDBCommsProgress
	{
		[CLSCompliant(false),ComVisible(false)]
		public class TEDBCommsSendProgressMeta : TEDBCommsProgress.TEDBCommsProgressMeta
		{
			/// <summary>
			/// Single shared meta instance, created by the static constructor below.
			/// </summary>
			public static TEDBCommsSendProgress.TEDBCommsSendProgressMeta SendProgressMeta;
			/// <summary>
			/// Creates the shared instance first, then forces the static constructor of
			/// TEDBCommsSendProgress, which in turn runs the edbcommsmgr unit's static constructor.
			/// </summary>
			static TEDBCommsSendProgressMeta()
			{
				SendProgressMeta = new TEDBCommsSendProgress.TEDBCommsSendProgressMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCommsSendProgress).TypeHandle);
			}
			public TEDBCommsSendProgressMeta():base()
			{
				FInstanceTypeHandle = typeof(TEDBCommsSendProgress).TypeHandle;
				// Links this meta to the comms progress meta as its parent, forming the
				// class-reference chain.
				this.FClassParent = TEDBCommsProgress.TEDBCommsProgressMeta.CommsProgressMeta;
			}
			/// <summary>
			/// Overrides the base factory, which returns null, so that creating through this meta
			/// yields a send progress bound to the given manager.
			/// </summary>
			public override System.Object xg(TEDBCommsManager CommsManagerToUse)
			{
				System.Object Result = (object) new TEDBCommsSendProgress(CommsManagerToUse);
				return Result;
			}
		}
		static TEDBCommsSendProgress()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcommsmgr).TypeHandle);
		}
		public TEDBCommsSendProgress(TEDBCommsManager CommsManagerToUse):base(CommsManagerToUse)
		{}
		/// <summary>
		/// Always returns true. The cast relies on ProgressInfo being a TEDBCommsProgressInfo, as
		/// CreateProgressInfo below produces; any other type would make the cast null and the next
		/// line throw.
		/// </summary>
		protected internal override bool DoProgress()
		{
			bool Result = false;
			TEDBCommsProgressInfo LocalProgressInfo;
			Result = true;
			LocalProgressInfo = ProgressInfo as TEDBCommsProgressInfo;
			FCommsManager.DoSendProgress(LocalProgressInfo.NumBytes, LocalProgressInfo.PercentDone);
			return Result;
		}
	}
	/// <summary>
	/// Shared base for send and receive progress: timing comes from the manager's environment, and
	/// status and log messages are dropped.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbcommsmgr")]
	public abstract class TEDBCommsProgress : TEDBProgress
	{
		[CLSCompliant(false),ComVisible(false)]
		public class TEDBCommsProgressMeta : TEDBProgress.kd
		{
			public static TEDBCommsProgress.TEDBCommsProgressMeta CommsProgressMeta;
			static TEDBCommsProgressMeta()
			{
				CommsProgressMeta = new TEDBCommsProgress.TEDBCommsProgressMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCommsProgress).TypeHandle);
			}
			public TEDBCommsProgressMeta():base()
			{
				FInstanceTypeHandle = typeof(TEDBCommsProgress).TypeHandle;
				this.FClassParent = TEDBProgress.kd.agr;
			}
			/// <summary>
			/// Returns null here; only the send and receive metas override it to create an object.
			/// </summary>
			public virtual System.Object xg(TEDBCommsManager CommsManagerToUse)
			{
				System.Object Result = null;
				return Result;
			}
		}
		/// <summary>
		/// Manager whose hooks receive the progress; set once by the constructor and not owned.
		/// </summary>
		internal TEDBCommsManager FCommsManager;
		static TEDBCommsProgress()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcommsmgr).TypeHandle);
		}
		public TEDBCommsProgress(TEDBCommsManager CommsManagerToUse)
		{
			FCommsManager = CommsManagerToUse;
		}
		/// <summary>
		/// Supplies the comms-specific info so that NumBytes is available to SendStream,
		/// ReceiveStream and DoProgress.
		/// </summary>
		protected internal override TEDBProgressInfo CreateProgressInfo()
		{
			TEDBProgressInfo Result = null;
			Result = new TEDBCommsProgressInfo() as TEDBProgressInfo;
			return Result;
		}
		/// <summary>
		/// Reads ticks through FCommsManager.Environment, so the manager must have a non-null
		/// environment before any timing happens.
		/// </summary>
		protected internal override uint GetTickCount()
		{
			uint Result = (uint)0;
			Result = FCommsManager.Environment.TickCount;
			return Result;
		}
		/// <summary>
		/// Delegates the begin-to-end difference to the environment, so any tick wrap-around is
		/// handled there.
		/// </summary>
		protected internal override uint CalcElapsedTime(uint BeginTicks, uint EndTicks)
		{
			uint Result = (uint)0;
			Result = FCommsManager.Environment.CalcElapsedTime(BeginTicks, EndTicks);
			return Result;
		}
		/// <summary>
		/// Intentionally empty: comms progress reports only bytes and percentage, not status text.
		/// </summary>
		protected internal override void DoStatus([In] string StatusMsg)
		{
		}
		protected internal override void DoLog([In] string LogMsg)
		{
		}
	}
	/// <summary>
	/// Progress info that adds the number of bytes transferred so far.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbcommsmgr")]
	public class TEDBCommsProgressInfo : TEDBProgressInfo
	{
		[CLSCompliant(false),ComVisible(false)]
		public class TEDBCommsProgressInfoMeta : TEDBProgressInfo.TEDBProgressInfoClass
		{
			public static TEDBCommsProgressInfo.TEDBCommsProgressInfoMeta ProgressInfoMeta;
			static TEDBCommsProgressInfoMeta()
			{
				ProgressInfoMeta = new TEDBCommsProgressInfo.TEDBCommsProgressInfoMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCommsProgressInfo).TypeHandle);
			}
			public TEDBCommsProgressInfoMeta():base()
			{
				FInstanceTypeHandle = typeof(TEDBCommsProgressInfo).TypeHandle;
				this.FClassParent = TEDBProgressInfo.TEDBProgressInfoClass.Instance;
			}
			public virtual System.Object xg()
			{
				System.Object Result = (new TEDBCommsProgressInfo()) as System.Object;
				return Result;
			}
		}
		/// <summary>
		/// Set by SendStream and ReceiveStream to the stream position after each chunk, and set to
		/// the full stream size once a transfer completes.
		/// </summary>
		internal int FNumBytes;
		static TEDBCommsProgressInfo()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcommsmgr).TypeHandle);
		}
		public TEDBCommsProgressInfo()
		{}
		/// <summary>
		/// Clears the byte count after the base start, so each transfer starts counting at zero.
		/// </summary>
		protected internal override void Start()
		{
			base.Start();
			FNumBytes = 0;
		}
		[Browsable(false)]
		public int NumBytes
		{
			get
			{
				int Result = (int)0;
				Result = FNumBytes;
				return Result;
			}
			set
			{
				FNumBytes = value;
			}
		}
	}
	/// <summary>
	/// Progress for incoming data: mirrors the send progress but reports through the manager's
	/// DoReceiveProgress.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbcommsmgr")]
	public class TEDBCommsReceiveProgress : TEDBCommsProgress
	{
		[CLSCompliant(false),ComVisible(false)]
		public class TEDBCommsReceiveProgressMeta : TEDBCommsProgress.TEDBCommsProgressMeta
		{
			public static TEDBCommsReceiveProgress.TEDBCommsReceiveProgressMeta ReceiveProgressMeta;
			static TEDBCommsReceiveProgressMeta()
			{
				ReceiveProgressMeta = new TEDBCommsReceiveProgress.TEDBCommsReceiveProgressMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCommsReceiveProgress).TypeHandle);
			}
			public TEDBCommsReceiveProgressMeta():base()
			{
				FInstanceTypeHandle = typeof(TEDBCommsReceiveProgress).TypeHandle;
				this.FClassParent = TEDBCommsProgress.TEDBCommsProgressMeta.CommsProgressMeta;
			}
			public override System.Object xg(TEDBCommsManager CommsManagerToUse)
			{
				System.Object Result = (object) new TEDBCommsReceiveProgress(CommsManagerToUse);
				return Result;
			}
		}
		static TEDBCommsReceiveProgress()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcommsmgr).TypeHandle);
		}
		public TEDBCommsReceiveProgress(TEDBCommsManager CommsManagerToUse):base(CommsManagerToUse)
		{}
		/// <summary>
		/// Always returns true; relies on the same TEDBCommsProgressInfo cast as the send side.
		/// </summary>
		protected internal override bool DoProgress()
		{
			bool Result = false;
			TEDBCommsProgressInfo LocalProgressInfo;
			Result = true;
			LocalProgressInfo = ProgressInfo as TEDBCommsProgressInfo;
			FCommsManager.DoReceiveProgress(LocalProgressInfo.NumBytes, LocalProgressInfo.PercentDone);
			return Result;
		}
	}
	/// <summary>
	/// Abstract transport layer: a subclass supplies the timeout, progress, error and trace hooks,
	/// while this class handles chunked sending, receiving and request pooling.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbcommsmgr")]
	public abstract class TEDBCommsManager : IDisposable
	{
		[CLSCompliant(false),ComVisible(false)]
		public class TEDBCommsManagerMeta : g
		{
			public static TEDBCommsManager.TEDBCommsManagerMeta CommsManagerMeta;
			static TEDBCommsManagerMeta()
			{
				CommsManagerMeta = new TEDBCommsManager.TEDBCommsManagerMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCommsManager).TypeHandle);
			}
			public TEDBCommsManagerMeta():base()
			{
				FInstanceTypeHandle = typeof(TEDBCommsManager).TypeHandle;
			}
			/// <summary>
			/// Returns null because the abstract manager cannot be instantiated.
			/// </summary>
			public virtual System.Object xg(TEDBEnvironment EnvironmentToUse, TEDBEngineManagerSettings EngineManagerSettingsToUse, TEDBCompressionManager CompressionManagerToUse)
			{
				System.Object Result = null;
				return Result;
			}
			/// <summary>
			/// Class-reference constructor of the remote comms manager, which also takes its session
			/// manager; null here for the abstract manager.
			/// </summary>
			public virtual System.Object Create(TEDBEnvironment EnvironmentToUse, TEDBEngineManagerSettings EngineManagerSettingsToUse, TEDBCompressionManager CompressionManagerToUse, TEDBRemoteSessionManager SessionManagerToUse)
			{
				System.Object Result = null;
				return Result;
			}
		}
		/// <summary>
		/// Environment, settings and compression manager are passed in and kept by reference;
		/// Dispose does not free them.
		/// </summary>
		internal TEDBEnvironment FEnvironment;
		internal TEDBEngineManagerSettings FEngineManagerSettings;
		internal TEDBCompressionManager FCompressionManager;
		/// <summary>
		/// Assigned by Open and cleared by Close, never freed here.
		/// </summary>
		internal TEDBSocketWrapper FSocketWrapper;
		/// <summary>
		/// Gates Send, Receive, ReceiveHeader and ReceiveStream; when false, these do no socket
		/// I/O.
		/// </summary>
		internal bool FOpened;
		internal bool FInitializingConnection;
		internal bool FAdaptiveCompression;
		internal int FCompression;
		internal bool FEncrypted;
		/// <summary>
		/// WaitForData multiplies this by 1000 before passing it to the socket wrapper, so 30 is
		/// passed as 30000.
		/// </summary>
		internal int FTimeout;
		internal TEDBCommsSendProgress FSendProgress;
		internal TEDBCommsReceiveProgress FReceiveProgress;
		internal TEDBCommsRequestStack FRequestStack;
		/// <summary>
		/// One trace object that is reused: each TraceRequest or TraceReply overwrites it before
		/// calling DoTrace, so handlers must copy any values they want to keep.
		/// </summary>
		internal TEDBCommsTrace FTrace;
		protected internal bool Disposed_;
		static TEDBCommsManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcommsmgr).TypeHandle);
		}
		/// <summary>
		/// Creates the four owned helpers. Passing this to both progress objects lets their
		/// callbacks reach this instance's abstract hooks.
		/// </summary>
		public TEDBCommsManager(TEDBEnvironment EnvironmentToUse, TEDBEngineManagerSettings EngineManagerSettingsToUse, TEDBCompressionManager CompressionManagerToUse)
		{
			FEnvironment = EnvironmentToUse;
			FEngineManagerSettings = EngineManagerSettingsToUse;
			FCompressionManager = CompressionManagerToUse;
			FTrace = new TEDBCommsTrace();
			FSendProgress = new TEDBCommsSendProgress(this);
			FReceiveProgress = new TEDBCommsReceiveProgress(this);
			FRequestStack = new TEDBCommsRequestStack();
		}
		/// <summary>
		/// Frees only the objects created in the constructor. The Disposed_ flag makes repeated
		/// calls do nothing.
		/// </summary>
		public virtual void Dispose()
		{
			if ( ! Disposed_)
			{
				System.Object RequestStackObject = FRequestStack;
				// FreeAndNil takes an object-typed ref, so each field goes through an object local
				// and is assigned back from it.
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref RequestStackObject);
				FRequestStack = RequestStackObject as TEDBCommsRequestStack;
				System.Object SendProgressObject = FSendProgress;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref SendProgressObject);
				FSendProgress = SendProgressObject as TEDBCommsSendProgress;
				System.Object ReceiveProgressObject = FReceiveProgress;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref ReceiveProgressObject);
				FReceiveProgress = ReceiveProgressObject as TEDBCommsReceiveProgress;
				System.Object TraceObject = FTrace;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref TraceObject);
				FTrace = TraceObject as TEDBCommsTrace;
				Disposed_ = true;
			}
		}
		/// <summary>
		/// Receive calls this on a wait timeout; setting StayConnected to false ends the receive
		/// loops without an error.
		/// </summary>
		protected internal abstract void DoTimeout(ref bool StayConnected);
		protected internal abstract void DoSendProgress(int NumBytes, int PercentDone);
		protected internal abstract void DoReceiveProgress(int NumBytes, int PercentDone);
		/// <summary>
		/// Send and receive failures arrive here as messages rather than as exceptions, except
		/// where Receive rethrows.
		/// </summary>
		protected internal abstract void DoError([In] string ErrorMsg);
		protected internal abstract void DoTrace(TEDBCommsTrace Trace);
		[Browsable(false)]
		public TEDBEnvironment Environment
		{
			get
			{
				TEDBEnvironment Result = null;
				Result = FEnvironment;
				return Result;
			}
		}
		[Browsable(false)]
		public TEDBCompressionManager CompressionManager
		{
			get
			{
				TEDBCompressionManager Result = null;
				Result = FCompressionManager;
				return Result;
			}
		}
		[Browsable(false)]
		public TEDBEngineManagerSettings EngineManagerSettings
		{
			get
			{
				TEDBEngineManagerSettings Result = null;
				Result = FEngineManagerSettings;
				return Result;
			}
		}
		[Browsable(false)]
		public bool Opened
		{
			get
			{
				bool Result = false;
				Result = FOpened;
				return Result;
			}
			set
			{
				FOpened = value;
			}
		}
		[Browsable(false)]
		public bool InitializingConnection
		{
			get
			{
				bool Result = false;
				Result = FInitializingConnection;
				return Result;
			}
			set
			{
				FInitializingConnection = value;
			}
		}
		[Browsable(false)]
		public bool AdaptiveCompression
		{
			get
			{
				bool Result = false;
				Result = FAdaptiveCompression;
				return Result;
			}
			set
			{
				FAdaptiveCompression = value;
			}
		}
		[Browsable(false)]
		public int Compression
		{
			get
			{
				int Result = (int)0;
				Result = FCompression;
				return Result;
			}
			set
			{
				FCompression = value;
			}
		}
		[Browsable(false)]
		public bool Encrypted
		{
			get
			{
				bool Result = false;
				Result = FEncrypted;
				return Result;
			}
			set
			{
				FEncrypted = value;
			}
		}
		[Browsable(false)]
		public int Timeout
		{
			get
			{
				int Result = (int)0;
				Result = FTimeout;
				return Result;
			}
			set
			{
				FTimeout = value;
			}
		}
		/// <summary>
		/// Ignored while already opened, so the first wrapper stays in use until Close.
		/// </summary>
		public void Open(TEDBSocketWrapper SocketWrapperToUse)
		{
			if ( ! FOpened)
			{
				FSocketWrapper = SocketWrapperToUse;
				FOpened = true;
			}
		}
		/// <summary>
		/// Only drops the reference and clears the flag; nothing is called on the wrapper itself.
		/// </summary>
		public void Close()
		{
			if (FOpened)
			{
				FSocketWrapper = null;
				FOpened = false;
			}
		}
		/// <summary>
		/// Sends one chunk starting at the stream's current position and then updates send
		/// progress. Exceptions are reported through DoError and not rethrown, so Send's loop
		/// decides whether to continue.
		/// </summary>
		internal void SendStream(TEDBCommsMemoryStream Stream)
		{
			try
			{
				TEDBCommsProgressInfo LocalProgressInfo;
				int StreamSize = 0;
				// 1024 * 1024 / 16 is 65536. With Size 150000 and Position 131072, the remaining
				// 18928 bytes are sent.
				StreamSize = (int)Evberel.TelriTia.Data.Engine.Units.edbmath.Min(Stream.Size - Stream.Position, (long)(1024 * 1024 / 16));
				FSocketWrapper.SendStream(Stream, StreamSize);
				LocalProgressInfo = FSendProgress.ProgressInfo as TEDBCommsProgressInfo;
				LocalProgressInfo.NumBytes = Stream.Position;
				// With Position 65536 of Size 150000, the ratio times 100 is about 43.7 before
				// conversion to int.
				LocalProgressInfo.PercentDone = (int)Borland.Delphi.Units.System.apv((double)Stream.Position / (double)Stream.Size * 100d);
				FSendProgress.CheckInterval();
			}
			catch (System.Exception E)
			{
				// The exception is held in aps only while DoError runs, and cleared afterward.
				Borland.Delphi.Units.System.aps = E;
				System.Exception Ex;
				Ex = E;
				DoError(Ex.Message);
				Borland.Delphi.Units.System.aps = null;
			}
		}
		/// <summary>
		/// Reuses a pooled request when one is available; when the pool yields null, a new request
		/// bound to this manager is created.
		/// </summary>
		public TEDBCommsRequest GetNewRequest()
		{
			TEDBCommsRequest Result = null;
			Result = FRequestStack.Pop() as TEDBCommsRequest;
			if (Result == null)
			{
				Result = new TEDBCommsRequest(this);
			}
			return Result;
		}
		/// <summary>
		/// The caller must stop using the request after this. Each request should be pushed only
		/// once, or two later GetNewRequest calls could return the same object.
		/// </summary>
		public void PutRequest(TEDBCommsRequest Value)
		{
			FRequestStack.Push(Value);
		}
		/// <summary>
		/// Fills the shared trace for an outgoing request: the stream's Code is recorded as the
		/// function code, and the result code is -1 because no reply exists yet.
		/// </summary>
		public void TraceRequest(TEDBCommsRequest Request, [In,DefaultParameterValue("")] string TraceInfo)
		{
			TEDBCommsTrace LocalTrace;
			LocalTrace = FTrace;
			LocalTrace.SetDateTime(Evberel.TelriTia.Data.Engine.Units.edbdatetime.CurrentTimeStamp(false));
			LocalTrace.SetElapsedTime(Request.ElapsedTime);
			LocalTrace.SetCompression(Request.Stream.Compression);
			LocalTrace.SetFunctionCode(Request.Stream.Code);
			LocalTrace.SetResultCode(-1);
			LocalTrace.SetSize((int)Request.Stream.Size);
			LocalTrace.SetInfo(TraceInfo);
			DoTrace(FTrace);
		}
		/// <summary>
		/// Records the reply stream's Code as the result code. The function code is not set, so it
		/// keeps the value left by the previous TraceRequest.
		/// </summary>
		public void TraceReply(TEDBCommsRequest Request, [In,DefaultParameterValue("")] string TraceInfo)
		{
			TEDBCommsTrace LocalTrace;
			LocalTrace = FTrace;
			LocalTrace.SetDateTime(Evberel.TelriTia.Data.Engine.Units.edbdatetime.CurrentTimeStamp(false));
			LocalTrace.SetElapsedTime(Request.ElapsedTime);
			LocalTrace.SetCompression(Request.Stream.Compression);
			LocalTrace.SetResultCode(Request.Stream.Code);
			LocalTrace.SetSize((int)Request.Stream.Size);
			LocalTrace.SetInfo(TraceInfo);
			DoTrace(FTrace);
		}
		/// <summary>
		/// Does nothing when not opened. Sends the whole write stream in chunks while the manager
		/// stays opened and the socket connected, and reports a short send through DoError rather
		/// than an exception.
		/// </summary>
		public void Send(TEDBCommsRequest Request)
		{
			if (FOpened)
			{
				FSendProgress.Start();
				Request.ElapsedTime = (uint)0;
				try
				{
					TEDBCommsMemoryStream Stream;
					Stream = Request.WriteStream;
					// Rewinds so the whole stream is sent even if it was left positioned at its
					// end after writing.
					Stream.Position = 0;
					while (FOpened && (FSocketWrapper.Connected && Stream.Position < Stream.Size))
					{
						SendStream(Request.WriteStream);
					}
					// For example, a disconnect after 65536 of 150000 bytes leaves the position
					// short and triggers this error.
					if (Stream.Position != Stream.Size)
					{
						DoError("There was an error while sending the stream");
					}
					(FSendProgress.ProgressInfo as TEDBCommsProgressInfo).NumBytes = (int)Request.WriteStream.Size;
				}
				finally
				{
					// Runs even if an exception escapes, so ElapsedTime always reflects the send
					// progress total.
					FSendProgress.Finish();
					Request.ElapsedTime = FSendProgress.TotalTime;
				}
			}
		}
		/// <summary>
		/// Returns 0 when data is ready, 1 when the wait ends without data, and 2 when the wait
		/// threw an exception, which is reported through DoError; Receive switches on these codes.
		/// </summary>
		internal int WaitForData()
		{
			int Result = (int)0;
			try
			{
				if (FSocketWrapper.WaitForData(FTimeout * 1000))
				{
					Result = 0;
				}
				else
				{
					Result = 1;
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				System.Exception Ex;
				Ex = E;
				DoError(Ex.Message);
				Result = 2;
				Borland.Delphi.Units.System.aps = null;
			}
			return Result;
		}
		/// <summary>
		/// Reads the fixed 32-byte header into the reset stream before ReadHeader runs. A short
		/// read raises an exception that is caught below and reported through DoError, so the
		/// caller never sees it.
		/// </summary>
		internal void ReceiveHeader(TEDBCommsMemoryStream Stream)
		{
			try
			{
				Stream.Reset();
				if (FOpened)
				{
					FSocketWrapper.ReceiveStream(Stream, 32);
				}
				if (Stream.Position != 32)
				{
					throw new System.Exception("The stream signature was not received");
				}
				Stream.ReadHeader();
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				System.Exception Ex;
				Ex = E;
				DoError(Ex.Message);
				Borland.Delphi.Units.System.aps = null;
			}
		}
		/// <summary>
		/// Receives at most one 65536-byte chunk toward Stream.Size. It returns the wrapper's
		/// count, or 0 when not opened or on an exception; Receive stops its chunk loop on 0.
		/// </summary>
		internal int ReceiveStream(TEDBCommsMemoryStream Stream)
		{
			int Result = (int)0;
			try
			{
				TEDBCommsProgressInfo LocalProgressInfo;
				int StreamSize = 0;
				StreamSize = (int)Evberel.TelriTia.Data.Engine.Units.edbmath.Min(Stream.Size - Stream.Position, (long)(1024 * 1024 / 16));
				if (FOpened)
				{
					Result = FSocketWrapper.ReceiveStream(Stream, StreamSize);
				}
				else
				{
					Result = 0;
				}
				LocalProgressInfo = FReceiveProgress.ProgressInfo as TEDBCommsProgressInfo;
				LocalProgressInfo.NumBytes = Stream.Position;
				LocalProgressInfo.PercentDone = (int)Borland.Delphi.Units.System.apv((double)Stream.Position / (double)Stream.Size * 100d);
				FReceiveProgress.CheckInterval();
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.aps = E;
				System.Exception Ex;
				Ex = E;
				DoError(Ex.Message);
				Result = 0;
				Borland.Delphi.Units.System.aps = null;
			}
			return Result;
		}
		/// <summary>
		/// Loops until one complete message arrives or the loop must end. Each pass restarts
		/// receive progress, waits for data, reads the 32-byte header and then reads body chunks,
		/// with every chunk preceded by its own wait. A null Request is taken from the pool and
		/// returned to it if the loop ends because StayConnected was cleared or an exception
		/// occurs.
		/// </summary>
		public void Receive(ref TEDBCommsRequest Request, ref bool StayConnected)
		{
			if (FOpened)
			{
				TEDBCommsMemoryStream Stream;
				bool PutOnError;
				if (Request == null)
				{
					Request = GetNewRequest();
					PutOnError = true;
				}
				else
				{
					PutOnError = false;
				}
				try
				{
					// Overwrites the caller's value, so only DoTimeout can end the loop by
					// clearing it.
					StayConnected = true;
					while (FOpened && (StayConnected && FSocketWrapper.Connected))
					{
						FReceiveProgress.Start();
						Request.ElapsedTime = (uint)0;
						try
						{
							switch (WaitForData())
							{
								case 0:
								{
									Stream = Request.ReadStream;
									Stream.Position = 0;
									ReceiveHeader(Request.ReadStream);
									bool StopReceiving = false;
									// The body loop relies on Stream.Size as left by
									// ReceiveHeader.
									while ( ! StopReceiving && FOpened && (FSocketWrapper.Connected && (StayConnected && Stream.Position < Stream.Size)))
									{
										switch (WaitForData())
										{
											case 0:
											{
												if (ReceiveStream(Request.ReadStream) == 0)
												{
													StopReceiving = true;
												}
												break;
											}
											case 1:
											{
												DoTimeout(ref StayConnected);
												break;
											}
											case 2:
											{
												StopReceiving = true;
												break;
											}
										}
									}
									// When DoTimeout cleared StayConnected, no error is reported
									// and the outer loop exits.
									if (StayConnected)
									{
										if (Stream.Position != Stream.Size)
										{
											DoError("There was an error while receiving the stream");
										}
										else
										{
											(FReceiveProgress.ProgressInfo as TEDBCommsProgressInfo).NumBytes = (int)Request.ReadStream.Size;
											Borland.Delphi.Units.System.aps = null;
											// Returning inside the try still runs the finally
											// block, so ElapsedTime is set. The pooling step below
											// is skipped, so the caller keeps the filled request.
											return ;
										}
									}
									break;
								}
								case 1:
								{
									DoTimeout(ref StayConnected);
									break;
								}
								case 2:
								{
									// The outer loop keeps waiting for the next message while the
									// connection and flags allow.
									DoError("There was an error while receiving the stream");
									break;
								}
							}
						}
						finally
						{
							FReceiveProgress.Finish();
							Request.ElapsedTime = FReceiveProgress.TotalTime;
						}
					}
					// If the loop ended because the connection closed while StayConnected was
					// still true, the request is not returned to the pool and goes back to the
					// caller.
					if ( ! StayConnected && PutOnError)
					{
						PutRequest(Request);
						Request = null;
					}
				}
				catch (System.Exception E)
				{
					System.Object RaisedObject;
					// Non-Exception throwables arrive wrapped in RuntimeWrappedException; the
					// wrapped object is stored in aps instead of the wrapper.
					RaisedObject = E is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException)E).WrappedException : E;
					Borland.Delphi.Units.System.aps = RaisedObject;
					if (PutOnError)
					{
						PutRequest(Request);
						Request = null;
					}
					// Rethrows with the original stack after a pooled request has been handed
					// back.
					throw ;
				}
			}
		}
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		[return: TAliasType(typeof(g))]
		public g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		/// <summary>
		/// Class-level helpers take the meta instance as Self and delegate to TObjectHelper.
		/// </summary>
		[TMethodAttribute(4u)]
		public static string ClassName(TEDBCommsManagerMeta Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		[TMethodAttribute(4u)]
		public static bool ClassNameIs(TEDBCommsManagerMeta Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		[TMethodAttribute(4u)]
		[return: TAliasType(typeof(g))]
		public static g ClassParent(TEDBCommsManagerMeta Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		[TMethodAttribute(4u)]
		public static System.Type ClassInfo(TEDBCommsManagerMeta Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		[TMethodAttribute(4u)]
		public static bool InheritsFrom(TEDBCommsManagerMeta Self, g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		[TMethodAttribute(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TEDBCommsManagerMeta Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		[TMethodAttribute(4u)]
		public static string MethodName(TEDBCommsManagerMeta Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		public System.Object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
	}
	/// <summary>
	/// Typed wrapper over TEDBObjectStack that holds reusable requests; as a stack, the most
	/// recently returned request is handed out first.
	/// </summary>
	[TUnitName("Evberel.TelriTia.Data.Engine.edbcommsmgr")]
	public class TEDBCommsRequestStack : IDisposable
	{
		[CLSCompliant(false),ComVisible(false)]
		public class TEDBCommsRequestStackMeta : g
		{
			public static TEDBCommsRequestStack.TEDBCommsRequestStackMeta RequestStackMeta;
			static TEDBCommsRequestStackMeta()
			{
				RequestStackMeta = new TEDBCommsRequestStack.TEDBCommsRequestStackMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCommsRequestStack).TypeHandle);
			}
			public TEDBCommsRequestStackMeta():base()
			{
				FInstanceTypeHandle = typeof(TEDBCommsRequestStack).TypeHandle;
			}
			public virtual System.Object xg()
			{
				System.Object Result = (new TEDBCommsRequestStack()) as System.Object;
				return Result;
			}
		}
		/// <summary>
		/// Owned by this stack and freed in Dispose.
		/// </summary>
		protected internal TEDBObjectStack FStack;
		protected internal bool Disposed_;
		static TEDBCommsRequestStack()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcommsmgr).TypeHandle);
		}
		public TEDBCommsRequestStack()
		{
			FStack = new TEDBObjectStack();
		}
		public virtual void Dispose()
		{
			if ( ! Disposed_)
			{
				System.Object StackObject = FStack;
				Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref StackObject);
				FStack = StackObject as TEDBObjectStack;
				Disposed_ = true;
			}
		}
		public void Push(TEDBCommsRequest Value)
		{
			FStack.Push(Value as System.Object);
		}
		/// <summary>
		/// An entry that is not a TEDBCommsRequest becomes null through the as cast, and callers
		/// treat null as "create a new request".
		/// </summary>
		public TEDBCommsRequest Pop()
		{
			TEDBCommsRequest Result = null;
			Result = FStack.Pop() as TEDBCommsRequest;
			return Result;
		}
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		[return: TAliasType(typeof(g))]
		public g ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		[TMethodAttribute(4u)]
		public static string ClassName(TEDBCommsRequestStackMeta Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		[TMethodAttribute(4u)]
		public static bool ClassNameIs(TEDBCommsRequestStackMeta Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		[TMethodAttribute(4u)]
		[return: TAliasType(typeof(g))]
		public static g ClassParent(TEDBCommsRequestStackMeta Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		[TMethodAttribute(4u)]
		public static System.Type ClassInfo(TEDBCommsRequestStackMeta Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		[TMethodAttribute(4u)]
		public static bool InheritsFrom(TEDBCommsRequestStackMeta Self, g AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		[TMethodAttribute(4u)]
		public static System.Reflection.MemberInfo MethodAddress(TEDBCommsRequestStackMeta Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		[TMethodAttribute(4u)]
		public static string MethodName(TEDBCommsRequestStackMeta Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		public System.Object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
	}
}
