/*
 * Runs a client session against a remote server over a socket: it builds its helper objects,
 * performs a handshake, and turns each session operation into a coded request. Open calls
 * Initialize to create the socket, comms manager, expression helpers, ping timer and
 * cached-updates manager, then connects through InternalOpen; Close and Dispose undo this, and
 * UnInitialize frees what Initialize made. Public operations share one pattern: take the session
 * lock, reconnect if needed, fill a request, SendReceive it, raise any server error through
 * HandleException, read the reply and hand the request back to the comms manager. While it waits
 * for a reply, Receive answers callback requests from the server by releasing the lock, raising
 * the matching event and replying before it waits again. While logged in, a thread timer pings the
 * server, and a dropped connection is retried once per SendReceive through HandleReconnect and the
 * OnReconnect event.
 */
using System;
using Evberel.TelriTia.Data.Engine.Units;
using Borland.Delphi;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Evberel.TelriTia.Data.Engine {
	#region Using

	
	using System.ComponentModel;
	
	
	
	
	
	
	using Evberel.TelriTia.Data.Engine.Units;
	
	
	
	
	

	#endregion

	public class TEDBRemoteSessionManager : TEDBEngineSessionManager {

		#region Fields

		/// <summary>
		/// True between a successful Initialize and the next UnInitialize; Initialize does nothing
		/// while it is set.
		/// </summary>
		internal bool FInitialized;
		/// <summary>
		/// Integer the server returns during the Connect handshake; Reconnect sends it back, and it
		/// is reset to 0 on each fresh Connect.
		/// </summary>
		internal int FServerHandle;
		/// <summary>
		/// Read from the handshake reply only when the server reports engine version 2.16 or above;
		/// otherwise it stays empty.
		/// </summary>
		internal string FServerUniqueID;
		internal int FThreadID;
		/// <summary>
		/// Derived from FTimeout in Initialize and passed as the first argument of every Lock call.
		/// It is not recomputed when Timeout changes later, only on the next Initialize.
		/// </summary>
		internal int FLockWaitCount;
		internal TEDBRemoteSessionEngineManagerSettings FSettings;
		internal TEDBCompressionManager FCompressionManager;
		internal TEDBExprParser FParser;
		internal TEDBExprValidater FValidater;
		internal TEDBExprBuilder FBuilder;
		internal TEDBRemoteExprEvaluator FEvaluator;
		internal TEDBCommsManager FCommsManager;
		internal Currency FServerEngineVersion;
		internal int FServerEngineBuild;
		internal string FServerEngineType;
		internal bool FConnected;
		internal bool FLoggedIn;
		/// <summary>
		/// Set by the OnReconnect handler through a ref argument. Once true, HandleReconnect stops
		/// asking and raises an abort-only error instead of reconnecting.
		/// </summary>
		internal bool FReconnectStopAsking;
		internal string FHost;
		internal string FAddress;
		internal int FPort;
		internal string FService;
		internal bool FTracing;
		internal string FCurrentUserName;
		internal TEDBClientSocket FSocket;
		internal bool FEncrypted;
		internal int FCompression;
		/// <summary>
		/// Multiplied by 1000 before it goes to the socket's ConnectTimeout in Connect; Reconnect
		/// does not set it again, so the socket keeps the value from Connect.
		/// </summary>
		internal int FConnectionTimeout;
		internal bool FPing;
		/// <summary>
		/// Multiplied by 1000 when it is given to the ping timer as its Interval.
		/// </summary>
		internal int FPingInterval;
		/// <summary>
		/// True only while PingServer is sending. It silences the progress events and lets
		/// HandleReconnect skip the OnReconnect question.
		/// </summary>
		internal bool FPinging;
		internal TEDBThreadTimer FPingTimer;
		internal int FTimeout;
		internal TEDBRemoteSessionTimeoutEvent FOnTimeout;
		internal TEDBRemoteSessionProgressEvent FOnSendProgress;
		internal TEDBRemoteSessionProgressEvent FOnReceiveProgress;
		internal TEDBCommsTraceEvent FOnTrace;
		internal TEDBHandledRemoteSessionReconnectEvent FOnReconnect;
		internal TEDBCachedUpdatesManager FCachedUpdatesManager;
		internal TEDBParamValues FParamValues;

		#endregion

		#region Methods

		/// <summary>
		/// Builds every per-connection helper. The thread ID is captured once here and sent in each
		/// handshake. Example for the lock count with the default Timeout of 180: 180 + 18 = 198,
		/// then 198 / 10 = 19 by integer division. If any constructor throws, UnInitialize frees
		/// whatever was already assigned and the exception is rethrown, so FInitialized stays
		/// false.
		/// </summary>
		internal void Initialize() {
			if (!FInitialized) {
				try {
					FThreadID = EngineManager.Environment.ThreadID;
					FLockWaitCount = FTimeout + FTimeout / 10;
					FLockWaitCount = FLockWaitCount / 10;
					FSocket = new TEDBClientSocket();
					FCompressionManager = new TEDBCompressionManager();
					FCommsManager = new TEDBRemoteCommsManager(
						EngineManager.Environment, FSettings, FCompressionManager, this
					);
					// Encryption, compression and timeout reach the comms manager here. The
					// setters push later changes only while connected.
					FCommsManager.Encrypted = FEncrypted;
					FCommsManager.Compression = FCompression;
					FCommsManager.Timeout = FTimeout;
					FParser = new TEDBExprParser();
					FValidater = new TEDBExprValidater(true);
					FBuilder = new TEDBExprBuilder();
					FEvaluator = new TEDBRemoteExprEvaluator(FSettings.CharacterSet, true);
					FPingTimer = new TEDBThreadTimer();
					FCachedUpdatesManager = new TEDBCachedUpdatesManager(EngineManager, this);
					FInitialized = true;
				}
				catch (Exception) { 
					UnInitialize();
					throw;
				}
			}
		}

		/// <summary>
		/// Frees the objects Initialize created, each through FreeAndNil and assigned back with a
		/// type cast, and clears FInitialized so the next Initialize rebuilds them. FParamValues
		/// and FSettings are not touched here; Dispose frees them.
		/// </summary>
		internal void UnInitialize() {
			object CachedUpdatesObject=FCachedUpdatesManager; edbcommon.FreeAndNil(ref CachedUpdatesObject); FCachedUpdatesManager=CachedUpdatesObject as TEDBCachedUpdatesManager; 
			object PingTimerObject=FPingTimer; edbcommon.FreeAndNil(ref PingTimerObject); FPingTimer=PingTimerObject as TEDBThreadTimer; 
			object ParserObject=FParser; edbcommon.FreeAndNil(ref ParserObject); FParser=ParserObject as TEDBExprParser; 
			object ValidaterObject=FValidater; edbcommon.FreeAndNil(ref ValidaterObject); FValidater=ValidaterObject as TEDBExprValidater; 
			object BuilderObject=FBuilder; edbcommon.FreeAndNil(ref BuilderObject); FBuilder=BuilderObject as TEDBExprBuilder; 
			object EvaluatorObject=FEvaluator; edbcommon.FreeAndNil(ref EvaluatorObject); FEvaluator=EvaluatorObject as TEDBRemoteExprEvaluator; 
			object CommsManagerObject=FCommsManager; edbcommon.FreeAndNil(ref CommsManagerObject); FCommsManager=CommsManagerObject as TEDBCommsManager; 
			object CompressionManagerObject=FCompressionManager; edbcommon.FreeAndNil(ref CompressionManagerObject); FCompressionManager=CompressionManagerObject as TEDBCompressionManager; 
			object SocketObject=FSocket; edbcommon.FreeAndNil(ref SocketObject); FSocket=SocketObject as TEDBClientSocket; 
			FInitialized = false;
		}

		#region RemoteSession Specific

		/// <summary>
		/// Prefers Host. If Host is empty it falls back to Address, and if both are empty it
		/// returns "". With the constructor defaults, Host is empty, so the default Address is
		/// returned.
		/// </summary>
		internal string GetServerName() {
			string Result = "";
			if (System.String.CompareOrdinal(FHost, "") != 0)
				Result = FHost;
			else if (System.String.CompareOrdinal(FAddress, "") != 0)
				Result = FAddress;
			return Result;
		}

		/// <summary>
		/// Does nothing if already connected. Otherwise it clears the reconnect flag and the server
		/// identity, opens the socket, and performs the handshake using request code 2.
		/// </summary>
		internal void Connect() {
			if (!FConnected) {
				FReconnectStopAsking = false;
				FServerHandle = 0;
				FServerUniqueID = "";
				
				try { 
					FSocket.Port = FPort;
					FSocket.Host = FHost;
					FSocket.Address = FAddress;
					FSocket.Service = FService;
					FSocket.ConnectTimeout = FConnectionTimeout * 1000;
					// A failure here goes through ConnectError, which throws error 1100, so the
					// handshake below never runs and Disconnect is not needed because FConnected
					// is still false.
					FSocket.Open(false);
				}
				catch (Exception Ex) { 
					ConnectError(Ex.Message);
				}
				try { 
					FCommsManager.Open(FSocket.SocketWrapper);
					// FConnected is set before the handshake so that the catch below can call
					// Disconnect to close both the comms manager and the socket if the handshake
					// fails.
					FConnected = true;
					FCommsManager.InitializingConnection = true;
					try { 
						TEDBCommsRequest Request = CommsManager.GetNewRequest();
						try { 
							Request.StartWriting(2);
							TEDBCommsMemoryStream Stream = Request.Stream;
							// Fixed header values followed by the session's identity and
							// row-locking settings. The server reads them in this order, so the
							// order of these writes must not change.
							Stream.WriteCurrency(2.27);
							Stream.WriteInteger(1);
							Stream.WriteString("EDBDACCS", 0, false, 0);
							Stream.WriteBoolean(FCommsManager.Encrypted);
							Stream.WriteString(ProcessName, 0, false, 0);
							Stream.WriteString(Name, 0, false, 0);
							Stream.WriteString(Description, 0, false, 0);
							Stream.WriteInteger(FThreadID);
							Stream.WriteBoolean(KeepTablesOpen);
							Stream.WriteByte((byte)(RowLockProtocol));
							Stream.WriteInteger(RowLockRetries);
							Stream.WriteInteger(RowLockWait);
							Stream.WriteBoolean(DetectRowChanges);
							Stream.WriteBoolean(FlushWrites);
							Stream.WriteLongWord(ProgressInterval);
							Stream.WriteInteger(ODBCVersion);
							Stream.WriteBoolean(ExcludeFromLicenseCount);
							Request.FinishWriting();
							Send(Request, "");
							// Receive returns false when no reply arrives. A non-zero reply code
							// is turned into an exception by HandleException. Otherwise the
							// server's version, build, type and handle are read in that order.
							if (Receive(ref Request)) {
								if (Request.Stream.Code != 0)
									HandleException(Request);
								else {
									TEDBCommsMemoryStream ReplyStream=Request.Stream;
									FServerEngineVersion = ReplyStream.ReadCurrency();
									FServerEngineBuild = ReplyStream.ReadInteger();
									ReplyStream.ReadString(ref FServerEngineType, false, 0);
									FServerHandle = ReplyStream.ReadInteger();
									if (FServerEngineVersion >= 2.16)
										ReplyStream.ReadString(ref FServerUniqueID, false, 0);
								}
							}
							else
								CommLostError("Timed out while receiving stream", false);
						}
						finally {
							// The request goes back to the comms manager whether the handshake
							// succeeded or threw.
							CommsManager.PutRequest(Request);
						}
					}
					finally {
						// InitializingConnection is reset in a finally, so it never stays true
						// after a failed handshake.
						FCommsManager.InitializingConnection = false;
					}
				}
				catch (Exception) { 
					Disconnect();
					throw;
				}
			}
		}

		/// <summary>
		/// Decides whether to reconnect after the connection is lost. If the stop flag is already
		/// set, it raises an abort-only error and does not disconnect. While pinging, the
		/// OnReconnect event is skipped because of short-circuit evaluation, and Continue stays
		/// true, so it reconnects at once. Otherwise DoReconnect returns false when no handler is
		/// assigned, and it reconnects directly. When a handler reports that it handled the
		/// question, Continue chooses between reconnecting and error 1101.
		/// </summary>
		internal void HandleReconnect() {
			if (!FReconnectStopAsking) {
				bool Continue = true;
				if ((FPinging) || DoReconnect(ref Continue, ref FReconnectStopAsking)) {
					if (Continue) {
						// A handler may set the stop flag and still answer Continue; the flag is
						// cleared here so a successful reconnect starts asking again next time.
						FReconnectStopAsking = false;
						Reconnect();
					}
					else
						CommLostError("The reconnection was cancelled", false);
				}
				else
					Reconnect();
			}
			else
				CommLostError("The reconnection was cancelled", true);
		}

		/// <summary>
		/// Reopens the socket and repeats a shorter handshake using request code 5. It sends the
		/// server handle and unique ID kept from Connect and does not reset them. If the session is
		/// still connected, it returns at once.
		/// </summary>
		internal void Reconnect() {
			if (!FConnected) {
				TEDBCommsMemoryStream Stream;
				try { 
					FSocket.Port = FPort;
					FSocket.Host = FHost;
					FSocket.Address = FAddress;
					FSocket.Service = FService;
					FSocket.Open(false);
				}
				catch (Exception Ex) { 
					ConnectError(Ex.Message);
				}
				try { 
					FCommsManager.Open(FSocket.SocketWrapper);
					FConnected = true;
					FCommsManager.InitializingConnection = true;
					try { 
						TEDBCommsRequest Request = CommsManager.GetNewRequest();
						try { 
							Request.StartWriting(5);
							Stream = Request.Stream;
							Stream.WriteCurrency(2.27);
							Stream.WriteInteger(1);
							Stream.WriteString("EDBDACCS", 0, false, 0);
							Stream.WriteBoolean(FCommsManager.Encrypted);
							Stream.WriteString(ProcessName, 0, false, 0);
							Stream.WriteString(Name, 0, false, 0);
							Stream.WriteInteger(FThreadID);
							Stream.WriteInteger(FServerHandle);
							if (FServerEngineVersion >= 2.16)
								Stream.WriteString(FServerUniqueID, 0, false, 0);
							Request.FinishWriting();
							Send(Request, "");
							// The reply carries no data. Only a non-zero code matters, and
							// HandleException throws on it.
							if (Receive(ref Request))
								HandleException(Request);
							else
								CommLostError("Timed out while receiving stream", false);
						}
						finally {
							CommsManager.PutRequest(Request);
						}
					}
					finally {
						FCommsManager.InitializingConnection = false;
					}
				}
				catch (Exception) { 
					Disconnect();
					throw;
				}
			}
		}

		/// <summary>
		/// Closes the comms manager before the socket, and only when connected, so calling it twice
		/// is harmless.
		/// </summary>
		internal void Disconnect() {
			if (FConnected) {
				FCommsManager.Close();
				FSocket.Close();
				FConnected = false;
			}
		}

		/// <summary>
		/// Ignored while connected, because the encryption setting is copied to the comms manager
		/// only in Initialize and is sent during the handshake.
		/// </summary>
		internal void SetEncrypted(bool Value) {
			if ((!FConnected) && (Value != FEncrypted))
				FEncrypted = Value;
		}

		/// <summary>
		/// Always stored. It is pushed to the live comms manager only while connected; otherwise
		/// Initialize copies it.
		/// </summary>
		internal void SetCompression(int Value) {
			if (Value != FCompression) {
				FCompression = Value;
				if (FConnected)
					FCommsManager.Compression = FCompression;
			}
		}

		internal void SetPing(bool Value) {
			if (Value != FPing) {
				FPing = Value;
				if (FPing)
					StartPinging();
				else
					StopPinging();
			}
		}

		/// <summary>
		/// Restarts the timer with the new interval. StartPinging itself does nothing unless the
		/// session is logged in and Ping is on.
		/// </summary>
		internal void SetPingInterval(int Value) {
			if (Value != FPingInterval) {
				FPingInterval = Value;
				StartPinging();
			}
		}

		/// <summary>
		/// Same pattern as SetCompression. It does not update FLockWaitCount, which was fixed in
		/// Initialize.
		/// </summary>
		internal void SetTimeout(int Value) {
			if (Value != FTimeout) {
				FTimeout = Value;
				if (FConnected)
					FCommsManager.Timeout = FTimeout;
			}
		}

		/// <summary>
		/// Rebinds the timer's handler and interval on every call. Example: with the default
		/// interval of 60, the timer is given 60000.
		/// </summary>
		internal void StartPinging() {
			if ((FLoggedIn) && (FPing)) {
				FPingTimer.set_OnTimer(PingServer);
				FPingTimer.Interval = (uint)(FPingInterval * 1000);
				FPingTimer.Enabled = true;
			}
		}

		/// <summary>
		/// The timer exists only after Initialize, and pinging can only have started after login,
		/// so the timer is touched only when logged in.
		/// </summary>
		internal void StopPinging() {
			if (FLoggedIn)
				FPingTimer.Enabled = false;
		}

		/// <summary>
		/// Timer callback. TryLock(1, 0) gives up at once if another call holds the session, so
		/// this tick is skipped instead of waiting. The ping uses Send only and waits for no reply.
		/// Every exception is swallowed so nothing leaves the timer thread.
		/// </summary>
		internal void PingServer(object Sender) {
			try {
				if (TryLock(1, 0)) {
					try {
						// Set before CheckForConnection so that a reconnect triggered by the ping
						// does not raise OnReconnect and the ping's traffic raises no progress
						// events.
						FPinging = true;
						try {
							CheckForConnection();
							TEDBCommsRequest Request = CommsManager.GetNewRequest();
							try {
								Request.StartWriting(800);
								Request.FinishWriting();
								Send(Request, "");
							}
							finally {
								CommsManager.PutRequest(Request);
							}
						}
						finally {
							FPinging = false;
						}
					}
					finally {
						Unlock();
					}
				}
			}
			catch (Exception) { 
			}
		}

		/// <summary>
		/// Callback from the server during Receive. Credentials are read first, then the lock is
		/// released while DoLogin runs and retaken in a finally before the reply is written. The
		/// handler may change the user name, password and encrypted flag through its ref arguments;
		/// the changed values are echoed back with reply code 9998 and become FCurrentUserName.
		/// </summary>
		internal void HandleLogin(TEDBCommsRequest Request) {
			TEDBCommsMemoryStream Stream;
			TEDBCommsMemoryStream RequestStream = Request.Stream;
			string UserName="";
			RequestStream.ReadString(ref UserName, false, 0);
			string Password="";
			RequestStream.ReadString(ref Password, false, 0);
			bool Encrypted=false;
			Encrypted = RequestStream.ReadBoolean();
			Unlock();
			bool Result;
			try {
				Result = DoLogin(ref UserName, ref Password, ref Encrypted);
			}
			finally {
				Lock((uint)LockWaitCount, 10);
			}
			Request.StartWriting(9998);
			Stream = Request.Stream;
			Stream.WriteBoolean(Result);
			Stream.WriteString(UserName, 0, false, 0);
			Stream.WriteString(Password, 0, false, 0);
			Stream.WriteBoolean(Encrypted);
			Request.FinishWriting();
			FCurrentUserName = UserName;
			// Send, not SendReceive, is used because the surrounding Receive loop is still waiting
			// for the reply to the original request.
			Send(Request, "");
		}

		/// <summary>
		/// Reads the progress code, runs DoProgress without the lock, and returns its Boolean to
		/// the server with reply code 9999. The lock is retaken even if the event throws.
		/// </summary>
		internal void HandleProgress(TEDBCommsRequest Request) {
			int Code;
			bool Result;
			TEDBCommsMemoryStream RequestStream = Request.Stream;
			Code = RequestStream.ReadInteger();
			Unlock();
			try {
				Result = DoProgress(Code);
			}
			finally {
				Lock((uint)LockWaitCount, 10);
			}
			Request.StartWriting(9999);
			TEDBCommsMemoryStream ReplyStream = Request.Stream;
			ReplyStream.WriteBoolean(Result);
			Request.FinishWriting();
			Send(Request, "");
		}

		/// <summary>
		/// Same unlock, event, relock and reply sequence as HandleProgress; the reply is always
		/// true.
		/// </summary>
		internal void HandleStatusMessage(TEDBCommsRequest Request) {
			TEDBCommsMemoryStream RequestStream = Request.Stream;
			string Message="";
			RequestStream.ReadString(ref Message, false, 0);
			Unlock();
			try {
				DoStatusMessage(Message);
			}
			finally {
				Lock((uint)LockWaitCount, 10);
			}
			Request.StartWriting(9999);
			TEDBCommsMemoryStream ReplyStream = Request.Stream;
			ReplyStream.WriteBoolean(true);
			Request.FinishWriting();
			Send(Request, "");
		}

		internal void HandleLogMessage(TEDBCommsRequest Request) {
			TEDBCommsMemoryStream RequestStream = Request.Stream;
			string Message="";
			RequestStream.ReadString(ref Message, false, 0);
			Unlock();
			try {
				DoLogMessage(Message);
			}
			finally {
				Lock((uint)LockWaitCount, 10);
			}
			Request.StartWriting(9999);
			TEDBCommsMemoryStream ReplyStream = Request.Stream;
			ReplyStream.WriteBoolean(true);
			Request.FinishWriting();
			Send(Request, "");
		}

		/// <summary>
		/// An error code of 0 means the stream holds no message, line or index, so those are read
		/// only when the error code is non-zero. A temporary EEDBException carries the details to
		/// DebugNotification and is freed in a finally afterwards.
		/// </summary>
		internal void HandleDebugNotification(TEDBCommsRequest Request) {
			TEDBCommsMemoryStream RequestStream = Request.Stream;
			int Code = RequestStream.ReadInteger();
			int ErrorCode = RequestStream.ReadInteger();
			string Message=null;
			int LineNumber;
			int IndexNumber;
			if (ErrorCode != 0) {
				RequestStream.ReadString(ref Message, false, 0);
				LineNumber = RequestStream.ReadInteger();
				IndexNumber = RequestStream.ReadInteger();
			}
			else {
				Message = "";
				LineNumber = 0;
				IndexNumber = 0;
			}
			Unlock();
			try {
				if (ErrorCode == 0)
					DebugNotification(Code, null, false);
				else {
					EEDBException Ex = new EEDBException(ErrorCode, Message, LineNumber, IndexNumber);
					try {
						DebugNotification(Code, Ex, false);
					}
					finally {
						object ExceptionObject=Ex; edbcommon.FreeAndNil(ref ExceptionObject); Ex=ExceptionObject as EEDBException; 
					}
				}
			}
			finally {
				Lock((uint)LockWaitCount, 10);
			}
			Request.StartWriting(9999);
			TEDBCommsMemoryStream ReplyStream = Request.Stream;
			ReplyStream.WriteBoolean(true);
			Request.FinishWriting();
			Send(Request, "");
		}

		/// <summary>
		/// Passes the server's abort flag to DebugCompletion with the lock released, then always
		/// replies true.
		/// </summary>
		internal void HandleDebugCompletion(TEDBCommsRequest Request) {
			bool Abort;
			TEDBCommsMemoryStream RequestStream = Request.Stream;
			Abort = RequestStream.ReadBoolean();
			Unlock();
			try {
				DebugCompletion(Abort);
			}
			finally {
				Lock((uint)LockWaitCount, 10);
			}
			Request.StartWriting(9999);
			TEDBCommsMemoryStream ReplyStream = Request.Stream;
			ReplyStream.WriteBoolean(true);
			Request.FinishWriting();
			Send(Request, "");
		}

		protected internal TEDBExprParser Parser { 
			get {
				TEDBExprParser Result = FParser;
				return Result;
			}
		}

		protected internal TEDBExprValidater Validater { 
			get {
				TEDBExprValidater Result = FValidater;
				return Result;
			}
		}

		protected internal TEDBExprBuilder Builder { 
			get {
				TEDBExprBuilder Result = FBuilder;
				return Result;
			}
		}

		protected internal TEDBRemoteExprEvaluator Evaluator { 
			get {
				TEDBRemoteExprEvaluator Result = FEvaluator;
				return Result;
			}
		}

		protected internal TEDBCommsManager CommsManager { 
			get {
				TEDBCommsManager Result = FCommsManager;
				return Result;
			}
		}

		#endregion

		#endregion

		#region Properties

		protected internal TEDBCachedUpdatesManager CachedUpdatesManager { 
			get {
				TEDBCachedUpdatesManager Result = FCachedUpdatesManager;
				return Result;
			}
		}

		/// <summary>
		/// The character set comes from the settings copied in the constructor, so it is the one
		/// the expression evaluator and parameter values were built with.
		/// </summary>
		protected internal override int GetCharacterSet() {
			int Result = FSettings.CharacterSet;
			return Result;
		}

		/// <summary>
		/// Returns null unless logged in. The public CurrentUserName property returns the field
		/// directly, which Login sets before the server has accepted the login.
		/// </summary>
		protected internal override string GetCurrentUserName() {
			string Result=null;
			if (FLoggedIn)
				Result = FCurrentUserName;
			return Result;
		}

		protected internal override uint GetProgressTickCount() {
			uint Result = EngineManager.Environment.TickCount;
			return Result;
		}

		protected internal override uint CalcElapsedTime(uint BeginTicks, uint EndTicks) {
			uint Result = EngineManager.Environment.CalcElapsedTime(BeginTicks, EndTicks);
			return Result;
		}

		/// <summary>
		/// Only while connected: the current row-locking settings are sent with request code 8
		/// under the session lock. Server errors surface through HandleException.
		/// </summary>
		protected internal override void RowLockingChanged() {
			if (FConnected) {
				Lock((uint)LockWaitCount, 10);
				try {
					CheckForConnection();
					TEDBCommsRequest Request = CommsManager.GetNewRequest();
					try {
						Request.StartWriting(8);
						TEDBCommsMemoryStream Stream = Request.Stream;
						Stream.WriteByte((byte)RowLockProtocol);
						Stream.WriteInteger(RowLockRetries);
						Stream.WriteInteger(RowLockWait);
						Stream.WriteBoolean(DetectRowChanges);
						Request.FinishWriting();
						SendReceive(Request, "");
						HandleException(Request);
					}
					finally {
						CommsManager.PutRequest(Request);
					}
				}
				finally {
					Unlock();
				}
			}
		}

		#endregion

		#region Events

		/// <summary>
		/// With no handler assigned, StayConnected becomes false.
		/// </summary>
		protected internal virtual void DoTimeout(ref bool StayConnected) {
			if (FOnTimeout != null)
				FOnTimeout(ref StayConnected);
			else
				StayConnected = false;
		}

		/// <summary>
		/// Progress events are suppressed while a ping is in flight, so the timer's traffic never
		/// reaches them.
		/// </summary>
		protected internal virtual void DoSendProgress(int NumBytes, int PercentDone) {
			if ((!FPinging) && (FOnSendProgress != null))
				FOnSendProgress(NumBytes, PercentDone);
		}

		protected internal virtual void DoReceiveProgress(int NumBytes, int PercentDone) {
			if ((!FPinging) && (FOnReceiveProgress != null))
				FOnReceiveProgress(NumBytes, PercentDone);
		}

		protected internal virtual void DoTrace(TEDBCommsTrace Trace) {
			if (FOnTrace != null)
				FOnTrace(Trace);
		}

		/// <summary>
		/// Returns false when no handler is assigned, which makes HandleReconnect reconnect without
		/// asking. The handler reports through its first argument whether it made a decision.
		/// </summary>
		protected internal virtual bool DoReconnect(ref bool Continue, ref bool StopAsking) {
			bool Result=false;
			if (FOnReconnect != null)
				FOnReconnect(ref Result, ref Continue, ref StopAsking);
			return Result;
		}

		#endregion

		#region Aggregate Methods

		#region RemoteSession Specific

		#region Errors

		/// <summary>
		/// Always throws error 1100 with the server name and the underlying message, formatted
		/// through the %s placeholders.
		/// </summary>
		protected internal virtual void ConnectError([In] string ErrorMsg) {
			throw new EEDBException(1100, edbstring.FormatString("A connection to the server at '%s' cannot be established ('%s')", new string[] { ServerName, ErrorMsg }));
		}

		/// <summary>
		/// With AbortOnly, the message goes to RaiseAbortException and the connection is left as it
		/// is. Otherwise the session is disconnected first, so FConnected is false by the time
		/// error 1101 is caught, and a later Reconnect really reopens the socket.
		/// </summary>
		protected internal virtual void CommLostError([In] string ErrorMsg, [DefaultParameterValue(false)] bool AbortOnly) {
			if (AbortOnly)
				edbcommon.RaiseAbortException(edbstring.FormatString("The connection to the server at '%s' has been lost ('%s')", new string[] { ServerName, ErrorMsg }));
			else {
				Disconnect();
				throw new EEDBException(1101, edbstring.FormatString("The connection to the server at '%s' has been lost ('%s')", new string[] { ServerName, ErrorMsg }));
			}
		}

		#endregion

		#region Send and Receive

		/// <summary>
		/// Tracing runs after the request is sent and only when Tracing is on.
		/// </summary>
		protected internal void Send(TEDBCommsRequest Request, [In][DefaultParameterValue("")] string TraceInfo) {
			FCommsManager.Send(Request);
			if (FTracing)
				FCommsManager.TraceRequest(Request, TraceInfo);
		}

		/// <summary>
		/// Sends and waits, allowing exactly one recovery. The first EEDBException triggers
		/// HandleReconnect and the loop resends; a second one, or any other exception type, is
		/// rethrown. If Reconnect finds the session still connected, it returns at once and the
		/// loop simply resends. A reply that never arrives ends in CommLostError, which disconnects
		/// and throws 1101.
		/// </summary>
		protected internal void SendReceive(TEDBCommsRequest Request, [In][DefaultParameterValue("")] string TraceInfo) {
			bool TimedOut=false;
			bool HadException = false;
			while (true) {
				try {
					Send(Request, TraceInfo);
					TimedOut = !Receive(ref Request);
					break;
				}
				catch (Exception Ex) { 
					if (Ex is EEDBException && (!HadException)) {
						HandleReconnect();
						HadException = true;
					}
					else
						throw;
				}
			}
			if (TimedOut)
				CommLostError("Timed out while receiving stream", false);
		}

		/// <summary>
		/// Waits until a reply that belongs to the caller arrives. Server callback codes 9000 to
		/// 9005 are handled by the matching Handle method, code 9500 is skipped, and the loop waits
		/// again after each. Any other code returns true with the request ready for reading. It
		/// returns false as soon as the comms manager reports no reply. The request is passed by
		/// ref, so the caller's variable ends up holding whatever request object the comms manager
		/// leaves there.
		/// </summary>
		protected internal bool Receive(ref TEDBCommsRequest Request) {
			bool Result = true;
			while (Result) {
				FCommsManager.Receive(ref Request, ref Result);
				if (Result) {
					Request.StartReading();
					if (FTracing)
						FCommsManager.TraceReply(Request, "");
					switch (Request.Stream.Code) {
						case 9000:
							HandleLogin(Request);
							break;
						case 9001:
							HandleProgress(Request);
							break;
						case 9002:
							HandleStatusMessage(Request);
							break;
						case 9003:
							HandleLogMessage(Request);
							break;
						case 9004:
							HandleDebugNotification(Request);
							break;
						case 9005:
							HandleDebugCompletion(Request);
							break;
						case 9500:
							break;
						default:
							return Result;
					}
				}
			}
			return Result;
		}

		/// <summary>
		/// Used before every request so that a connection dropped earlier, for example by
		/// CommLostError, is restored through the same decision path as a failure during
		/// SendReceive.
		/// </summary>
		protected internal void CheckForConnection() {
			if (!FConnected)
				HandleReconnect();
		}

		#endregion

		/// <summary>
		/// Returns quietly for code 0. For any other code it throws EEDBException with that code.
		/// Code 501 on an encrypted session gets a fixed message, "Login failed (The user name or
		/// password is incorrect)", and the stream is not read. Otherwise the message is read, and
		/// line and index numbers are read only from servers reporting version 1.09 or above, else
		/// they stay 0.
		/// </summary>
		protected internal void HandleException(TEDBCommsRequest Request) {
			string Message=null;
			int LineNumber;
			int IndexNumber;
			if (Request.Stream.Code != 0) {
				LineNumber = 0;
				IndexNumber = 0;
				if ((Request.Stream.Code == 501) && FEncrypted)
					Message = edbstring.FormatString("Login failed (%s)", new string[] { "The user name or password is incorrect" });
				else {
					TEDBCommsMemoryStream RequestStream=Request.Stream;
					RequestStream.ReadString(ref Message, false, 0);
					if (ServerEngineVersion >= 1.09) {
						LineNumber = RequestStream.ReadInteger();
						IndexNumber = RequestStream.ReadInteger();
					}
					else {
						LineNumber = 0;
						IndexNumber = 0;
					}
				}
				throw new EEDBException(Request.Stream.Code, Message, LineNumber, IndexNumber);
			}
		}

		#endregion

		#region SessionManager Overrides

		/// <summary>
		/// Connects first, so the cached-updates manager is opened only over a live connection.
		/// </summary>
		protected internal virtual void InternalOpen() {
			Connect();
			if (FCachedUpdatesManager != null)
				FCachedUpdatesManager.Open();
		}

		/// <summary>
		/// Disconnect runs in a finally, so the socket is closed even if closing the cached-updates
		/// manager throws.
		/// </summary>
		protected internal virtual void InternalClose() {
			try {
				if (FCachedUpdatesManager != null)
					FCachedUpdatesManager.Close();
			}
			finally {
				Disconnect();
			}
		}

		#endregion

		#endregion

		#region Constructors

		/// <summary>
		/// Copies the engine manager's settings into a session-specific settings object and sets
		/// the connection defaults. The socket and helpers are not created here; Open creates them
		/// through Initialize.
		/// </summary>
		public TEDBRemoteSessionManager(TEDBEngineManager EngineManagerToUse, [DefaultParameterValue(false)] bool AcquireLock) : base(EngineManagerToUse, AcquireLock) {
			FSettings = new TEDBRemoteSessionEngineManagerSettings(EngineManager, this);
			FSettings.Assign(EngineManager.Settings);
			FHost = "";
			FAddress = "127.0.0.1";
			FPort = 12010;
			FEncrypted = false;
			FCompression = 0;
			FConnectionTimeout = 15;
			FPing = true;
			FPingInterval = 60;
			FTimeout = 180;
			FParamValues = new TEDBParamValues(FSettings.CharacterSet);
		}

		/// <summary>
		/// Close runs first, then the parameter values and settings are freed in a finally before
		/// the base dispose. The Disposed_ flag makes repeated calls do nothing.
		/// </summary>
		public override void Dispose() {
			if (!Disposed_) {
				try { 
					Close();
				}
				finally { 
					object ParamValuesObject=FParamValues; edbcommon.FreeAndNil(ref ParamValuesObject); FParamValues=ParamValuesObject as TEDBParamValues; 
					object SettingsObject=FSettings; edbcommon.FreeAndNil(ref SettingsObject); FSettings=SettingsObject as TEDBRemoteSessionEngineManagerSettings; 
					base.Dispose();
				}
				Disposed_ = true;
			}
		}

		#endregion

		#region Properties

		[Browsable(false)] 
		public int LockWaitCount { 
			get {
				int Result = FLockWaitCount;
				return Result;
			}
		}

		[Browsable(false)] 
		public bool Encrypted { 
			get {
				bool Result = FEncrypted;
				return Result;
			}
			set {
				SetEncrypted(value);
			}
		}

		[Browsable(false)] 
		public int Compression { 
			get {
				int Result = FCompression;
				return Result;
			}
			set {
				SetCompression(value);
			}
		}

		[Browsable(false)] 
		public int ConnectionTimeout { 
			get {
				int Result = FConnectionTimeout;
				return Result;
			}
			set {
				FConnectionTimeout = value;
			}
		}

		[Browsable(false)] 
		public bool Ping { 
			get {
				bool Result = FPing;
				return Result;
			}
			set {
				SetPing(value);
			}
		}

		[Browsable(false)] 
		public int PingInterval { 
			get {
				int Result = FPingInterval;
				return Result;
			}
			set {
				SetPingInterval(value);
			}
		}

		[Browsable(false)] 
		public bool Pinging { 
			get {
				bool Result = FPinging;
				return Result;
			}
		}

		[Browsable(false)] 
		public int Timeout { 
			get {
				int Result = FTimeout;
				return Result;
			}
			set {
				SetTimeout(value);
			}
		}

		[Browsable(false)] 
		public string Host { 
			get {
				string Result = FHost;
				return Result;
			}
			set {
				FHost = value;
			}
		}

		[Browsable(false)] 
		public string Address { 
			get {
				string Result = FAddress;
				return Result;
			}
			set {
				FAddress = value;
			}
		}

		[Browsable(false)] 
		public string ServerName { 
			get {
				string Result = GetServerName();
				return Result;
			}
		}

		[Browsable(false)] 
		public int Port { 
			get {
				int Result = FPort;
				return Result;
			}
			set {
				FPort = value;
			}
		}

		[Browsable(false)] 
		public string Service { 
			get {
				string Result = FService;
				return Result;
			}
			set {
				FService = value;
			}
		}

		[Browsable(false)] 
		public bool Connected { 
			get {
				bool Result = FConnected;
				return Result;
			}
		}

		[Browsable(false)] 
		public bool LoggedIn { 
			get {
				bool Result = FLoggedIn;
				return Result;
			}
		}

		[Browsable(false)] 
		public bool Tracing { 
			get {
				bool Result = FTracing;
				return Result;
			}
			set {
				FTracing = value;
			}
		}

		[Browsable(false)] 
		public TEDBRemoteSessionEngineManagerSettings Settings { 
			get {
				TEDBRemoteSessionEngineManagerSettings Result = FSettings;
				return Result;
			}
		}

		[Browsable(false)] 
		public Currency ServerEngineVersion { 
			get {
				Currency Result = FServerEngineVersion;
				return Result;
			}
		}

		[Browsable(false)] 
		public int ServerEngineBuild { 
			get {
				int Result = FServerEngineBuild;
				return Result;
			}
		}

		[Browsable(false)] 
		public string ServerEngineType { 
			get {
				string Result = FServerEngineType;
				return Result;
			}
		}

		[Browsable(false)] 
		public int ServerHandle { 
			get {
				int Result = FServerHandle;
				return Result;
			}
		}

		[Browsable(false)] 
		public string CurrentUserName { 
			get {
				string Result = FCurrentUserName;
				return Result;
			}
		}

		[Browsable(false)] 
		public TEDBParamValues ParamValues { 
			get {
				TEDBParamValues Result = FParamValues;
				return Result;
			}
		}

		#endregion

		#region Events

		[Browsable(false)] 
		public event TEDBRemoteSessionTimeoutEvent OnTimeout {
			// Each event holds a single handler: add replaces any earlier one, and remove clears
			// the handler only when it is that same delegate. Both accessors lock on the instance.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				set_OnTimeout(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				if (FOnTimeout == value)
					set_OnTimeout(null);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBRemoteSessionTimeoutEvent get_OnTimeout() {
			TEDBRemoteSessionTimeoutEvent Result = FOnTimeout;
			return Result;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnTimeout(TEDBRemoteSessionTimeoutEvent Value) {
			FOnTimeout = Value;
		}

		[Browsable(false)] 
		public event TEDBRemoteSessionProgressEvent OnSendProgress {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				set_OnSendProgress(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				if (FOnSendProgress == value)
					set_OnSendProgress(null);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBRemoteSessionProgressEvent get_OnSendProgress() {
			TEDBRemoteSessionProgressEvent Result = FOnSendProgress;
			return Result;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnSendProgress(TEDBRemoteSessionProgressEvent Value) {
			FOnSendProgress = Value;
		}

		[Browsable(false)] 
		public event TEDBRemoteSessionProgressEvent OnReceiveProgress {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				set_OnReceiveProgress(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				if (FOnReceiveProgress == value)
					set_OnReceiveProgress(null);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBRemoteSessionProgressEvent get_OnReceiveProgress() {
			TEDBRemoteSessionProgressEvent Result = FOnReceiveProgress;
			return Result;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnReceiveProgress(TEDBRemoteSessionProgressEvent Value) {
			FOnReceiveProgress = Value;
		}

		[Browsable(false)] 
		public event TEDBCommsTraceEvent OnTrace {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				set_OnTrace(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				if (FOnTrace == value)
					set_OnTrace(null);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBCommsTraceEvent get_OnTrace() {
			TEDBCommsTraceEvent Result = FOnTrace;
			return Result;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnTrace(TEDBCommsTraceEvent Value) {
			FOnTrace = Value;
		}

		[Browsable(false)] 
		public event TEDBHandledRemoteSessionReconnectEvent OnReconnect {
			[MethodImpl(MethodImplOptions.Synchronized)]
			add {
				set_OnReconnect(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove {
				if (FOnReconnect == value)
					set_OnReconnect(null);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBHandledRemoteSessionReconnectEvent get_OnReconnect() {
			TEDBHandledRemoteSessionReconnectEvent Result = FOnReconnect;
			return Result;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnReconnect(TEDBHandledRemoteSessionReconnectEvent Value) {
			FOnReconnect = Value;
		}

		#endregion

		#region Methods

		public override string GetCollationName(int ID) {
			string Result = EngineManager.Environment.GetCollationName(ID, FSettings.CharacterSet);
			return Result;
		}

		/// <summary>
		/// On any failure after Initialize, the session is unwound in reverse order: the connection
		/// is closed, the base session is closed, the helpers are freed, and the exception is
		/// rethrown.
		/// </summary>
		public override void Open([In] string SessionProcessName, [In] string SessionName, [In][DefaultParameterValue("")] string SessionDescription) {
			base.Open(SessionProcessName, SessionName, SessionDescription);
			Initialize();
			try { 
				InternalOpen();
			}
			catch (Exception) { 
				InternalClose();
				base.Close();
				UnInitialize();
				throw;
			}
		}

		/// <summary>
		/// The base session closes first. Errors from InternalClose are swallowed, and UnInitialize
		/// always runs, so Close can be used on a half-open session.
		/// </summary>
		public override void Close() {
			base.Close();
			try { 
				try { 
					InternalClose();
				}
				catch (Exception) { 
				}
			}
			finally {
				UnInitialize();
			}
		}

		/// <summary>
		/// Sends request code 3 without calling CheckForConnection first. FCurrentUserName is set
		/// before the reply, and a login callback may overwrite it. FLoggedIn and pinging start
		/// only after HandleException finds no error.
		/// </summary>
		public override void Login([In] string UserName, [In] string Password) {
			Lock((uint)LockWaitCount, 10);
			try {
				TEDBCommsRequest Request = CommsManager.GetNewRequest();
				try {
					Request.StartWriting(3);
					TEDBCommsMemoryStream Stream = Request.Stream;
					Stream.WriteString(UserName, 0, false, 0);
					Stream.WriteString(Password, 0, false, 0);
					Request.FinishWriting();
					FCurrentUserName = UserName;
					SendReceive(Request, "");
					HandleException(Request);
					FLoggedIn = true;
					StartPinging();
				}
				finally {
					CommsManager.PutRequest(Request);
				}
			}
			finally {
				Unlock();
			}
		}

		/// <summary>
		/// Stops pinging before taking the lock so the timer cannot compete for it. Logout is sent
		/// with Send only and waits for no reply. The first EEDBException triggers one reconnect
		/// and a resend, and any other failure leaves the loop. The session disconnects in every
		/// case, and all exceptions are swallowed.
		/// </summary>
		public override void Logout() {
			if (FLoggedIn) {
				StopPinging();
				try { 
					Lock((uint)LockWaitCount, 10);
					try {
						CheckForConnection();
						TEDBCommsRequest Request = CommsManager.GetNewRequest();
						try {
							bool HandledException=false;
							while (true) {
								try { 
									Request.StartWriting(4);
									Request.FinishWriting();
									Send(Request, "");
									// FLoggedIn is cleared only when the send succeeds; if both
									// attempts fail, the session still reads as logged in but is
									// disconnected.
									FLoggedIn = false;
									break;
								}
								catch (Exception Ex) { 
									if (Ex is Evberel.TelriTia.Data.Engine.EEDBException && !HandledException) {
										HandleReconnect();
										HandledException = true;
									}
									else
										break;
								}
							}
							Disconnect();
						}
						finally {
							CommsManager.PutRequest(Request);
						}
					}
					finally {
						Unlock();
					}
				}
				catch (Exception) { 
				}
			}
		}

		/// <summary>
		/// Request code 33 carries the name and the lock type as a byte. The reply's integer handle
		/// becomes a remote database manager, which is then opened with the same lock type. The
		/// database name is passed as trace info.
		/// </summary>
		public override TEDBDatabaseManager OpenDatabase([In] string DatabaseName, [DefaultParameterValue(TEDBLockType.ltShared)] TEDBLockType DatabaseLockType) {
			TEDBDatabaseManager Result;
			Lock((uint)LockWaitCount, 10);
			try {
				CheckForConnection();
				TEDBCommsRequest Request = CommsManager.GetNewRequest();
				try {
					Request.StartWriting(33);
					TEDBCommsMemoryStream Stream = Request.Stream;
					Stream.WriteString(DatabaseName, 0, false, 0);
					Stream.WriteByte((byte)DatabaseLockType);
					Request.FinishWriting();
					SendReceive(Request, DatabaseName);
					HandleException(Request);
					int HandleValue;
					TEDBCommsMemoryStream ReplyStream=Request.Stream;
					HandleValue = ReplyStream.ReadInteger();
					Result = new Evberel.TelriTia.Data.Engine.TEDBRemoteDatabaseManager(this, HandleValue);
					Result.Open(DatabaseLockType);
				}
				finally {
					CommsManager.PutRequest(Request);
				}
			}
			finally {
				Unlock();
			}
			return Result;
		}

		/// <summary>
		/// Runs the base close first, then sends request code 34 with the manager's server handle.
		/// The manager must be a remote database manager for the cast to succeed. It is freed in a
		/// finally and the ref variable is reassigned. Every exception, including a failed cast or
		/// a lost connection, is swallowed.
		/// </summary>
		public override void CloseDatabase(ref TEDBDatabaseManager DatabaseManagerToClose) {
			base.CloseDatabase(ref DatabaseManagerToClose);
			try { 
				try {
					Lock((uint)LockWaitCount, 10);
					try {
						CheckForConnection();
						TEDBCommsRequest Request = CommsManager.GetNewRequest();
						try {
							Request.StartWriting(34);
							TEDBCommsMemoryStream Stream = Request.Stream;
							Stream.WriteInteger(((TEDBRemoteDatabaseManager)DatabaseManagerToClose).ServerHandle);
							Request.FinishWriting();
							SendReceive(Request, edbstring.IntToString(((TEDBRemoteDatabaseManager)DatabaseManagerToClose).ServerHandle));
							HandleException(Request);
						}
						finally {
							CommsManager.PutRequest(Request);
						}
					}
					finally {
						Unlock();
					}
				}
				finally { 
					object DatabaseManagerObject=DatabaseManagerToClose; edbcommon.FreeAndNil(ref DatabaseManagerObject); DatabaseManagerToClose=DatabaseManagerObject as TEDBDatabaseManager; 
				}
			}
			catch (Exception) { 
			}
		}

		/// <summary>
		/// Same exchange as OpenDatabase using request code 38. The LocalOnly argument is not
		/// written to the request.
		/// </summary>
		public override TEDBStoreManager OpenStore([In] string StoreName, [DefaultParameterValue(TEDBLockType.ltShared)] TEDBLockType StoreLockType, [DefaultParameterValue(false)] bool LocalOnly) {
			TEDBStoreManager Result;
			Lock((uint)LockWaitCount, 10);
			try {
				CheckForConnection();
				TEDBCommsRequest Request = CommsManager.GetNewRequest();
				try {
					Request.StartWriting(38);
					TEDBCommsMemoryStream Stream = Request.Stream;
					Stream.WriteString(StoreName, 0, false, 0);
					Stream.WriteByte((byte)StoreLockType);
					Request.FinishWriting();
					SendReceive(Request, StoreName);
					HandleException(Request);
					int HandleValue;
					TEDBCommsMemoryStream ReplyStream=Request.Stream;
					HandleValue = ReplyStream.ReadInteger();
					Result = new Evberel.TelriTia.Data.Engine.TEDBRemoteStoreManager(this, HandleValue);
					Result.Open(StoreLockType);
				}
				finally {
					CommsManager.PutRequest(Request);
				}
			}
			finally {
				Unlock();
			}
			return Result;
		}

		/// <summary>
		/// Mirror of CloseDatabase using request code 39; all errors are swallowed and the store
		/// manager is always freed.
		/// </summary>
		public override void CloseStore(ref TEDBStoreManager StoreManagerToClose) {
			base.CloseStore(ref StoreManagerToClose);
			try { 
				try {
					Lock((uint)LockWaitCount, 10);
					try {
						CheckForConnection();
						TEDBCommsRequest Request = CommsManager.GetNewRequest();
						try {
							Request.StartWriting(39);
							TEDBCommsMemoryStream Stream = Request.Stream;
							Stream.WriteInteger(((TEDBRemoteStoreManager)StoreManagerToClose).ServerHandle);
							Request.FinishWriting();
							SendReceive(Request, edbstring.IntToString(((TEDBRemoteStoreManager)StoreManagerToClose).ServerHandle));
							HandleException(Request);
						}
						finally {
							CommsManager.PutRequest(Request);
						}
					}
					finally {
						Unlock();
					}
				}
				finally { 
					object StoreManagerObject=StoreManagerToClose; edbcommon.FreeAndNil(ref StoreManagerObject); StoreManagerToClose=StoreManagerObject as TEDBStoreManager; 
				}
			}
			catch (Exception) { 
			}
		}

		/// <summary>
		/// Request code 300 has an empty body; the reply holds one string.
		/// </summary>
		public string GetRemoteServerName() {
			string Result=null;
			Lock((uint)LockWaitCount, 10);
			try {
				CheckForConnection();
				TEDBCommsRequest Request = CommsManager.GetNewRequest();
				try {
					Request.StartWriting(300);
					Request.FinishWriting();
					SendReceive(Request, "");
					HandleException(Request);
					TEDBCommsMemoryStream Stream=Request.Stream;
					Stream.ReadString(ref Result, false, 0);
				}
				finally {
					CommsManager.PutRequest(Request);
				}
			}
			finally {
				Unlock();
			}
			return Result;
		}

		public string GetRemoteServerDescription() {
			string Result=null;
			Lock((uint)LockWaitCount, 10);
			try {
				CheckForConnection();
				TEDBCommsRequest Request = CommsManager.GetNewRequest();
				try {
					Request.StartWriting(301);
					Request.FinishWriting();
					SendReceive(Request, "");
					HandleException(Request);
					TEDBCommsMemoryStream Stream=Request.Stream;
					Stream.ReadString(ref Result, false, 0);
				}
				finally {
					CommsManager.PutRequest(Request);
				}
			}
			finally {
				Unlock();
			}
			return Result;
		}

		/// <summary>
		/// Request code 303 has an empty body; the reply's double is converted to TDateTime. The
		/// request is returned and the lock released by the finally blocks even though the method
		/// returns from inside them.
		/// </summary>
		public TDateTime GetRemoteDateTime() {
			Lock((uint)LockWaitCount, 10);
			try {
				CheckForConnection();
				TEDBCommsRequest Request = CommsManager.GetNewRequest();
				try {
					Request.StartWriting(303);
					Request.FinishWriting();
					SendReceive(Request, "");
					HandleException(Request);
					TEDBCommsMemoryStream Stream=Request.Stream;
					return (TDateTime)Stream.ReadDouble();
				}
				finally {
					CommsManager.PutRequest(Request);
				}
			}
			finally {
				Unlock();
			}
		}

		/// <summary>
		/// Same as GetRemoteDateTime but with request code 304.
		/// </summary>
		public TDateTime GetRemoteUTCDateTime() {
			Lock((uint)LockWaitCount, 10);
			try {
				CheckForConnection();
				TEDBCommsRequest Request = CommsManager.GetNewRequest();
				try {
					Request.StartWriting(304);
					Request.FinishWriting();
					SendReceive(Request, "");
					HandleException(Request);
					TEDBCommsMemoryStream Stream=Request.Stream;
					return (TDateTime)Stream.ReadDouble();
				}
				finally {
					CommsManager.PutRequest(Request);
				}
			}
			finally {
				Unlock();
			}
		}

		/// <summary>
		/// Request code 10000 carries the procedure name followed by every value in ParamValues, so
		/// the parameters must be filled before the call. After a successful reply, output
		/// parameters are loaded from the same stream back into ParamValues.
		/// </summary>
		public void CallServerProcedure([In] string NameOfProcedure) {
			Lock((uint)LockWaitCount, 10);
			try {
				CheckForConnection();
				TEDBCommsRequest Request = CommsManager.GetNewRequest();
				try {
					Request.StartWriting(10000);
					TEDBCommsMemoryStream Stream = Request.Stream;
					Stream.WriteString(NameOfProcedure, 0, false, 0);
					FParamValues.Save(Request.Stream);
					Request.FinishWriting();
					SendReceive(Request, NameOfProcedure);
					HandleException(Request);
					FParamValues.LoadOutputParams(Request.Stream);
				}
				finally {
					CommsManager.PutRequest(Request);
				}
			}
			finally {
				Unlock();
			}
		}

		#endregion

	}
}
