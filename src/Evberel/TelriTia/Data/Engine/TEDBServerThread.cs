/*
 * Serves one client connection of the database server. A receive loop reads framed requests,
 * dispatches each by its numeric code to a handler, and sends back the reply that the handler
 * wrote into the same request object. Connect and reconnect bind the connection to a server
 * session. Most other codes run under that session and resolve client-held handles to database,
 * statement, procedure, script, cursor and store managers. During long operations the thread sends
 * callback requests (9000 to 9005) to the client and, through CallbackReceive, keeps serving
 * nested client requests until the client answers. Many reply fields depend on the client version
 * captured at connect, so read and write order must stay in step with each client release.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine;
using Evberel.TelriTia.Data.Engine.Units;
using Debug = System.Diagnostics.Debug;
using Exception = System.Exception;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Per-connection worker built on TEDBServerClientThread. ClientExecute runs Setup, then the
	/// request loop, then Reset on the connection's socket wrapper. Every Do handler reads its
	/// arguments from Request.Stream in exactly the order the client wrote them, and then writes
	/// its reply into the same request, starting with StartWriting(code), where 0 means success,
	/// and ending with FinishWriting.
	/// </summary>
	public class TEDBServerThread : TEDBServerClientThread
	{
		/// <summary>
		/// Class holder for the static items in TEDBServerThread.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class sv : TEDBServerClientThread.kz
		{
			/// <summary>
			/// The one-and-only instance of a holder class for static objects.
			/// </summary>
			/// <seealso cref="xg"/>
			public static sv api = new sv();
			
			/// <summary>
			/// Records TEDBServerThread's type handle and the parent holder, so this holder
			/// describes the thread class.
			/// </summary>
			public sv () 
			{
				FInstanceTypeHandle = typeof(TEDBServerThread).TypeHandle;
				FClassParent  = kz.ahn;
			}
			
			/// <summary>
			/// Forces TEDBServerThread's static constructor to run, and through it edbserver's,
			/// before anything in the holder is used.
			/// </summary>
			static sv()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TEDBServerThread).TypeHandle);
			}
			
			/// <summary>
			/// Factory reached through the holder instance. Each call builds a new thread bound to
			/// the given owner, so one holder can produce threads for any number of connections.
			/// </summary>
			public override System.Object xg(TEDBServerEngineManager Owner)
			{
				object result = new TEDBServerThread(Owner);
				return result;
			}
		}
		
		/// <summary>
		/// Owning engine manager. It supplies settings, the timeout, the tracing flag, session
		/// lookup, address and encryption policy, and the event hooks that the handlers call.
		/// </summary>
		internal TEDBServerEngineManager FEngineManager;
		/// <summary>
		/// Handle of the server session bound to this connection. Setup sets it to 0. Every
		/// session-bound request passes it to AcquireServerSession, and Reset passes it to
		/// DisconnectServerSession. Nothing in this class stores a non-zero value; that arrives
		/// only through the SessionHandle setter.
		/// </summary>
		internal int FSessionHandle;
		/// <summary>
		/// Event the script-debug handlers block on, so their replies are held until the script
		/// pauses or finishes. The debug callbacks signal it, and so does Terminate, which keeps a
		/// blocked handler from outliving the thread.
		/// </summary>
		internal TEDBEvent FDebugEvent;
		internal TEDBCompressionManager FCompressionManager;
		internal TEDBServerCommsManager FCommsManager;
		/// <summary>
		/// Message of the last error that HandleException turned into a reply during the current
		/// request. ProcessReceive clears it before dispatch and passes it to TraceReply
		/// afterwards.
		/// </summary>
		internal String FExceptionInfo;
        /// <summary>
        /// Set when connect or reconnect is rejected. ProcessReceive closes the socket only after
        /// the rejection reply has been sent, so the client can still read the reason.
        /// </summary>
        internal bool FCloseAfterSend;
		/// <summary>
		/// Client protocol version read during the handshake. It is compared against values such as
		/// 1.06, 2.03 or 2.08 to decide which optional fields are read from requests or written
		/// into replies.
		/// </summary>
		internal Currency FClientVersion;
		internal int FClientBuild;
		internal String FClientType;
        internal String FClientAddress;
		internal String FClientUniqueID;
		internal String FClientProcessName;
		internal String FClientName;
        internal String FClientDescription;
		internal int FClientThreadID;
		internal bool FClientEncrypted;
		/// <summary>
		/// Code of the request being dispatched, stored at the top of HandleReceive before any
		/// handler runs.
		/// </summary>
		internal int FClientRequestCode;
		/// <summary>
		/// Row budget the client asks for in a cursor reply. LoadCursorRowsToRead sets it and
		/// SaveCursorRows uses it later in the same request.
		/// </summary>
		internal int FRowsToRead;
		/// <summary>
		/// Scratch buffer reused by every cursor reply for serialized rows. SaveCursorRows sets its
		/// size back to 0 in a finally block, so each reply starts from an empty buffer.
		/// </summary>
		internal TEDBMemoryStream FRowsStream;
		/// <summary>
		/// One reusable procedure object for user requests (code 10000). DoUserRequest
		/// reinitializes it on every call.
		/// </summary>
		internal TEDBServerEngineManagerProcedure FServerProcedure;
		
		public TEDBServerThread(TEDBServerEngineManager Owner) :
			base()
		{
			
			// The engine manager must be assigned first, because the comms manager, its timeout
			// and the rows buffer's character set are all read from it.
			FEngineManager = Owner;
			FDebugEvent = new TEDBEvent();
			FCompressionManager = new TEDBCompressionManager();
			// The comms manager is built with this thread's own compression manager. Both belong
			// to this thread and are freed together in Dispose.
			FCommsManager = new TEDBServerCommsManager(FEngineManager.Environment, FEngineManager.Settings, FCompressionManager);
			FCommsManager.Timeout = FEngineManager.Timeout;
			FCommsManager.AdaptiveCompression = true;
			FRowsStream = new TEDBMemoryStream(FEngineManager.Settings.CharacterSet);
			FRowsStream.BlockSize = 65536;
			FServerProcedure = new TEDBServerEngineManagerProcedure();
		}
		
		public override void Dispose()
		{
			// The Disposed_ check makes a second call do nothing. The base class is disposed
			// first. Then each owned object is freed, the comms manager before the compression
			// manager it was built with.
			if (!Disposed_)
			{
                base.Dispose();
                Object tempObject;
                // FreeAndNil takes an object reference by ref, so each field is copied into
                // tempObject, freed, and the reference handed back is cast into the field again.
                tempObject = FServerProcedure; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); FServerProcedure = tempObject as TEDBServerEngineManagerProcedure;
                tempObject = FRowsStream; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); FRowsStream = tempObject as TEDBMemoryStream;
                tempObject = FCommsManager; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); FCommsManager = tempObject as TEDBServerCommsManager;
                tempObject = FCompressionManager; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); FCompressionManager = tempObject as TEDBCompressionManager;
                tempObject = FDebugEvent; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); FDebugEvent = tempObject as TEDBEvent;
                Disposed_ = true;
			}
		}
		
		[Browsable(false)]
		public TEDBServerEngineManager EngineManager
		{
			get
			{
				TEDBServerEngineManager result = FEngineManager;
				return result;
			}
		}
		
		[Browsable(false)]
		public TEDBServerCommsManager CommsManager
		{
			get
			{
				TEDBServerCommsManager result = FCommsManager;
				return result;
			}
		}
		
		/// <summary>
		/// The only writable property. Reset disconnects whichever session handle it holds when the
		/// loop ends.
		/// </summary>
		[Browsable(false)]
		public int SessionHandle
		{
			get
			{
				int result = FSessionHandle;
				return result;
			}
			set
			{
				FSessionHandle = value;
			}
		}
		
		/// <summary>
		/// Read-only views of the values captured by DoConnect or DoReconnect. Setup resets them to
		/// zero or empty for each new connection.
		/// </summary>
		[Browsable(false)]
		public Currency ClientVersion
		{
			get
			{
				Currency result = FClientVersion;
				return result;
			}
		}
		
		[Browsable(false)]
		public int ClientBuild
		{
			get
			{
				int result = FClientBuild;
				return result;
			}
		}
		
		[Browsable(false)]
		public bool ClientEncrypted
		{
			get
			{
				bool result = FClientEncrypted;
				return result;
			}
		}
		
		[Browsable(false)]
		public String ClientAddress
		{
			get
			{
				String result = FClientAddress;
				return result;
			}
		}
		
		[Browsable(false)]
		public String ClientUniqueID
		{
			get
			{
				String result = FClientUniqueID;
				return result;
			}
		}
		
		[Browsable(false)]
		public String ClientProcessName
		{
			get
			{
				String result = FClientProcessName;
				return result;
			}
		}
		
		[Browsable(false)]
		public String ClientName
		{
			get
			{
				String result = FClientName;
				return result;
			}
		}
		
		[Browsable(false)]
		public String ClientDescription
		{
			get
			{
				String result = FClientDescription;
				return result;
			}
		}
		
		[Browsable(false)]
		public int ClientThreadID
		{
			get
			{
				int result = FClientThreadID;
				return result;
			}
		}
		
		/// <summary>
		/// Turns any exception into an error reply on the request. Engine exceptions carry their
		/// own code, message, line and column. Any other exception is sent as code 9999 with its
		/// message and a zero position. The SessionManager argument is not read here.
		/// </summary>
		internal void HandleException(TEDBCommsRequest Request, Exception E, TEDBServerUserSessionManager SessionManager = null)
		{
			if (E is EEDBException)
			{
				EEDBException EDBException = E as EEDBException;
				
				Request.StartWriting(EDBException.ErrorCode);
				
				Request.Stream.WriteString(EDBException.ErrorMsg, 0, false, 0);
				// Position fields exist only for clients at 1.09 or later. For example, a 1.05
				// client receives only the code and the message, so it reads no integers after the
				// message.
				if (FClientVersion >= 1.09)
				{
					Request.Stream.WriteInteger(EDBException.ErrorLine);
					Request.Stream.WriteInteger(EDBException.ErrorColumn);
				}
				
				Request.FinishWriting();
				
				// Kept so that ProcessReceive can attach the error text to its trace of the reply.
				FExceptionInfo = EDBException.ErrorMsg;
			}
			else
			{
				// Every non-engine exception shares code 9999. This is the same value that
				// CallbackReceive treats as the end of a callback wait when it comes from the
				// client.
				Request.StartWriting(9999);
				
				Request.Stream.WriteString(E.Message, 0, false, 0);
				if (FClientVersion >= 1.09)
				{
					// Two zero placeholders keep the reply layout identical to the
					// engine-exception branch for clients at 1.09 or later.
					Request.Stream.WriteInteger(0);
					Request.Stream.WriteInteger(0);
				}
				
				Request.FinishWriting();
				
				FExceptionInfo = E.Message;
			}
		}
		
		/// <summary>
		/// Fixed reply code 1103 with a fixed message. It answers unknown request codes, a missing
		/// session, and handles that do not resolve to an object.
		/// </summary>
		internal void DoInvalidRequest(TEDBCommsRequest Request)
		{
			Request.StartWriting(1103);
			
			Request.Stream.WriteString("An invalid or unknown request was sent to the server", 0, false, 0);
			
			Request.FinishWriting();
		}
		
		/// <summary>
		/// Each Find helper looks a client handle up in the session. When the handle is unknown, it
		/// writes the invalid-request reply and returns null.
		/// </summary>
		internal TEDBLocalDatabaseManager FindDatabaseManager(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager, int Handle)
		{
			TEDBLocalDatabaseManager result = SessionManager.FindDatabaseManager(Handle);
			if (result == null)
				this.DoInvalidRequest(Request);
			return result;
		}
		
		internal TEDBLocalStoreManager FindStoreManager(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager, int Handle)
		{
			TEDBLocalStoreManager result = SessionManager.FindStoreManager(Handle);
			if (result == null)
				this.DoInvalidRequest(Request);
			return result;
		}
		
		internal TEDBLocalStatementManager FindStatementManager(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager, int Handle)
		{
			TEDBLocalStatementManager result = SessionManager.FindStatementManager(Handle);
			if (result == null)
				this.DoInvalidRequest(Request);
			return result;
		}
		
		internal TEDBLocalProcedureManager FindProcedureManager(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager, int Handle)
		{
			TEDBLocalProcedureManager result = SessionManager.FindProcedureManager(Handle);
			if (result == null)
				this.DoInvalidRequest(Request);
			return result;
		}
		
		internal TEDBLocalScriptManager FindScriptManager(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager, int Handle)
		{
			TEDBLocalScriptManager result = SessionManager.FindScriptManager(Handle);
			if (result == null)
				this.DoInvalidRequest(Request);
			return result;
		}
		
		internal TEDBLocalCursor FindCursor(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager, int Handle)
		{
			TEDBLocalCursor result = SessionManager.FindCursor(Handle);
			if (result == null)
				this.DoInvalidRequest(Request);
			return result;
		}
		
		/// <summary>
		/// Reads the client's current row from the request: a bookmark in this cursor's format
		/// followed by two boolean flags. It then moves the cursor to that bookmark. Handlers call
		/// it before operations that depend on the current position, and the call must sit at
		/// exactly the point where the client wrote these fields. The temporary bookmark is freed
		/// even if loading or repositioning throws.
		/// </summary>
		internal void SynchronizeCursorRow(TEDBCommsRequest Request, TEDBLocalCursor Cursor)
		{
			TEDBCommsMemoryStream Stream;
			bool FirstFlag, SecondFlag;
			
			TEDBContainedBookmarkValues Bookmark = new TEDBContainedBookmarkValues(Cursor);
			try
			{
				Bookmark.Load(Request.Stream);
				
				Stream = Request.Stream;
				FirstFlag = Stream.ReadBoolean();
				SecondFlag = Stream.ReadBoolean();
				
				Cursor.SynchronizeToBookmark(Bookmark, FirstFlag, SecondFlag);
			}
			finally
			{
				{
					Object tempObject;
					tempObject = Bookmark; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); Bookmark = tempObject as TEDBContainedBookmarkValues;
				}
			}
		}
		
		/// <summary>
		/// Reads one integer, the row budget for this request's reply. A handler that later calls
		/// SaveCursorRows calls this first, so FRowsToRead holds this request's budget and not the
		/// previous one.
		/// </summary>
		internal void LoadCursorRowsToRead(TEDBCommsRequest Request)
		{
			TEDBCommsMemoryStream Stream = Request.Stream;
			FRowsToRead = Stream.ReadInteger();
		}
		
		/// <summary>
		/// Writes the cursor summary that follows each cursor operation: active index,
		/// filters-in-effect flag, filter execution time, range flag, row count and total row
		/// count, in that order.
		/// </summary>
		internal void SaveCursorState(TEDBCommsRequest Request, TEDBLocalCursor Cursor)
		{
			TEDBCommsMemoryStream Stream = Request.Stream;
			
			Stream.WriteInteger(Cursor.ActiveIndex);
			Stream.WriteBoolean(Cursor.FiltersInEffect);
			Stream.WriteDouble(Cursor.FilterExecutionTime);
			Stream.WriteBoolean(Cursor.RangeInEffect);
			Stream.WriteInteger(Cursor.RowCount);
			Stream.WriteInteger(Cursor.TotalRowCount);
		}
		
		/// <summary>
		/// Serializes up to FRowsToRead rows into the reply as one length-prefixed block, each row
		/// preceded by its row number. Direction 0 or 1 reads forward from the current row. Any
		/// other value, which handlers pass as 2, first backs up so that the batch ends at the
		/// current row. LockIt affects only the first row fetched. The cursor is left after the
		/// last row written.
		/// </summary>
		internal void SaveCursorRows(TEDBCommsRequest Request, TEDBLocalCursor Cursor, int Direction = 0, bool LockIt = false)
		{
			try
			{
				bool WantLock = LockIt;
				int RowCount, Index;
				// BoF and EoF are captured before the cursor moves, so the client learns where the
				// requested position stood and not where the batch left the cursor.
				bool WasBoF = Cursor.BoF;
				bool WasEoF = Cursor.EoF;
				
				if (Direction >= 0 && Direction < 2)
					RowCount = FRowsToRead;
				else
				{
					// Backward batch. The current row counts as one, then the cursor steps back
					// until the budget is covered or BoF is reached. For example, with FRowsToRead
					// 5 at row 10 it steps back to row 6 with RowCount 5, and the loop below then
					// writes rows 6 to 10.
					RowCount = 1;
					// A step that lands on BoF is not counted, and it also ends the loop.
					while (!Cursor.BoF && RowCount < FRowsToRead)
					{
						Cursor.Prior();
						if (!Cursor.BoF)
							RowCount++;
					}
				}
				
				// Writes at most RowCount rows and stops early when Next reaches EoF. For example,
				// a budget of 50 with 3 rows left writes 3 records.
				for (Index = 1; Index <= RowCount; Index++)
				{
					FRowsStream.WriteInteger(Cursor.RowNumber);
					Cursor.GetCurrentRow(Cursor.SynchronizeRow, WantLock);
					// Only the first GetCurrentRow honours LockIt. Every later row in the batch is
					// read without a lock.
					WantLock = false;
					Cursor.SynchronizeRow.Save(FRowsStream);
					Cursor.Next();
					if (Cursor.EoF)
						break;
				}
				
				// The cursor has moved past the rows sent, so it is marked as not matching the
				// client's current row.
				Cursor.Synchronized = false;
				
				// Reply layout: BoF flag, EoF flag, block length, block bytes, and then one offset
				// integer.
				Request.Stream.WriteBoolean(WasBoF);
				Request.Stream.WriteBoolean(WasEoF);
				Request.Stream.WriteInteger((int) FRowsStream.Size);
				FRowsStream.SaveToStream(Request.Stream, 0);
				
				// Forward batches send offset 0. Backward batches send the block size minus one
				// record of 4 + RowsetRowSize bytes, which is where the last record starts when
				// every record has that size. For example, 5 rows with a 96-byte row size make 500
				// bytes and give offset 400.
				if (Direction >= 0 && Direction < 2)
					Request.Stream.WriteInteger(0);
				else
					Request.Stream.WriteInteger((int) (FRowsStream.Size - (4 + Cursor.Columns.RowsetRowSize)));
			}
			finally
			{
				// This runs even when reading or writing fails, so rows from this reply never leak
				// into the next one.
				FRowsStream.Size = 0;
			}
		}
		
		/// <summary>
		/// Blocks on FDebugEvent with the largest uint timeout. DoDebugNotification (when pausing
		/// on an exception), DoDebugCompletion or Terminate releases it.
		/// </summary>
		internal void WaitForDebugEvent()
		{
			FDebugEvent.WaitFor(uint.MaxValue);
		}
		
		internal void ReleaseDebugEvent()
		{
			FDebugEvent.Signal();
		}
		
		/// <summary>
		/// Covers the connection's whole lifetime. Setup runs once. Requests are then received and
		/// processed until the thread is terminated or the socket drops, and Reset runs in every
		/// case. A failed receive or any exception during processing closes the socket, which ends
		/// the loop at its next check. The outer catch discards exceptions from Setup and Reset, so
		/// the thread ends quietly.
		/// </summary>
		protected internal override void ClientExecute()
		{
			if (!Terminated && ClientSocketWrapper != null && ClientSocketWrapper.Connected)
			{
				try
				{
					this.Setup();
					try
					{
						while (!Terminated && ClientSocketWrapper != null && ClientSocketWrapper.Connected)
						{
							try
							{
								TEDBCommsRequest Request = null;
								// A false result from Receive means the comms layer failed to read
								// a request, so the connection is closed instead of processing
								// anything.
								if (this.Receive(ref Request))
									this.ProcessReceive(Request);
								else
									CloseConnection();
							}
							catch (Exception)
							{
								CloseConnection();
							}
						}
					}
					finally
					{
						this.Reset();
					}
				}
				catch (Exception)
				{
				}
			}
		}
		
		/// <summary>
		/// The debug event is signalled before terminating, so a handler blocked in
		/// WaitForDebugEvent returns and the loop can see Terminated.
		/// </summary>
		public override void Terminate()
		{
			this.ReleaseDebugEvent();
			base.Terminate();
		}
		
		/// <summary>
		/// Binds the comms manager to this thread and its socket, then clears all per-client state
		/// left from an earlier connection. InitializingConnection stays true until ProcessReceive
		/// has sent the first reply.
		/// </summary>
		public virtual void Setup()
		{
			FCommsManager.AttachThread(this);
			FCommsManager.InitializingConnection = true;
            FCommsManager.Open(ClientSocketWrapper);
			
			FSessionHandle = 0;
            FCloseAfterSend = false;
			
            FClientAddress = ClientSocketWrapper.RemoteAddress;
			FClientVersion = 0;
			FClientBuild = 0;
			FClientUniqueID = "";
			FClientProcessName = "";
			FClientDescription = "";
			FClientThreadID = 0;
			FClientEncrypted = false;
		}

	    /// <summary>
	    /// Undoes Setup. It clears the initializing flag and the close-after-send flag, ends the
	    /// session named by FSessionHandle, and detaches the comms manager from this thread. It
	    /// runs even when the loop exits on an exception.
	    /// </summary>
	    public virtual void Reset()
		{
			FCommsManager.InitializingConnection = false;
			
            FCloseAfterSend = false;
            EngineManager.DisconnectServerSession(FSessionHandle);
			
			FCommsManager.DetachThread();
		}
		
		/// <summary>
		/// Closing the socket is what stops both receive loops, because each one tests Connected.
		/// Errors from the close are ignored, and the comms manager is closed in every case.
		/// </summary>
		public void CloseConnection()
		{
			if (ClientSocketWrapper != null && ClientSocketWrapper.Connected)
			{
				try
				{
                    ClientSocketWrapper.Close();
				}
				catch (Exception)
				{
				}
			}
			
			
			FCommsManager.Close();
		}
		
		/// <summary>
		/// The result starts as true and goes to the comms manager by ref, so its verdict decides
		/// whether the caller processes the request or disconnects.
		/// </summary>
		public bool Receive(ref TEDBCommsRequest Request)
		{
			bool result;

			result = true;
			FCommsManager.Receive(ref Request, ref result);
			
			return result;
		}
		
		/// <summary>
		/// Runs one request through dispatch and sends its reply. FExceptionInfo is cleared first
		/// so the trace shows only errors from this request. No reply is sent for ping (800), or
		/// when the thread ended or the socket closed during handling. The finally block returns
		/// the request to the comms manager's pool on every path, including the early return.
		/// </summary>
		public void ProcessReceive(TEDBCommsRequest Request)
		{
			FExceptionInfo = "";
				
			try
			{
				Request.StartReading();
				
				this.HandleReceive(Request, false);
				
                if (Terminated || ClientSocketWrapper == null || !(ClientSocketWrapper.Connected))
                {
                    return;
                }
				
				if (Request.Stream.Code != 800)
				{
					FCommsManager.Send(Request);
					
					if (FEngineManager.Tracing)
						FCommsManager.TraceReply(Request, FExceptionInfo);
	
                    // A rejected connect or reconnect has already been answered by the Send above,
                    // so closing here still lets the client read the reason.
                    if (FCloseAfterSend)
                        CloseConnection();

					// The first reply sent ends the connection-initializing phase that Setup
					// started.
					FCommsManager.InitializingConnection = false;
				}
			}
			finally
			{
				FCommsManager.PutRequest(Request);
			}
		}
		
		/// <summary>
		/// Dispatches by request code. Connect (2), reconnect (5) and ping (800) run without a
		/// session. Every other code acquires the session named by FSessionHandle, runs its
		/// handler, and unlocks the session afterwards. When Callback is true, which is a nested
		/// request from CallbackReceive, AcquireServerSession gets false as its second argument and
		/// Unlock is skipped, so acquire and unlock stay paired with the outer request only.
		/// </summary>
		public virtual void HandleReceive(TEDBCommsRequest Request, [Optional, DefaultParameterValue(false)] bool Callback)
		{
			Exception E;
			TEDBServerUserSessionManager SessionManager;
			
			FClientRequestCode = Request.Stream.Code;
			

			switch (Request.Stream.Code)
			{
				case 2:
				{
					// A failed connect sets FCloseAfterSend, so the rejection reply is sent and
					// then the socket is closed.
					if (!(this.DoConnect(Request)))
						FCloseAfterSend = true;
					
					break;
				}
				case 5:
				{
					// A failed reconnect is treated the same way as a failed connect.
					if (!(this.DoReconnect(Request)))
						FCloseAfterSend = true;
					
					break;
				}
				case 800:
				{
					this.DoPing(Request);
					
					break;
				}
				default:
				{
					try
					{
						// The session must be found before any of the codes below can run. A null
						// result gets the 1103 invalid-request reply.
						SessionManager = FEngineManager.AcquireServerSession(FSessionHandle, !Callback);
						if (SessionManager != null)
						{
							try
							{
								switch (Request.Stream.Code)
								{
									case 3:
									{
										this.DoLogin(Request, SessionManager);
										break;
									}
									case 4:
									{
										// Logout takes the session by ref. The reference that
										// FreeAndNil hands back replaces SessionManager, and the
										// finally block below calls Unlock only on a non-null
										// reference.
										this.DoLogout(Request, ref SessionManager);
										break;
									}
									case 8:
									{
										this.DoRowLockParams(Request, SessionManager);
										break;
									}
									case 300:
									{
										this.DoServerName(Request);
										break;
									}
									case 301:
									{
										this.DoServerDescription(Request);
										break;
									}
									case 303:
									{
										this.DoDateTime(Request);
										break;
									}
									case 304:
									{
										this.DoUTCDateTime(Request);
										break;
									}
									case 33:
									{
										this.DoOpenDatabase(Request, SessionManager);
										break;
									}
									case 34:
									{
										this.DoCloseDatabase(Request, SessionManager);
										break;
									}
									case 40:
									{
										this.DoStartTransaction(Request, SessionManager);
										break;
									}
									case 41:
									{
										this.DoCommit(Request, SessionManager);
										break;
									}
									case 42:
									{
										this.DoRollback(Request, SessionManager);
										break;
									}
									case 123:
									{
										this.DoOpenTable(Request, SessionManager);
										break;
									}
									case 250:
									{
										this.DoPrepareStatement(Request, SessionManager);
										break;
									}
									case 251:
									{
										this.DoExecuteStatement(Request, SessionManager);
										break;
									}
									case 252:
									{
										this.DoFreeStatement(Request, SessionManager);
										break;
									}
									case 260:
									{
										this.DoPrepareProcedure(Request, SessionManager);
										break;
									}
									case 261:
									{
										this.DoExecuteProcedure(Request, SessionManager);
										break;
									}
									case 262:
									{
										this.DoFreeProcedure(Request, SessionManager);
										break;
									}
									case 360:
									{
										this.DoPrepareScript(Request, SessionManager);
										break;
									}
									case 361:
									{
										this.DoExecuteScript(Request, SessionManager);
										break;
									}
									case 363:
									{
										this.DoDebugScript(Request, SessionManager);
										break;
									}
									case 364:
									{
										this.DoGetDebugCursor(Request, SessionManager);
										break;
									}
									case 365:
									{
										this.DoSetScriptBreakpoint(Request, SessionManager);
										break;
									}
									case 366:
									{
										this.DoScriptBreakpointSet(Request, SessionManager);
										break;
									}
									case 367:
									{
										this.DoRemoveScriptBreakpoint(Request, SessionManager);
										break;
									}
									case 368:
									{
										this.DoPauseScript(Request, SessionManager);
										break;
									}
									case 369:
									{
										this.DoStepOverScript(Request, SessionManager);
										break;
									}
									case 370:
									{
										this.DoStepIntoScript(Request, SessionManager);
										break;
									}
									case 371:
									{
										this.DoResumeScript(Request, SessionManager);
										break;
									}
									case 372:
									{
										this.DoStopScript(Request, SessionManager);
										break;
									}
									case 373:
									{
										this.DoGetScriptVariableNames(Request, SessionManager);
										break;
									}
									case 374:
									{
										this.DoGetScriptVariableData(Request, SessionManager);
										break;
									}
									case 362:
									{
										this.DoFreeScript(Request, SessionManager);
										break;
									}
									case 180:
									{
										this.DoRefreshCursor(Request, SessionManager);
										break;
									}
									case 181:
									{
										this.DoFlushCursor(Request, SessionManager);
										break;
									}
									case 183:
									{
										this.DoEmptyCursor(Request, SessionManager);
										break;
									}
									case 243:
									{
										this.DoApplyUpdates(Request, SessionManager);
										break;
									}
									case 184:
									{
										this.DoFreeCursor(Request, SessionManager);
										break;
									}
									case 190:
									{
										this.DoReadBlob(Request, SessionManager);
										break;
									}
									case 200:
									{
										this.DoSetActiveIndex(Request, SessionManager);
										break;
									}
									case 214:
									{
										this.DoSetToSequenceNumber(Request, SessionManager);
										break;
									}
									case 215:
									{
										this.DoSetRowNumber(Request, SessionManager);
										break;
									}
									case 217:
									{
										this.DoSetToBookmark(Request, SessionManager);
										break;
									}
									case 216:
									{
										this.DoSetToRowValues(Request, SessionManager);
										break;
									}
									case 218:
									{
										this.DoLocateRow(Request, SessionManager);
										break;
									}
									case 219:
									{
										this.DoFindRow(Request, SessionManager);
										break;
									}
									case 210:
									{
										this.DoFirstRow(Request, SessionManager);
										break;
									}
									case 212:
									{
										this.DoNextRow(Request, SessionManager);
										break;
									}
									case 213:
									{
										this.DoPriorRow(Request, SessionManager);
										break;
									}
									case 211:
									{
										this.DoLastRow(Request, SessionManager);
										break;
									}
									case 230:
									{
										this.DoLockRow(Request, SessionManager);
										break;
									}
									case 231:
									{
										this.DoUnlockRow(Request, SessionManager);
										break;
									}
									case 232:
									{
										this.DoUnlockAllRows(Request, SessionManager);
										break;
									}
									case 234:
									{
										this.DoGetCurrentRow(Request, SessionManager);
										break;
									}
									case 233:
									{
										this.DoInitializeRow(Request, SessionManager);
										break;
									}
									case 235:
									{
										this.DoInsertRow(Request, SessionManager);
										break;
									}
									case 236:
									{
										this.DoUpdateRow(Request, SessionManager);
										break;
									}
									case 237:
									{
										this.DoDeleteRow(Request, SessionManager);
										break;
									}
									case 238:
									{
										this.DoCancelRow(Request, SessionManager);
										break;
									}
									case 222:
									{
										this.DoCreateFilter(Request, SessionManager);
										break;
									}
									case 223:
									{
										this.DoDropFilter(Request, SessionManager);
										break;
									}
									case 224:
									{
										this.DoActivateFilter(Request, SessionManager);
										break;
									}
									case 225:
									{
										this.DoDeactivateFilter(Request, SessionManager);
										break;
									}
									case 220:
									{
										this.DoSetRange(Request, SessionManager);
										break;
									}
									case 221:
									{
										this.DoCancelRange(Request, SessionManager);
										break;
									}
									case 240:
									{
										this.DoLoadFromStream(Request, SessionManager);
										break;
									}
									case 241:
									{
										this.DoSaveToStream(Request, SessionManager);
										break;
									}
									case 245:
									{
										this.DoImport(Request, SessionManager);
										break;
									}
									case 246:
									{
										this.DoExport(Request, SessionManager);
										break;
									}
									case 38:
									{
										this.DoOpenStore(Request, SessionManager);
										break;
									}
									case 39:
									{
										this.DoCloseStore(Request, SessionManager);
										break;
									}
									case 401:
									{
										this.DoListFiles(Request, SessionManager);
										break;
									}
									case 402:
									{
										this.DoBeginReadFile(Request, SessionManager);
										break;
									}
									case 403:
									{
										this.DoReadFile(Request, SessionManager);
										break;
									}
									case 404:
									{
										this.DoCancelReadFile(Request, SessionManager);
										break;
									}
									case 405:
									{
										this.DoEndReadFile(Request, SessionManager);
										break;
									}
									case 406:
									{
										this.DoBeginWriteFile(Request, SessionManager);
										break;
									}
									case 407:
									{
										this.DoWriteFile(Request, SessionManager);
										break;
									}
									case 408:
									{
										this.DoCancelWriteFile(Request, SessionManager);
										break;
									}
									case 409:
									{
										this.DoEndWriteFile(Request, SessionManager);
										break;
									}
									case 410:
									{
										this.DoCopyFile(Request, SessionManager);
										break;
									}
									case 411:
									{
										this.DoRenameFile(Request, SessionManager);
										break;
									}
									case 412:
									{
										this.DoDeleteFile(Request, SessionManager);
										break;
									}
									case 10000:
									{
										// Code 10000 passes a named call to the engine manager's
										// user procedure event through DoUserRequest.
										this.DoUserRequest(Request);
										break;
									}
									default:
									{
										this.DoInvalidRequest(Request);
										break;
									}
								}
							}
							finally
							{
								// Paired with AcquireServerSession above. It is skipped for nested
								// callback requests and when logout has cleared the reference.
								if (SessionManager != null && !Callback)
									SessionManager.Unlock();
							}
						}
						else
							this.DoInvalidRequest(Request);
					}
					catch (Exception E_)
					{
						// Errors from acquiring the session, or from any handler that lets one
						// escape, become an error reply here.
						E = E_;
						this.HandleException(Request, E, null);
					}
					
					break;
				}
			}
		}
		
		/// <summary>
		/// Used after the server has sent a callback request to the client. It keeps receiving and
		/// serving ordinary client requests, flagged as nested, until the client sends code 9998 or
		/// 9999, which carries the callback's answer. It returns true with that answer left in
		/// Request, or false if the thread ends or the socket drops first. A failed receive or an
		/// exception closes the connection, which ends the loop.
		/// </summary>
		public bool CallbackReceive(TEDBCommsRequest Request)
		{
			bool result;
			
			result = false;
			while (!Terminated && ClientSocketWrapper != null && ClientSocketWrapper.Connected)
			{
				try
				{
					if (this.Receive(ref Request))
					{
						Request.StartReading();
						
						// Codes 9998 and 9999 end the wait. The caller reads the answer fields
						// from where StartReading left the stream.
						if (Request.Stream.Code == 9998 || Request.Stream.Code == 9999)
						{
							result = true;
							break;
						}
						
						this.HandleReceive(Request, true);
						
						if (Terminated || ClientSocketWrapper == null || !(ClientSocketWrapper.Connected))
						{
							break;
						}
						
						// Pings get no reply here, the same as in ProcessReceive.
						if (Request.Stream.Code != 800)
						{
							FCommsManager.Send(Request);
							if (FEngineManager.Tracing)
								FCommsManager.TraceReply(Request, "");
						}
					}
					else
						CloseConnection();
				}
				catch (Exception)
				{
					CloseConnection();
				}
			}
			return result;
		}
		
		/// <summary>
		/// Hook for the comms layer. This version always ends the connection on timeout; subclasses
		/// can override it to keep the connection.
		/// </summary>
		protected internal virtual void DoTimeout(ref bool StayConnected)
		{
			StayConnected = false;
		}
		
		/// <summary>
		/// Transfer progress hooks do nothing here. Overrides can observe byte counts and
		/// percentages.
		/// </summary>
		protected internal virtual void DoSendProgress(int NumBytes, int PercentDone)
		{
		}
		
		protected internal virtual void DoReceiveProgress(int NumBytes, int PercentDone)
		{
		}
		
		/// <summary>
		/// Raises a comms failure as engine error 1102, with the comms message formatted into the
		/// text.
		/// </summary>
		protected internal virtual void DoError([In] String ErrorMsg)
		{
			throw new EEDBException(1102, edbstring.FormatString("The client connection has been lost ('%s')", new String[]{ErrorMsg}));
		}
		
		/// <summary>
		/// Adds this connection's client identity from the handshake to each trace entry before
		/// passing the entry to the engine manager.
		/// </summary>
		protected internal virtual void DoTrace(TEDBCommsTrace Trace)
		{
			FEngineManager.DoServerEngineManagerTrace(FClientVersion, FClientBuild, FClientType, FClientAddress, FClientProcessName, FClientName, FClientDescription, FClientThreadID, FClientEncrypted, Trace);
		}
		
		/// <summary>
		/// A ping only leaves a trace entry. ProcessReceive and CallbackReceive send no reply for
		/// code 800.
		/// </summary>
		protected internal void DoPing(TEDBCommsRequest Request)
		{
			if (FEngineManager.Tracing)
				FCommsManager.TraceRequest(Request, "");
		}
		
		/// <summary>
		/// Handshake for a new connection. It reads the client's identity fields in a fixed order
		/// and applies the encryption policy and the address check. It then creates the server
		/// session and replies with version 2.27, the integer 1, a fixed identifier string and the
		/// session handle. It returns true only on that path. Rejections reply with 1104 or 1105
		/// and return false, so the connection closes after sending.
		/// </summary>
		protected internal bool DoConnect(TEDBCommsRequest Request)
		{
			bool result;
			TEDBCommsMemoryStream Stream;
			Exception E;
			TEDBCommsMemoryStream aStream;
			TEDBServerUserSessionManager SessionManager;
            
			result = false;
			try
			{
				Stream = Request.Stream;
				
				FClientVersion = Stream.ReadCurrency();
				FClientBuild = Stream.ReadInteger();
				Stream.ReadString(ref FClientType, false, 0);
				FClientEncrypted = Stream.ReadBoolean();
				Stream.ReadString(ref FClientProcessName, false, 0);
				Stream.ReadString(ref FClientName, false, 0);
				Stream.ReadString(ref FClientDescription, false, 0);
				FClientThreadID = Stream.ReadInteger();
				
				// Cleared before any check, so a rejected handshake leaves no unique ID behind.
				FClientUniqueID = "";
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, "");
	            
				// The client's encryption choice is applied to the comms manager before the policy
				// check, whatever the check's outcome.
				FCommsManager.Encrypted = FClientEncrypted;
	            
				// Encryption policy: when the engine requires encryption, only encrypted clients
				// pass; otherwise every client passes. For example, EncryptedOnly true with an
				// unencrypted client leads to error 1105.
				if ((FEngineManager.EncryptedOnly && FClientEncrypted) || (!FEngineManager.EncryptedOnly))
				{
                    if (FEngineManager.CheckAddress(FClientAddress))
                    {
						// The new session is unlocked in the finally block below, even if writing
						// the reply fails.
						SessionManager = FEngineManager.ConnectServerSession(Request, this);
						try
						{
							FClientUniqueID = SessionManager.UniqueID;
						
							Request.StartWriting(0);
							
							aStream = Request.Stream;
							
                            aStream.WriteCurrency(2.27);
							aStream.WriteInteger(1);
							aStream.WriteString("EDBDACCS", 0, false, 0);
							aStream.WriteInteger(SessionManager.Handle);
							
                            // Sessions at version 2.16 or later also receive the unique ID.
                            // DoReconnect reads a unique ID back from clients at 2.16 or later.
                            if (SessionManager.Version >= 2.16)
                                aStream.WriteString(FClientUniqueID, 0, false, 0);

							Request.FinishWriting();
							
							result = true;
						}
						finally
						{
							SessionManager.Unlock();
						}
	                }
                    else
                    {
                        // Rejections are logged with the request code (2 for connect) and with the
                        // same error code the client receives.
                        FEngineManager.LogServerEvent(2, 2, 1104, edbstring.FormatString("The IP address %s is blocked", new String[]{FClientAddress}));

                        Request.StartWriting(1104);
                        aStream = Request.Stream;
                        aStream.WriteString(edbstring.FormatString("The IP address %s is blocked", new String[]{FClientAddress}), 0, false, 0);
                        Request.FinishWriting();
                    }
				}
                else
                {
                    FEngineManager.LogServerEvent(2, 2, 1105, "An encrypted connection is required");

                    Request.StartWriting(1105);
                    Request.Stream.WriteString("An encrypted connection is required", 0, false, 0);
                    Request.FinishWriting();
                }
			}
			catch (Exception E_)
			{
				E = E_;
				// Unexpected errors go to the engine manager under the connect code before they
				// are answered. The result stays false, so the connection closes.
				FEngineManager.HandleServerException(E, 2);
				HandleException(Request, E);
			}
			
			return result;
		}
		
		/// <summary>
		/// Rebinds a new socket to an existing session. It reads the same identity fields as
		/// DoConnect without the description, plus the old session handle and, for clients at 2.16
		/// or later, the unique ID. After the same encryption and address checks, the engine
		/// manager is asked to reconnect. Success replies with code 0 and no payload. Failures
		/// reply with 1104, 1105 or 1107 and return false, so the socket closes.
		/// </summary>
		protected internal bool DoReconnect(TEDBCommsRequest Request)
		{
			bool result;
			TEDBCommsMemoryStream Stream;
			Exception E;
			int aSessionHandle;
			
			result = false;
			try
			{
				Stream = Request.Stream;
				
				FClientVersion = Stream.ReadCurrency();
				FClientBuild = Stream.ReadInteger();
				Stream.ReadString(ref FClientType, false, 0);
				FClientEncrypted = Stream.ReadBoolean();
				Stream.ReadString(ref FClientProcessName, false, 0);
				Stream.ReadString(ref FClientName, false, 0);
				FClientThreadID = Stream.ReadInteger();
				aSessionHandle = Stream.ReadInteger();
				
				// The unique ID is present only from 2.16 on. Older clients leave it empty.
				if (this.ClientVersion >= 2.16)
					Stream.ReadString(ref FClientUniqueID, false, 0);
				else
					FClientUniqueID = "";

				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, "");
	            
				FCommsManager.Encrypted = FClientEncrypted;
	            
				if ((FEngineManager.EncryptedOnly && FClientEncrypted) || (!FEngineManager.EncryptedOnly))
				{
	                if (FEngineManager.CheckAddress(FClientAddress))
	                {
						// An empty process name or a thread ID of 0 skips the reconnect attempt
						// and yields 1107, the same reply as for a session that no longer exists.
						if (FClientProcessName != "" && FClientThreadID != 0 && FEngineManager.ReconnectServerSession(this, aSessionHandle))
						{
							Request.StartWriting(0);
								
							Request.FinishWriting();

							result = true;
						}
						else
						{
                            FEngineManager.LogServerEvent(2, 5, 1107, edbstring.FormatString("The session ID %s is no longer present on the server", new String[]{edbstring.IntToString(aSessionHandle)}));

							Request.StartWriting(1107);
							Request.Stream.WriteString(edbstring.FormatString("The session ID %s is no longer present on the server", new String[]{edbstring.IntToString(aSessionHandle)}), 0, false, 0);
							Request.FinishWriting();
						}
	                }
                    else
                    {
                        FEngineManager.LogServerEvent(2, 5, 1104, edbstring.FormatString("The IP address %s is blocked", new String[]{FClientAddress}));

                        Request.StartWriting(1104);
                        Request.Stream.WriteString(edbstring.FormatString("The IP address %s is blocked", new String[]{FClientAddress}), 0, false, 0);
                        Request.FinishWriting();
                    }
				}
                else
                {
                    FEngineManager.LogServerEvent(2, 5, 1105, "An encrypted connection is required");

                    Request.StartWriting(1105);
                    Request.Stream.WriteString("An encrypted connection is required", 0, false, 0);
                    Request.FinishWriting();
                }
			}
			catch (Exception E_)
			{
				E = E_;
				// The reconnect code 5 is passed to the engine manager so that the error is
				// attributed to this request type.
				FEngineManager.HandleServerException(E, 5);
				HandleException(Request, E);
			}
			
			return result;
		}
		
		/// <summary>
		/// Reads the user name and password, checking each length before reading the text. The
		/// engine's login event can veto the attempt. Otherwise the session logs in with
		/// DoHandledLogin installed as its login handler. A length outside 0 to 40, or a veto,
		/// sends the attempt to LoginError instead of Login.
		/// </summary>
		protected internal void DoLogin(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBCommsMemoryStream Stream;
			int UserNameLength, PasswordLength;
			Exception E;
			bool OK;
			String UserName = default(String), Password = default(String);
			
			if (FEngineManager.Tracing)
				FCommsManager.TraceRequest(Request, "");

			try
			{
                OK = true;
                
                Stream=Request.Stream;
				
				// Peeks at the string's length prefix. The integer is read and checked, then the
				// position moves back 4 bytes so ReadString reads the same prefix itself. For
				// example, a prefix of 41 stops here without reading the name or the password.
				UserNameLength = Stream.ReadInteger();
				if (UserNameLength >= 0 && UserNameLength <= 40)
				{
					Stream.Position = Stream.Position - 4;

					Stream.ReadString(ref UserName, false, 0);
					
					PasswordLength=Stream.ReadInteger();
				    if (PasswordLength >= 0 && PasswordLength <= 40)
				    {
				      Stream.Position = Stream.Position - 4;

                      Stream.ReadString(ref Password, false, 0);
				    }
				    else
                      OK = false;
				}
				else
					OK = false;	
				
				// The engine's login event runs only for a name and password that passed the size
				// checks, and it can clear OK.
				if (OK)
					FEngineManager.DoSessionManagerLoginEvent(UserName, Password, FClientProcessName, FClientThreadID, FClientVersion, FClientBuild, ref OK);
				
				if (OK)
				{
					// With DoHandledLogin installed, Login can ask the client for credentials
					// through a 9000 callback before it completes.
					SessionManager.set_OnLogin(new TEDBHandledLoginEvent(this.DoHandledLogin));
					
					SessionManager.Login(UserName, Password);

					Request.StartWriting(0);
					
					Request.FinishWriting();
				}
				else
					SessionManager.LoginError("Login not allowed");
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E, SessionManager);
			}
		}
		
		/// <summary>
		/// Ends the session fully: logout, disconnect and close, then the session is freed.
		/// ReleaseLockOnFree is set just before freeing, and the reference handed back replaces the
		/// caller's copy through the ref parameter.
		/// </summary>
		protected internal void DoLogout(TEDBCommsRequest Request, ref TEDBServerUserSessionManager SessionManager)
		{
			Exception E;
			
			if (FEngineManager.Tracing)
				FCommsManager.TraceRequest(Request, "");

			try
			{
				SessionManager.Logout();
				SessionManager.Disconnect();
				SessionManager.Close();
				
				SessionManager.ReleaseLockOnFree = true;
                {
                    Object tempObject;
                    tempObject = SessionManager; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); SessionManager = tempObject as TEDBServerUserSessionManager;
                }
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E, SessionManager);
			}
		}
		
		/// <summary>
		/// Applies the client's row-lock settings to the whole session: protocol byte, retry count,
		/// wait value and change-detection flag, read in that order.
		/// </summary>
		protected internal void DoRowLockParams(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			Exception E;
			
			try
			{
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, "");

				TEDBCommsMemoryStream Stream = Request.Stream;
				
				SessionManager.RowLockProtocol = (TEDBRowLockProtocol) Stream.ReadByte();
				SessionManager.RowLockRetries = Stream.ReadInteger();
				SessionManager.RowLockWait = Stream.ReadInteger();
                SessionManager.DetectRowChanges = Stream.ReadBoolean();
					
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Replies with the engine manager's configured name as a single string.
		/// </summary>
		protected internal void DoServerName(TEDBCommsRequest Request)
		{
			Exception E;
			
			if (FEngineManager.Tracing)
				FCommsManager.TraceRequest(Request, "");

			try
			{
				Request.StartWriting(0);
				
				Request.Stream.WriteString(FEngineManager.Name, 0, false, 0);
					
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Replies with the engine manager's configured description as a single string.
		/// </summary>
		protected internal void DoServerDescription(TEDBCommsRequest Request)
		{
			Exception E;
			
			if (FEngineManager.Tracing)
				FCommsManager.TraceRequest(Request, "");

			try
			{
				Request.StartWriting(0);
				
				Request.Stream.WriteString(FEngineManager.Description, 0, false, 0);
					
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Replies with the server's local time as a native date-time double. DoUTCDateTime below
		/// differs only by passing true to CurrentTimeStamp.
		/// </summary>
		protected internal void DoDateTime(TEDBCommsRequest Request)
		{
			Exception E;
			
			if (FEngineManager.Tracing)
				FCommsManager.TraceRequest(Request, "");

			try
			{
				Request.StartWriting(0);
				
				Request.Stream.WriteDouble((double) edbdatetime.TimeStampToNativeDateTime(edbdatetime.CurrentTimeStamp(false)));
					
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		protected internal void DoUTCDateTime(TEDBCommsRequest Request)
		{
			Exception E;
			
			if (FEngineManager.Tracing)
				FCommsManager.TraceRequest(Request, "");

			try
			{
				Request.StartWriting(0);
				
				Request.Stream.WriteDouble((double) edbdatetime.TimeStampToNativeDateTime(edbdatetime.CurrentTimeStamp(true)));
					
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Login handler that runs inside SessionManager.Login. It sends the credentials and the
		/// Continue flag to the client as callback 9000, then waits in CallbackReceive for the
		/// answer. An answer replaces Handled, UserName, Password and Continue, in that order. A
		/// lost connection sets Handled to false, and any exception sets Continue to false.
		/// </summary>
		protected internal void DoHandledLogin(ref bool Handled, ref String UserName, ref String Password, ref bool Continue)
		{
			TEDBCommsRequest LoginRequest;
			
			// The callback request comes from the comms manager's pool and goes back in the
			// finally block, whatever happens.
			LoginRequest = FCommsManager.GetNewRequest();
			try
			{
				LoginRequest.StartWriting(9000);
				
				TEDBCommsMemoryStream Stream = LoginRequest.Stream;
				Stream.WriteString(UserName, 0, false, 0);
				Stream.WriteString(Password, 0, false, 0);
				Stream.WriteBoolean(Continue);
				
				LoginRequest.FinishWriting();
				
				FCommsManager.Send(LoginRequest);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceReply(LoginRequest, "");

				// The answer fields are read only when the client really answered. Otherwise the
				// wait ended because the connection was lost.
				if (this.CallbackReceive(LoginRequest))
				{
					Stream = LoginRequest.Stream;
					Handled = Stream.ReadBoolean();
					
					Stream.ReadString(ref UserName, false, 0);
					Stream.ReadString(ref Password, false, 0);
					
					Continue = Stream.ReadBoolean();
				}
				else
					Handled = false;
			}
			catch (Exception)
			{
				Continue = false;
			}
			finally
			{
				FCommsManager.PutRequest(LoginRequest);
			}
		}
		
		/// <summary>
		/// Progress callback 9001. It sends the percentage and waits for the client's boolean.
		/// Continue becomes false if the client is gone or anything throws, so a disconnected
		/// client ends the running operation.
		/// </summary>
		protected internal void DoProgress(int PercentDone, ref bool Continue)
		{
			TEDBCommsRequest ProgressRequest;
			
			ProgressRequest = FCommsManager.GetNewRequest();
			try
			{
				ProgressRequest.StartWriting(9001);
				ProgressRequest.Stream.WriteInteger(PercentDone);
				ProgressRequest.FinishWriting();
				
				FCommsManager.Send(ProgressRequest);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceReply(ProgressRequest, "");

                if (this.CallbackReceive(ProgressRequest))
					Continue = ProgressRequest.Stream.ReadBoolean();
				else
					Continue = false;
			}
			catch (Exception)
			{
				Continue = false;
			}
			finally
			{
				FCommsManager.PutRequest(ProgressRequest);
			}
		}
		
		/// <summary>
		/// Installed when the client asked for no progress. No message is sent, but Continue
		/// follows the socket's state, so work stops once the client disconnects.
		/// </summary>
		protected internal void DoProgressStub(int PercentDone, ref bool Continue)
		{
			if (ClientSocketWrapper != null && ClientSocketWrapper.Connected)
                Continue = true;
            else
                Continue = false;
		}
		
		/// <summary>
		/// Callback 9002. It sends the status text and waits for the client to acknowledge. The
		/// answer's content and any error are ignored, so status delivery cannot fail the
		/// operation.
		/// </summary>
		protected internal void DoStatusMessage([In] String StatusMessage)
		{
			TEDBCommsRequest StatusRequest;
			
			StatusRequest = FCommsManager.GetNewRequest();
			try
			{
				StatusRequest.StartWriting(9002);
				StatusRequest.Stream.WriteString(StatusMessage, 0, false, 0);
				StatusRequest.FinishWriting();						
				
				FCommsManager.Send(StatusRequest);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceReply(StatusRequest, "");

                this.CallbackReceive(StatusRequest);
			}
			catch (Exception)
			{
			}
			finally
			{
				FCommsManager.PutRequest(StatusRequest);
			}
		}

		/// <summary>
		/// Callback 9003. It behaves the same as DoStatusMessage but sends log text.
		/// </summary>
		protected internal void DoLogMessage([In] String LogMessage)
		{
			TEDBCommsRequest LogRequest;
			
			LogRequest = FCommsManager.GetNewRequest();
			try
			{
				LogRequest.StartWriting(9003);
				LogRequest.Stream.WriteString(LogMessage, 0, false, 0);
				LogRequest.FinishWriting();						
				
				FCommsManager.Send(LogRequest);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceReply(LogRequest, "");

                this.CallbackReceive(LogRequest);
			}
			catch (Exception)
			{
			}
			finally
			{
				FCommsManager.PutRequest(LogRequest);
			}
		}

		/// <summary>
		/// Debug callback 9004. It sends the source line, followed either by the engine error's
		/// code, message, line and column, or by a single 0 when no exception was raised. Failures
		/// while sending are swallowed. When PauseOnException is set, the finally block signals
		/// FDebugEvent so the handler waiting in WaitForDebugEvent can send its reply.
		/// </summary>
		protected internal void DoDebugNotification(int SourceLine, Object ExceptionRaised, bool PauseOnException)
		{
			try
			{
				TEDBCommsRequest DebugRequest;
				
				DebugRequest = FCommsManager.GetNewRequest();
				try
				{
					DebugRequest.StartWriting(9004);

					TEDBCommsMemoryStream Stream = DebugRequest.Stream;
					
					Stream.WriteInteger(SourceLine);
					
					if (ExceptionRaised != null)
					{
						EEDBException EDBException = ExceptionRaised as EEDBException;
						Stream.WriteInteger(EDBException.ErrorCode);
						Stream.WriteString(EDBException.ErrorMsg, 0, false, 0);
						Stream.WriteInteger(EDBException.ErrorLine);
						Stream.WriteInteger(EDBException.ErrorColumn);
					}
					else
						Stream.WriteInteger(0);
					
					DebugRequest.FinishWriting();						
					
					FCommsManager.Send(DebugRequest);
					
					if (FEngineManager.Tracing)
						FCommsManager.TraceReply(DebugRequest, "");

                    this.CallbackReceive(DebugRequest);
				}
				catch (Exception)
				{
				}
				finally
				{
					FCommsManager.PutRequest(DebugRequest);
				}
			}
			finally
			{
				// Signalling sits in the outer finally, so a failure to get a pooled request does
				// not stop the waiting handler from being released.
				if (PauseOnException)
					this.ReleaseDebugEvent();
			}
		}
		
		/// <summary>
		/// Debug callback 9005 with the stopped flag. The debug event is always signalled
		/// afterwards, even when sending fails, so a waiting debug handler can finish.
		/// </summary>
		protected internal void DoDebugCompletion(bool Stopped)
		{
			try
			{
				TEDBCommsRequest CompletionRequest;
				
				CompletionRequest = FCommsManager.GetNewRequest();
				try
				{
					CompletionRequest.StartWriting(9005);
					CompletionRequest.Stream.WriteBoolean(Stopped);
					CompletionRequest.FinishWriting();						
					
					FCommsManager.Send(CompletionRequest);
					
					if (FEngineManager.Tracing)
						FCommsManager.TraceReply(CompletionRequest, "");

                    this.CallbackReceive(CompletionRequest);
				}
				catch (Exception)
				{
				}
				finally
				{
					FCommsManager.PutRequest(CompletionRequest);
				}
			}
			finally
			{
				this.ReleaseDebugEvent();
			}
		}

		/// <summary>
		/// Opens a database in the session with the requested lock type and returns its handle. The
		/// client passes this handle back in later requests to name the database.
		/// </summary>
		protected internal void DoOpenDatabase(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBCommsMemoryStream Stream;
			String DatabaseName = default(String);
			TEDBLockType LockType;
			TEDBDatabaseManager DatabaseManager;
			Exception E;
			
			try
			{
				Stream = Request.Stream;
				
				Stream.ReadString(ref DatabaseName, false, 0);
				LockType = (TEDBLockType) Stream.ReadByte();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, DatabaseName);

				DatabaseManager = ((TEDBLocalSessionManager) SessionManager).OpenDatabase(DatabaseName, LockType);
				
				Request.StartWriting(0);
				
				Request.Stream.WriteInteger(DatabaseManager.Handle);
					
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Finds the database by the handle the client holds and closes it. The success reply has
		/// no payload.
		/// </summary>
		protected internal void DoCloseDatabase(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int aDatabaseHandle;
			TEDBDatabaseManager DatabaseManager;
			Exception E;
			
			try
			{
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				aDatabaseHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aDatabaseHandle));

				DatabaseManager = this.FindDatabaseManager(Request, SessionManager, aDatabaseHandle);
				
				DatabaseManager.Close(false);
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Starts a transaction. The request holds the database handle, a count, that many strings,
		/// and for clients at 2.03 or later an isolation value. Older clients get -1 for the
		/// isolation value.
		/// </summary>
		protected internal void DoStartTransaction(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int TransactionStringsCount, Index;
			TEDBCommsMemoryStream Stream;
			int DatabaseHandle;
			TEDBLocalDatabaseManager DatabaseManager;
			string[] TransactionStrings;
			int TransactionIsolation;
			Exception E;
			
			try
			{
				Stream = Request.Stream;
				
				DatabaseHandle = Stream.ReadInteger();
				TransactionStringsCount = Stream.ReadInteger();
				
				// Negative counts are clamped to an empty array, so the loop below reads nothing.
				// For example, a count of -3 gives zero strings.
				TransactionStrings = new String[TransactionStringsCount < 0 ? 0 : TransactionStringsCount];
				
				for (Index = 0; Index < TransactionStringsCount; Index++)
				{
					Stream.ReadString(ref TransactionStrings[Index], false, 0);
				}
				
				if (FClientVersion >= 2.03)
					TransactionIsolation = Stream.ReadInteger();
				else
					TransactionIsolation = -1;
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(DatabaseHandle));

				DatabaseManager = this.FindDatabaseManager(Request, SessionManager, DatabaseHandle);
				
				DatabaseManager.StartTransaction(TransactionStrings, TransactionIsolation);
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Commits the transaction on the database found by handle and replies with an empty
		/// success.
		/// </summary>
		protected internal void DoCommit(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int aDatabaseHandle;
			TEDBLocalDatabaseManager DatabaseManager;
			Exception E;
			
			try
			{
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				aDatabaseHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aDatabaseHandle));

				DatabaseManager = this.FindDatabaseManager(Request, SessionManager, aDatabaseHandle);
				
				DatabaseManager.Commit(true, false);
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Rolls back the transaction on the database found by handle and replies with an empty
		/// success.
		/// </summary>
		protected internal void DoRollback(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int aDatabaseHandle;
			TEDBLocalDatabaseManager DatabaseManager;
			Exception E;
			
			try
			{
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				aDatabaseHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aDatabaseHandle));

				DatabaseManager = this.FindDatabaseManager(Request, SessionManager, aDatabaseHandle);
				
				DatabaseManager.Rollback();
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Opens a table cursor. The reply holds the cursor handle, the read-only flag (1.06 or
		/// later), the column catalog, the cursor-column catalog (2.03 or later), the index
		/// catalog, and the cursor state. CreateSynchronizeRow prepares the row buffer that later
		/// row requests load into and save from.
		/// </summary>
		protected internal void DoOpenTable(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBLocalCursor Cursor;
			TEDBCommsMemoryStream Stream;
			int DatabaseHandle;
			String SchemaName = default(String), TableName = default(String);
			TEDBLocalDatabaseManager DatabaseManager;
			Exception E;

			try
			{
				Stream = Request.Stream;
				DatabaseHandle = Stream.ReadInteger();
				Stream.ReadString(ref SchemaName, false, 0);
				Stream.ReadString(ref TableName, false, 0);
				bool WantReadOnly = Stream.ReadBoolean();
				bool WantShared = Stream.ReadBoolean();

                if (FEngineManager.Tracing)
                    FCommsManager.TraceRequest(Request, TableName);

                DatabaseManager = this.FindDatabaseManager(Request, SessionManager, DatabaseHandle);

                Cursor = DatabaseManager.OpenTable(SchemaName, TableName, WantReadOnly, WantShared) as TEDBLocalCursor;
                Cursor.CreateSynchronizeRow();
				
				Request.StartWriting(0);
				
				Request.Stream.WriteInteger(Cursor.Handle);
				
				// Version-gated fields must keep this order. For example, a 1.05 client expects
				// the column catalog straight after the handle.
				if (this.ClientVersion >= 1.06)
					Request.Stream.WriteBoolean(Cursor.ReadOnly);
				
				// CatalogVersion passes the client version to the catalog Save calls that follow.
				Cursor.Columns.CatalogVersion = FClientVersion;
				Cursor.Indexes.CatalogVersion = FClientVersion;
				Cursor.Columns.Save(Request.Stream, false);
				if (this.ClientVersion >= 2.03)
					Cursor.CursorColumns.Save(Request.Stream, false);
				Cursor.Indexes.Save(Request.Stream, false);
				
				this.SaveCursorState(Request, Cursor);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Prepares SQL against a database and returns the statement handle and its parameter list,
		/// so the client can fill in values before executing.
		/// </summary>
		protected internal void DoPrepareStatement(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBStatementManager StatementManager;
			TEDBCommsMemoryStream Stream;
			int aDatabaseHandle;
			String aSQLStatement = default(String);
			TEDBLocalDatabaseManager DatabaseManager;
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aDatabaseHandle = Stream.ReadInteger();
				
				Stream.ReadString(ref aSQLStatement, false, 0);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, aSQLStatement);

				DatabaseManager = this.FindDatabaseManager(Request, SessionManager, aDatabaseHandle);
				
				StatementManager = DatabaseManager.PrepareStatement(aSQLStatement);
				
				Request.StartWriting(0);
				
				Request.Stream.WriteInteger(StatementManager.Handle);
				
				StatementManager.ParamValues.Save(Request.Stream);
					
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Executes a prepared statement. The request holds the statement handle, the live-result,
		/// constrained and execution-plan flags, one integer that is read and not used, three
		/// callback flags, and then the parameter values. The reply holds output parameters (1.06
		/// or later), the live-result flag, the plan text, the affected row count, the elapsed
		/// time, the statement result (2.08 or later), and then either a cursor description with
		/// its catalogs and state, or a 0 handle.
		/// </summary>
		protected internal void DoExecuteStatement(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aStatementHandle = Stream.ReadInteger();
				bool WantLiveResult = Stream.ReadBoolean();
				bool WantConstrained = Stream.ReadBoolean();
				bool WantExecutionPlan = Stream.ReadBoolean();
				// This integer is consumed only so that the fields after it stay aligned.
				Stream.ReadInteger();
				bool WantOnProgress = Stream.ReadBoolean();
				bool WantOnStatusMessage = Stream.ReadBoolean();
				bool WantOnLogMessage = Stream.ReadBoolean();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aStatementHandle));

				TEDBLocalStatementManager StatementManager = this.FindStatementManager(Request, SessionManager, aStatementHandle);
				
				StatementManager.ParamValues.Load(Request.Stream);
				// A progress handler is always installed. When the client wants no progress the
				// stub is used, so execution can still stop once the socket closes.
				if (WantOnProgress)
					SessionManager.set_OnProgress(new TEDBProgressEvent(this.DoProgress));
				else
					SessionManager.set_OnProgress(new TEDBProgressEvent(this.DoProgressStub));

				if (WantOnStatusMessage)
					SessionManager.set_OnStatusMessage(new TEDBStatusMessageEvent(this.DoStatusMessage));
				else
					SessionManager.set_OnStatusMessage(null);

				if (WantOnLogMessage)
					SessionManager.set_OnLogMessage(new TEDBLogMessageEvent(this.DoLogMessage));
				else
					SessionManager.set_OnLogMessage(null);
					
				// The inner finally clears the three handlers whether or not Execute succeeds, so
				// they never outlive this request.
				try
				{
					StatementManager.WantLiveResult = WantLiveResult;
					StatementManager.WantConstrained = WantConstrained;
					StatementManager.WantExecutionPlan = WantExecutionPlan;

					TEDBLocalCursor Cursor = StatementManager.Execute() as TEDBLocalCursor;
                    // A result cursor gets its synchronize row here, because later row requests on
                    // its handle go through that row.
                    Cursor?.CreateSynchronizeRow();
					
					Request.StartWriting(0);
					
					if (this.ClientVersion >= 1.06)
						StatementManager.ParamValues.SaveOutputParams(Request.Stream);
						
					TEDBCommsMemoryStream aStream = Request.Stream;
					
					aStream.WriteBoolean(StatementManager.LiveResult);
					aStream.WriteString(StatementManager.ExecutionPlan, 0, false, 0);
					aStream.WriteInteger(StatementManager.AffectedRowCount);
					aStream.WriteInteger((int) StatementManager.ElapsedTime);
					if (this.ClientVersion >= 2.08)
						aStream.WriteBoolean(StatementManager.StmtResult);

					// A null cursor is answered with a 0 handle and nothing else, so the client
					// can tell that there is no result set.
					if (Cursor != null)
					{
						aStream.WriteInteger(Cursor.Handle);
						aStream.WriteString(Cursor.Name, 0, false, 0);
						aStream.WriteBoolean(Cursor.ReadOnly);
						aStream.WriteBoolean(Cursor.Exclusive);

 						Cursor.Columns.CatalogVersion = FClientVersion;
						Cursor.Indexes.CatalogVersion = FClientVersion;
						Cursor.Columns.Save(Request.Stream, false);
						Cursor.CursorColumns.Save(Request.Stream, false);
						Cursor.Indexes.Save(Request.Stream, false);
						SaveCursorState(Request, Cursor);
					}
					else
						aStream.WriteInteger(0);
				
					Request.FinishWriting();
				}
				finally
				{
					SessionManager.set_OnProgress(null);
					SessionManager.set_OnStatusMessage(null);
					SessionManager.set_OnLogMessage(null);
				}
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Frees the statement found by handle and replies with an empty success.
		/// </summary>
		protected internal void DoFreeStatement(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int StatementHandle;
			TEDBCommsMemoryStream Stream;
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				StatementHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(StatementHandle));

				TEDBLocalStatementManager StatementManager = this.FindStatementManager(Request, SessionManager, StatementHandle);

				{
                    Object tempObject;
                    tempObject = StatementManager; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); StatementManager = tempObject as TEDBLocalStatementManager;
                }
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Prepares a stored procedure by name and returns its handle and parameter list.
		/// </summary>
		protected internal void DoPrepareProcedure(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBProcedureManager ProcedureManager;
			TEDBCommsMemoryStream Stream;
			int aDatabaseHandle;
			String aProcedureName = default(String);
			TEDBLocalDatabaseManager DatabaseManager;
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aDatabaseHandle = Stream.ReadInteger();
				
				Stream.ReadString(ref aProcedureName, false, 0);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, aProcedureName);

				DatabaseManager = this.FindDatabaseManager(Request, SessionManager, aDatabaseHandle);
				
				ProcedureManager = DatabaseManager.PrepareProcedure(aProcedureName);
				
				Request.StartWriting(0);
				
				Request.Stream.WriteInteger(ProcedureManager.Handle);
				
				ProcedureManager.ParamValues.Save(Request.Stream);
					
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Executes a prepared procedure. Unlike a statement, its handle comes before the callback
		/// flags. Output parameters are written for every client version, and the elapsed time only
		/// for clients at 1.06 or later. The cursor part of the reply matches DoExecuteStatement.
		/// </summary>
		protected internal void DoExecuteProcedure(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor = default(TEDBLocalCursor);
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aProcedureHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aProcedureHandle));

				bool WantOnProgress, WantOnStatusMessage, WantOnLogMessage;
				// Clients before 1.02 send no callback flags, so all three default to false and
				// only the progress stub is installed.
				if (this.ClientVersion >= 1.02)
				{
                    WantOnProgress = Stream.ReadBoolean();
					WantOnStatusMessage = Stream.ReadBoolean();
					WantOnLogMessage = Stream.ReadBoolean();
				}
				else
				{
                    WantOnProgress = false;
                    WantOnStatusMessage = false;
					WantOnLogMessage = false;
				}
				
				TEDBLocalProcedureManager ProcedureManager = this.FindProcedureManager(Request, SessionManager, aProcedureHandle);
				
				ProcedureManager.ParamValues.Load(Request.Stream);
				
				if (WantOnProgress)
					SessionManager.set_OnProgress(new TEDBProgressEvent(this.DoProgress));
				else
					SessionManager.set_OnProgress(new TEDBProgressEvent(this.DoProgressStub));

				if (WantOnStatusMessage)
					SessionManager.set_OnStatusMessage(new TEDBStatusMessageEvent(this.DoStatusMessage));
				else
					SessionManager.set_OnStatusMessage(null);

				if (WantOnLogMessage)
					SessionManager.set_OnLogMessage(new TEDBLogMessageEvent(this.DoLogMessage));
				else
					SessionManager.set_OnLogMessage(null);
				
				try
				{
					Cursor = ProcedureManager.Execute() as TEDBLocalCursor;
                    Cursor?.CreateSynchronizeRow();
					
					Request.StartWriting(0);
					
                    ProcedureManager.ParamValues.SaveOutputParams(Request.Stream);

					TEDBCommsMemoryStream aStream = Request.Stream;
					
					if (this.ClientVersion >= 1.06)
						aStream.WriteInteger((int) ProcedureManager.ElapsedTime);

					if (Cursor != null)
					{
						aStream.WriteInteger(Cursor.Handle);
						aStream.WriteString(Cursor.Name, 0, false, 0);
						aStream.WriteBoolean(Cursor.ReadOnly);
						aStream.WriteBoolean(Cursor.Exclusive);

 						Cursor.Columns.CatalogVersion = FClientVersion;
						Cursor.Indexes.CatalogVersion = FClientVersion;
						Cursor.Columns.Save(Request.Stream, false);
						Cursor.CursorColumns.Save(Request.Stream, false);
						Cursor.Indexes.Save(Request.Stream, false);
						SaveCursorState(Request, Cursor);
					}
					else
						aStream.WriteInteger(0);
						
					Request.FinishWriting();
				}
				finally
				{
					SessionManager.set_OnProgress(null);
					SessionManager.set_OnStatusMessage(null);
					SessionManager.set_OnLogMessage(null);
				}
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Frees the procedure found by handle and replies with an empty success.
		/// </summary>
		protected internal void DoFreeProcedure(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int ProcedureHandle;
			TEDBCommsMemoryStream Stream;
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				ProcedureHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(ProcedureHandle));

				TEDBLocalProcedureManager ProcedureManager = this.FindProcedureManager(Request, SessionManager, ProcedureHandle);

				{
                    Object tempObject;
                    tempObject = ProcedureManager; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); ProcedureManager = tempObject as TEDBLocalProcedureManager;
                }
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Prepares a script against a database and returns its handle and parameter list.
		/// </summary>
		protected internal void DoPrepareScript(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBScriptManager ScriptManager;
			TEDBCommsMemoryStream Stream;
			int aDatabaseHandle;
			String aSQL = default(String);
			TEDBLocalDatabaseManager DatabaseManager;
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aDatabaseHandle = Stream.ReadInteger();
				
				Stream.ReadString(ref aSQL, false, 0);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, aSQL);

				DatabaseManager = this.FindDatabaseManager(Request, SessionManager, aDatabaseHandle);
				
				ScriptManager = DatabaseManager.PrepareScript(aSQL);
				
				Request.StartWriting(0);
				
				Request.Stream.WriteInteger(ScriptManager.Handle);
				
				ScriptManager.ParamValues.Save(Request.Stream);
					
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Executes a prepared script with the same callback setup and reply layout as
		/// DoExecuteProcedure. The handlers are cleared in the inner finally.
		/// </summary>
		protected internal void DoExecuteScript(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aScriptHandle = Stream.ReadInteger();
				bool WantOnProgress = Stream.ReadBoolean();
				bool WantOnStatusMessage = Stream.ReadBoolean();
				bool WantOnLogMessage = Stream.ReadBoolean();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aScriptHandle));

				TEDBLocalScriptManager ScriptManager = this.FindScriptManager(Request, SessionManager, aScriptHandle);
				
				ScriptManager.ParamValues.Load(Request.Stream);
				
				if (WantOnProgress)
					SessionManager.set_OnProgress(new TEDBProgressEvent(this.DoProgress));
				else
					SessionManager.set_OnProgress(new TEDBProgressEvent(this.DoProgressStub));

				if (WantOnStatusMessage)
					SessionManager.set_OnStatusMessage(new TEDBStatusMessageEvent(this.DoStatusMessage));
				else
					SessionManager.set_OnStatusMessage(null);

				if (WantOnLogMessage)
					SessionManager.set_OnLogMessage(new TEDBLogMessageEvent(this.DoLogMessage));
				else
					SessionManager.set_OnLogMessage(null);
				
				try
				{
					Cursor = ScriptManager.Execute() as TEDBLocalCursor;
                    Cursor?.CreateSynchronizeRow();
					
					Request.StartWriting(0);
					
					ScriptManager.ParamValues.SaveOutputParams(Request.Stream);

					TEDBCommsMemoryStream aStream = Request.Stream;
                    
                    if (this.ClientVersion >= 1.06)
						aStream.WriteInteger((int) ScriptManager.ElapsedTime);

					if (Cursor != null)
					{
						aStream.WriteInteger(Cursor.Handle);
						aStream.WriteString(Cursor.Name, 0, false, 0);
						aStream.WriteBoolean(Cursor.ReadOnly);
						aStream.WriteBoolean(Cursor.Exclusive);

 						Cursor.Columns.CatalogVersion = FClientVersion;
						Cursor.Indexes.CatalogVersion = FClientVersion;
						Cursor.Columns.Save(Request.Stream, false);
						Cursor.CursorColumns.Save(Request.Stream, false);
						Cursor.Indexes.Save(Request.Stream, false);
						SaveCursorState(Request, Cursor);
					}
					else
						aStream.WriteInteger(0);
						
					Request.FinishWriting();
				}
				finally
				{
					SessionManager.set_OnProgress(null);
					SessionManager.set_OnStatusMessage(null);
					SessionManager.set_OnLogMessage(null);
				}
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Starts a script under the debugger and holds the reply until FDebugEvent is signalled by
		/// a debug callback or by Terminate. WantDebugExceptions is read only from clients at 2.02
		/// or later. Debug notification and completion handlers are installed only when the client
		/// asked for debugging. On success every handler stays installed for the debug session;
		/// DoGetDebugCursor clears them later, and the catch here clears them on failure.
		/// </summary>
		protected internal void DoDebugScript(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aScriptHandle = Stream.ReadInteger();
				bool WantDebugExceptions;
				bool WantOnProgress = Stream.ReadBoolean();
				bool WantOnStatusMessage = Stream.ReadBoolean();
				bool WantOnLogMessage = Stream.ReadBoolean();
				bool WantDebugging = Stream.ReadBoolean();
				if (this.ClientVersion >= 2.02)
					WantDebugExceptions = Stream.ReadBoolean();
				else
					WantDebugExceptions = false;
								
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aScriptHandle));

				TEDBLocalScriptManager ScriptManager = this.FindScriptManager(Request, SessionManager, aScriptHandle);
				
				ScriptManager.ParamValues.Load(Request.Stream);
				
				if (WantOnProgress)
					SessionManager.set_OnProgress(new TEDBProgressEvent(this.DoProgress));
				else
					SessionManager.set_OnProgress(new TEDBProgressEvent(this.DoProgressStub));

				if (WantOnStatusMessage)
					SessionManager.set_OnStatusMessage(new TEDBStatusMessageEvent(this.DoStatusMessage));
				else
					SessionManager.set_OnStatusMessage(null);

				if (WantOnLogMessage)
					SessionManager.set_OnLogMessage(new TEDBLogMessageEvent(this.DoLogMessage));
				else
					SessionManager.set_OnLogMessage(null);
				
				// Without debugging, both debug handlers are cleared, so nothing sends 9004 or
				// 9005 for this run.
				if (WantDebugging)
				{
					SessionManager.set_OnDebugNotification(new TEDBDebugNotificationEvent(this.DoDebugNotification));
					SessionManager.set_OnDebugCompletion(new TEDBDebugCompletionEvent(this.DoDebugCompletion));
				}
				else
				{
					SessionManager.set_OnDebugNotification(null);
					SessionManager.set_OnDebugCompletion(null);
				}
				
				ScriptManager.WantDebugExceptions = WantDebugExceptions;
				ScriptManager.Debug();
				// This wait keeps the request open until DoDebugNotification, DoDebugCompletion or
				// Terminate signals the event.
				this.WaitForDebugEvent();
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				// On failure all five handlers are cleared before the error reply, because the
				// success path leaves them installed.
				SessionManager.set_OnProgress(null);
				SessionManager.set_OnStatusMessage(null);
				SessionManager.set_OnLogMessage(null);
				SessionManager.set_OnDebugNotification(null);
				SessionManager.set_OnDebugCompletion(null);
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Fetches the result cursor of a debugged script, together with its output parameters and
		/// elapsed time, in the same cursor layout as DoExecuteScript. Elapsed time is written for
		/// every client version here. The finally block clears all five handlers that DoDebugScript
		/// installed.
		/// </summary>
		protected internal void DoGetDebugCursor(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				try
				{
					TEDBLocalCursor Cursor;
					TEDBCommsMemoryStream Stream;
					TEDBCommsMemoryStream Stream_ = Request.Stream;
					
					int aScriptHandle = Stream_.ReadInteger();
					if (FEngineManager.Tracing)
						FCommsManager.TraceRequest(Request, edbstring.IntToString(aScriptHandle));

					TEDBLocalScriptManager ScriptManager = this.FindScriptManager(Request, SessionManager, aScriptHandle);
					
					Cursor = ScriptManager.GetDebugCursor() as TEDBLocalCursor;
                    Cursor?.CreateSynchronizeRow();
					
					Request.StartWriting(0);
					
					ScriptManager.ParamValues.SaveOutputParams(Request.Stream);

						
					Stream = Request.Stream;
                    
					Stream.WriteInteger((int) ScriptManager.ElapsedTime);

					if (Cursor != null)
					{
						Stream.WriteInteger(Cursor.Handle);
						Stream.WriteString(Cursor.Name, 0, false, 0);
						Stream.WriteBoolean(Cursor.ReadOnly);
						Stream.WriteBoolean(Cursor.Exclusive);

 						Cursor.Columns.CatalogVersion = FClientVersion;
						Cursor.Indexes.CatalogVersion = FClientVersion;
						Cursor.Columns.Save(Request.Stream, false);
						Cursor.CursorColumns.Save(Request.Stream, false);
						Cursor.Indexes.Save(Request.Stream, false);
						SaveCursorState(Request, Cursor);
					}
					else
						Stream.WriteInteger(0);
						
					Request.FinishWriting();
				}
				finally
				{
					SessionManager.set_OnProgress(null);
					SessionManager.set_OnStatusMessage(null);
					SessionManager.set_OnLogMessage(null);
					SessionManager.set_OnDebugNotification(null);
					SessionManager.set_OnDebugCompletion(null);
				}
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Sets a breakpoint at the given line and replies with the boolean that SetBreakpoint
		/// returns.
		/// </summary>
		protected internal void DoSetScriptBreakpoint(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aScriptHandle = Stream.ReadInteger();
				int LineNumber = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aScriptHandle));

				TEDBLocalScriptManager ScriptManager = this.FindScriptManager(Request, SessionManager, aScriptHandle);
				
				Request.StartWriting(0);
				
				TEDBCommsMemoryStream aStream = Request.Stream;
				
				aStream.WriteBoolean(ScriptManager.SetBreakpoint(LineNumber));
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Replies with the boolean that BreakpointSet returns for the given line.
		/// </summary>
		protected internal void DoScriptBreakpointSet(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aScriptHandle = Stream.ReadInteger();
				int LineNumber = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aScriptHandle));

				TEDBLocalScriptManager ScriptManager = this.FindScriptManager(Request, SessionManager, aScriptHandle);
				
				Request.StartWriting(0);
				
				TEDBCommsMemoryStream aStream = Request.Stream;
				
				aStream.WriteBoolean(ScriptManager.BreakpointSet(LineNumber));
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Removes the breakpoint at the given line and replies with the boolean that
		/// RemoveBreakpoint returns.
		/// </summary>
		protected internal void DoRemoveScriptBreakpoint(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aScriptHandle = Stream.ReadInteger();
				int LineNumber = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aScriptHandle));

				TEDBLocalScriptManager ScriptManager = this.FindScriptManager(Request, SessionManager, aScriptHandle);
				
				Request.StartWriting(0);
				
				TEDBCommsMemoryStream aStream = Request.Stream;
				
				aStream.WriteBoolean(ScriptManager.RemoveBreakpoint(LineNumber));
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Asks the script to pause, then blocks on the debug event before replying. The step-over,
		/// step-into, resume and stop handlers below follow the same pattern.
		/// </summary>
		protected internal void DoPauseScript(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int aScriptHandle;
			TEDBLocalScriptManager ScriptManager;
			TEDBCommsMemoryStream Stream;
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aScriptHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aScriptHandle));

				ScriptManager = this.FindScriptManager(Request, SessionManager, aScriptHandle);
				
				ScriptManager.Pause();
				
				// The reply waits until a debug callback or Terminate signals the event.
				this.WaitForDebugEvent();
                
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Steps over the current script line, then waits for the debug event before sending an
		/// empty success.
		/// </summary>
		protected internal void DoStepOverScript(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int aScriptHandle;
			TEDBLocalScriptManager ScriptManager;
			TEDBCommsMemoryStream Stream;
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aScriptHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aScriptHandle));

				ScriptManager = this.FindScriptManager(Request, SessionManager, aScriptHandle);
				
				ScriptManager.StepOver();
				
				this.WaitForDebugEvent();
                
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Steps into the current script line, then waits for the debug event before sending an
		/// empty success.
		/// </summary>
		protected internal void DoStepIntoScript(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int aScriptHandle;
			TEDBLocalScriptManager ScriptManager;
			TEDBCommsMemoryStream Stream;
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aScriptHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aScriptHandle));

				ScriptManager = this.FindScriptManager(Request, SessionManager, aScriptHandle);
				
				ScriptManager.StepInto();
				
				this.WaitForDebugEvent();
                
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Resumes the paused script, then waits for the debug event before sending an empty
		/// success.
		/// </summary>
		protected internal void DoResumeScript(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int aScriptHandle;
			TEDBLocalScriptManager ScriptManager;
			TEDBCommsMemoryStream Stream;
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aScriptHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aScriptHandle));

				ScriptManager = this.FindScriptManager(Request, SessionManager, aScriptHandle);
				
				ScriptManager.Resume();
				
				this.WaitForDebugEvent();
                
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Stops the script, then waits for the debug event before sending an empty success.
		/// </summary>
		protected internal void DoStopScript(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int aScriptHandle;
			TEDBLocalScriptManager ScriptManager;
			TEDBCommsMemoryStream Stream;
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aScriptHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aScriptHandle));

				ScriptManager = this.FindScriptManager(Request, SessionManager, aScriptHandle);
				
				ScriptManager.Stop();
				
				this.WaitForDebugEvent();
                
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Fills a temporary list with the script's variable names and saves it into the reply. The
		/// list is freed even if filling or saving fails.
		/// </summary>
		protected internal void DoGetScriptVariableNames(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int aScriptHandle;
			TEDBLocalScriptManager ScriptManager;
			TEDBCommsMemoryStream Stream;
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aScriptHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aScriptHandle));

				ScriptManager = this.FindScriptManager(Request, SessionManager, aScriptHandle);
				
				TEDBStringsList Names = default(TEDBStringsList);
				Names = new TEDBStringsList();
				try
				{
					ScriptManager.GetVariableNames(Names);
				
					Request.StartWriting(0);
					
					Names.Save(Request.Stream);
                
					Request.FinishWriting();
				}
				finally
				{
					{
                        Object tempObject;
                        tempObject = Names; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); Names = tempObject as TEDBStringsList;
                    }
				}
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Looks up one script variable by name. The reply holds the name, variable type, line,
		/// column, data type text, count and value text, in that order.
		/// </summary>
		protected internal void DoGetScriptVariableData(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBCommsMemoryStream Stream;
			int aScriptHandle;
			String aVariableName = default(String);
			TEDBLocalScriptManager ScriptManager;
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aScriptHandle = Stream.ReadInteger();
				
				Stream.ReadString(ref aVariableName, false, 0);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aScriptHandle));

				ScriptManager = this.FindScriptManager(Request, SessionManager, aScriptHandle);
				
				TEDBVariableData VariableData = ScriptManager.GetVariableData(aVariableName);
				
				Request.StartWriting(0);

				Stream = Request.Stream;

				Stream.WriteString(VariableData.Name, 0, false, 0);
				Stream.WriteInteger(VariableData.VariableType);
				Stream.WriteInteger(VariableData.Line);
				Stream.WriteInteger(VariableData.Column);
				Stream.WriteString(VariableData.DataType, 0, false, 0);
				Stream.WriteInteger(VariableData.Count);
				Stream.WriteString(VariableData.Value, 0, false, 0);
							
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Frees the script found by handle and replies with an empty success.
		/// </summary>
		protected internal void DoFreeScript(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int ScriptHandle;
			TEDBCommsMemoryStream Stream;
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				ScriptHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(ScriptHandle));

				TEDBLocalScriptManager ScriptManager = this.FindScriptManager(Request, SessionManager, ScriptHandle);

				{
                    Object tempObject;
                    tempObject = ScriptManager; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); ScriptManager = tempObject as TEDBLocalScriptManager;
                }
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Cursor handlers share one shape. They read the handle and find the cursor, read the
		/// client's current-row bookmark when the operation depends on it, read the row budget, run
		/// the operation, and reply with state and a batch of rows. Refresh also tells clients at
		/// 2.01 or later whether to go back to their bookmark.
		/// </summary>
		protected internal void DoRefreshCursor(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBLocalCursor Cursor;
			int aCursorHandle;
			TEDBCommsMemoryStream Stream;
			Exception E;
			
			try
			{
				Stream = Request.Stream;
				
				aCursorHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				// Request order is fixed: the bookmark and its flags come first, then the row
				// budget.
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);
				
				bool WantBackToBookmark;
				
				WantBackToBookmark = Cursor.Refresh();
				
				Request.StartWriting(0);
				
				// Older clients get no flag, so the state integers follow directly after the reply
				// code.
				if (this.ClientVersion >= 2.01)
					Request.Stream.WriteBoolean(WantBackToBookmark);
				
				SaveCursorState(Request, Cursor);
				
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Flushes the cursor found by handle and replies with an empty success. No rows are sent.
		/// </summary>
		protected internal void DoFlushCursor(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int aCursorHandle;
			TEDBLocalCursor Cursor;
			TEDBCommsMemoryStream Stream;
			Exception E;
			
			try
			{
				Stream = Request.Stream;
				
				aCursorHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				Cursor.Flush();
					
				Request.StartWriting(0);
					
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Empties the cursor and replies with state and rows. No bookmark is read, so the client
		/// sends only the row budget after the handle.
		/// </summary>
		protected internal void DoEmptyCursor(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				int aCursorHandle;
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				aCursorHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				LoadCursorRowsToRead(Request);

				Cursor.Empty(false);
				
				Request.StartWriting(0);

				SaveCursorState(Request, Cursor);
					
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// The request holds the handle, the all-updates flag, the update count, the cached updates
		/// themselves, and then the bookmark and row budget. The updates are loaded and applied
		/// before the cursor is moved back to the client's row.
		/// </summary>
		protected internal void DoApplyUpdates(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aCursorHandle = Stream.ReadInteger();
				bool WantAllUpdates = Stream.ReadBoolean();
				int DownStreamUpdateCount = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				Cursor.LoadCachedUpdates(Request.Stream, DownStreamUpdateCount, WantAllUpdates);
				
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);
				
				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);
				
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Frees the cursor found by handle. The success reply carries no payload.
		/// </summary>
		protected internal void DoFreeCursor(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int aCursorHandle;
			TEDBCommsMemoryStream Stream;
			Exception E;
			
			try
			{
				Stream = Request.Stream;
				
				aCursorHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				TEDBLocalCursor Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				if (Cursor == null)
					this.DoInvalidRequest(Request);
				else
				{
					{
                        Object tempObject;
                        tempObject = Cursor; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); Cursor = tempObject as TEDBLocalCursor;
                    }
				
					Request.StartWriting(0);
					
					Request.FinishWriting();
				}
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Reads part of a BLOB column into a temporary stream and replies with its length and
		/// bytes. After the handle, the request holds the column index, the byte count and a reset
		/// flag. The temporary stream is freed even if reading fails.
		/// </summary>
		protected internal void DoReadBlob(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				int aCursorHandle;
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream;
				
				TEDBCommsMemoryStream Stream_ = Request.Stream;
				aCursorHandle = Stream_.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				if (Cursor == null)
				    this.DoInvalidRequest(Request);
				else
				{
					Stream = Request.Stream;
					
					int ColumnIndex = Stream.ReadInteger();
					int BytesToRead = Stream.ReadInteger();
					bool WantReset = Stream.ReadBoolean();
					
					TEDBMemoryStream BlobStream = default(TEDBMemoryStream);
					BlobStream = new TEDBMemoryStream(FEngineManager.Settings.CharacterSet);
					try
					{
						Cursor.ReadBlobStream(ColumnIndex, BytesToRead, BlobStream, WantReset);

						Request.StartWriting(0);

						Request.Stream.WriteInteger((int) BlobStream.Size);
					
						BlobStream.SaveToStream(Request.Stream);

						Request.FinishWriting();
					}
					finally
					{
                        {
                            Object tempObject;
                            tempObject = BlobStream; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); BlobStream = tempObject as TEDBMemoryStream;
                        }
					}
				}
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Switches the active index after restoring the client's current row. The rows in the
		/// reply are read under the new index.
		/// </summary>
		protected internal void DoSetActiveIndex(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aCursorHandle = Stream.ReadInteger();
				int ActiveIndex = Stream.ReadInteger();
                
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);
				
				Cursor.SetActiveIndex(ActiveIndex);

				Request.StartWriting(0);

				SaveCursorState(Request, Cursor);
					
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Absolute positioning. No bookmark is read, only the sequence number and the row budget.
		/// </summary>
		protected internal void DoSetToSequenceNumber(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream = Request.Stream;

				int aCursorHandle = Stream.ReadInteger();
				int SequenceNumber = Stream.ReadInteger();
					
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				LoadCursorRowsToRead(Request);
		
				Cursor.SetToSequenceNumber(SequenceNumber);

				Request.StartWriting(0);

				SaveCursorState(Request, Cursor);
					
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Moves the cursor to a client bookmark. The bookmark is read before the row budget. The
		/// boolean result is written after the rows, so the client reads it last.
		/// </summary>
		protected internal void DoSetToBookmark(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBLocalCursor Cursor;
			int aCursorHandle;
			bool Result;
			TEDBCommsMemoryStream Stream = Request.Stream;
			Exception E;
			
			try
			{
				aCursorHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
                
                TEDBContainedBookmarkValues Bookmark = new TEDBContainedBookmarkValues(Cursor);
                try
                {
                    Bookmark.Load(Request.Stream);
				
				    LoadCursorRowsToRead(Request);
				
				    Result = Cursor.SetToBookmark(Bookmark);
                }
                finally
                {
                    {
                        Object tempObject;
                        tempObject = Bookmark; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); Bookmark = tempObject as TEDBContainedBookmarkValues;
                    }
                }

				Request.StartWriting(0);

				SaveCursorState(Request, Cursor);
					
				SaveCursorRows(Request, Cursor);
				
				Request.Stream.WriteBoolean(Result);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Loads the target values into the cursor's synchronize row and positions the cursor on
		/// them. No bookmark is read.
		/// </summary>
		protected internal void DoSetToRowValues(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aCursorHandle = Stream.ReadInteger();
					
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				Cursor.SynchronizeRow.Values.Load(Request.Stream, false);

				Cursor.SetToRowValues(Cursor.SynchronizeRow.Values);
				
				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);
					
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Sets the row number directly. No bookmark is read, only the row number and the row
		/// budget.
		/// </summary>
		protected internal void DoSetRowNumber(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aCursorHandle = Stream.ReadInteger();
				int RowNumber = Stream.ReadInteger();
					
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				LoadCursorRowsToRead(Request);
		
				Cursor.RowNumber = RowNumber;
				
				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);
					
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Request order: handle, column list, values for those columns, options integer, case
		/// flag, bookmark, and row budget. Columns and values are temporary and freed before the
		/// reply. Result is written after the rows.
		/// </summary>
		protected internal void DoLocateRow(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBLocalCursor Cursor;
			int aCursorHandle;
			int Options;
			bool CaseInsensitive;
			bool Result;
			TEDBCommsMemoryStream Stream = Request.Stream;
			Exception E;
			
			try
			{
				aCursorHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
                
				TEDBMappedCursorColumns Columns = default(TEDBMappedCursorColumns);
				Columns = new TEDBMappedCursorColumns(Cursor);
				try
				{
					Columns.Load(Request.Stream);
                    
                    // Values are built on the column list that has just been loaded, so the
                    // columns must be loaded first.
                    TEDBContainedCursorColumnValues Values = new TEDBContainedCursorColumnValues(Columns);
                    try
                    {
					    Values.Load(Request.Stream);

					    Options = Request.Stream.ReadInteger();
					    CaseInsensitive = Request.Stream.ReadBoolean();

					    SynchronizeCursorRow(Request, Cursor);
					
					    LoadCursorRowsToRead(Request);
					
					    Result = Cursor.Locate(Columns, Values, Options, CaseInsensitive);
                    }
                    finally
                    {
                        {
                            Object tempObject;
                            tempObject = Values; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); Values = tempObject as TEDBContainedCursorColumnValues;
                        }
                    }
                }
                finally
                {
                    {
                        Object tempObject;
                        tempObject = Columns; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); Columns = tempObject as TEDBMappedCursorColumns;
                    }
                }
            
				Request.StartWriting(0);

				SaveCursorState(Request, Cursor);
					
				SaveCursorRows(Request, Cursor);
				
				Request.Stream.WriteBoolean(Result);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Searches by key values with case and partial-match flags. The bookmark and row budget
		/// follow the flags, and Result is written after the rows, the same as in DoLocateRow.
		/// </summary>
		protected internal void DoFindRow(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBLocalCursor Cursor;
			int aCursorHandle;
			bool CaseInsensitive, IsPartial;
			bool Result;
			TEDBCommsMemoryStream Stream = Request.Stream;
			Exception E;
			
			try
			{
				aCursorHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
                
                TEDBContainedCursorKeyValues Values = new TEDBContainedCursorKeyValues(Cursor);
                try
                {
				    Values.Load(Request.Stream);
					
				    CaseInsensitive = Request.Stream.ReadBoolean();
				    IsPartial = Request.Stream.ReadBoolean();

				    SynchronizeCursorRow(Request, Cursor);
					
				    LoadCursorRowsToRead(Request);
					
				    Result = Cursor.Find(Values, CaseInsensitive, IsPartial);
                }
                finally
                {
                    {
                        Object tempObject;
                        tempObject = Values; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); Values = tempObject as TEDBContainedCursorKeyValues;
                    }
                }
            
				Request.StartWriting(0);

				SaveCursorState(Request, Cursor);
					
				SaveCursorRows(Request, Cursor);
				
				Request.Stream.WriteBoolean(Result);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Moves to the first row without reading a bookmark, then sends a forward batch.
		/// </summary>
		protected internal void DoFirstRow(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				LoadCursorRowsToRead(Request);
		
				Cursor.First();
				
				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);
					
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Restores the client's row before calling Next, so the step is relative to the row the
		/// client shows.
		/// </summary>
		protected internal void DoNextRow(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);
		
				Cursor.Next();
				
				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);

				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Direction 2 makes SaveCursorRows send the rows that end at the new current row instead
		/// of the rows that start from it.
		/// </summary>
		protected internal void DoPriorRow(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);
		
				Cursor.Prior();
				
				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);

				SaveCursorRows(Request, Cursor, 2);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Direction 2 gives the client the rows leading up to the last row. For example, a budget
		/// of 5 in a 100-row cursor numbered from 1 sends rows 96 to 100.
		/// </summary>
		protected internal void DoLastRow(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				LoadCursorRowsToRead(Request);
		
				Cursor.Last();
				
				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);

				SaveCursorRows(Request, Cursor, 2);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Reads the client's row buffer and bookmark, then replies with state and rows. LockIt is
		/// true, so the first row read is locked.
		/// </summary>
		protected internal void DoGetCurrentRow(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);

                // The load form depends on the client version. Below 2.07, and from 2.08 on, the
                // three-argument form is used; only clients from 2.07 up to 2.08 use the
                // one-argument form. For example, 2.06 and 2.10 use Load(stream, false, true), and
                // 2.07 uses Load(stream).
                if (this.ClientVersion < 2.07 || this.ClientVersion >= 2.08)
                    Cursor.SynchronizeRow.Load(Request.Stream, false, true);
                else
				    Cursor.SynchronizeRow.Load(Request.Stream);
				
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);
		
				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);

				SaveCursorRows(Request, Cursor, 0, true);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Locks the row the client sends. Clients at 2.04 or later send a timeout and a retry
		/// count; older clients get -1 for both.
		/// </summary>
		protected internal void DoLockRow(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				int aCursorHandle;
				TEDBCommsMemoryStream Stream;
				int Timeout;
				int Retries;
				
				Stream = Request.Stream;
								
				aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
                
                if (this.ClientVersion < 2.07 || this.ClientVersion >= 2.08)
                    Cursor.SynchronizeRow.Load(Request.Stream, false, true);
                else
				    Cursor.SynchronizeRow.Load(Request.Stream);
                
				TEDBCommsMemoryStream aStream = Request.Stream;

				if (this.FClientVersion >= 2.04)
				{
					Timeout = aStream.ReadInteger();
					Retries = aStream.ReadInteger();
				}
				else
				{
					Timeout = -1;
					Retries = -1;
				}
				
				Cursor.LockRow(Cursor.SynchronizeRow, Timeout, Retries);
                
				Request.StartWriting(0);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Loads the client's row in the same version-dependent form as DoGetCurrentRow and unlocks
		/// it. The success reply has no payload.
		/// </summary>
		protected internal void DoUnlockRow(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				int aCursorHandle;
				TEDBCommsMemoryStream Stream;
				
				Stream = Request.Stream;
								
				aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
                
                if (this.ClientVersion < 2.07 || this.ClientVersion >= 2.08)
                    Cursor.SynchronizeRow.Load(Request.Stream, false, true);
                else
				    Cursor.SynchronizeRow.Load(Request.Stream);

				Cursor.UnlockRow(Cursor.SynchronizeRow);
					
				Request.StartWriting(0);
                
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Releases every row lock held through this cursor. No row or bookmark is read.
		/// </summary>
		protected internal void DoUnlockAllRows(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				int aCursorHandle;
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream;
				
				Stream = Request.Stream;
								
				aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);

				Cursor.UnlockAllRows();
					
				Request.StartWriting(0);
                
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Fills the synchronize row with initial values for a new row and sends it back in a form
		/// chosen by client version. Before 2.05 it uses the default Save. From 2.05 up to 2.07 it
		/// uses Save(stream, true, false). From 2.07 on it uses Save(stream, true, true).
		/// </summary>
		protected internal void DoInitializeRow(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				int aCursorHandle;
				TEDBCommsMemoryStream Stream;
				
				Stream = Request.Stream;
								
				aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				Cursor.InitializeRow(Cursor.SynchronizeRow);

				Request.StartWriting(0);

                if (this.FClientVersion >= 2.05)
                {
                    if (this.ClientVersion >= 2.07)
				        Cursor.SynchronizeRow.Save(Request.Stream, true, true);
                    else
				        Cursor.SynchronizeRow.Save(Request.Stream, true, false);
                }
                else
				    Cursor.SynchronizeRow.Save(Request.Stream);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Reads the new row with Load(stream, true, true) for every client version, then the row
		/// budget. No bookmark is read. The reply holds the state and a batch of rows after the
		/// insert.
		/// </summary>
		protected internal void DoInsertRow(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				int aCursorHandle;
				TEDBCommsMemoryStream Stream;
				
				Stream = Request.Stream;
								
				aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
                
			    Cursor.SynchronizeRow.Load(Request.Stream, true, true);
				
				LoadCursorRowsToRead(Request);
				
				Cursor.Insert(Cursor.SynchronizeRow);

				Request.StartWriting(0);

				SaveCursorState(Request, Cursor);
				
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Reads the edited row, then the bookmark and row budget. The update is applied to the
		/// synchronize row after the cursor is back on the client's row.
		/// </summary>
		protected internal void DoUpdateRow(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				int aCursorHandle;
				TEDBCommsMemoryStream Stream;
				
				Stream = Request.Stream;
								
				aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
			    Cursor.SynchronizeRow.Load(Request.Stream, true, true);
				
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);
				
				Cursor.Update(Cursor.SynchronizeRow);

				Request.StartWriting(0);

				SaveCursorState(Request, Cursor);
				
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Loads the row in the version-dependent form, restores the client's position, deletes the
		/// row, and replies with state and rows.
		/// </summary>
		protected internal void DoDeleteRow(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				int aCursorHandle;
				TEDBCommsMemoryStream Stream;
				
				Stream = Request.Stream;
								
				aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
                
                if (this.ClientVersion < 2.07 || this.ClientVersion >= 2.08)
                    Cursor.SynchronizeRow.Load(Request.Stream, false, true);
                else
				    Cursor.SynchronizeRow.Load(Request.Stream);
				
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);
				
				Cursor.Delete(Cursor.SynchronizeRow);

				Request.StartWriting(0);

				SaveCursorState(Request, Cursor);
				
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Loads the row in the version-dependent form and cancels the pending edit on it. The
		/// success reply has no payload.
		/// </summary>
		protected internal void DoCancelRow(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				int aCursorHandle;
				TEDBCommsMemoryStream Stream;
				
				Stream = Request.Stream;
								
				aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
                
                if (this.ClientVersion < 2.07 || this.ClientVersion >= 2.08)
                    Cursor.SynchronizeRow.Load(Request.Stream, false, true);
                else
				    Cursor.SynchronizeRow.Load(Request.Stream);

				Cursor.Cancel(Cursor.SynchronizeRow);

				Request.StartWriting(0);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Creates a filter from the expression and flags. The reply carries the filter ID, which
		/// the client later uses to drop, activate or deactivate this filter.
		/// </summary>
		protected internal void DoCreateFilter(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBCommsMemoryStream Stream;
			int aCursorHandle;
			String FilterExpression = default(String);
			TEDBLocalCursor Cursor;
			bool LocalFilter;
			Exception E;
			
			try
			{
				Stream = Request.Stream;
				
				aCursorHandle = Stream.ReadInteger();
				
				Stream.ReadString(ref FilterExpression, false, 0);
				
				LocalFilter = Stream.ReadBoolean();
				bool CaseInsensitiveFilter = Stream.ReadBoolean();
				bool AutoActivate = Stream.ReadBoolean();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);

				int FilterID = Cursor.CreateFilter(FilterExpression, LocalFilter, CaseInsensitiveFilter, AutoActivate);
				
				Request.StartWriting(0);
				
				Request.Stream.WriteInteger(FilterID);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Changing a filter changes which rows are visible. Each filter handler therefore restores
		/// the client's row first and replies with fresh state and rows.
		/// </summary>
		protected internal void DoDropFilter(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream;
				int aCursorHandle;
				int FilterID;
				
				Stream = Request.Stream;
				
				aCursorHandle = Stream.ReadInteger();
				
				FilterID = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);
		
				Cursor.DropFilter(FilterID);
				
				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);
				
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Activates the filter by ID using the same request and reply layout as DoDropFilter.
		/// </summary>
		protected internal void DoActivateFilter(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream;
				int aCursorHandle;
				int FilterID;
				
				Stream = Request.Stream;
				
				aCursorHandle = Stream.ReadInteger();
				
				FilterID = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);
		
				Cursor.ActivateFilter(FilterID);
				
				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);
				
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Deactivates the filter by ID using the same request and reply layout as DoDropFilter.
		/// </summary>
		protected internal void DoDeactivateFilter(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream;
				int aCursorHandle;
				int FilterID;
				
				Stream = Request.Stream;
				
				aCursorHandle = Stream.ReadInteger();
				
				FilterID = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);
		
				Cursor.DeactivateFilter(FilterID);
				
				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);
				
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Reads the start key values, then the end key values, then the bookmark and row budget.
		/// Both key sets are freed in nested finally blocks before the reply is written.
		/// </summary>
		protected internal void DoSetRange(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int aCursorHandle;
			TEDBLocalCursor Cursor;
			TEDBCommsMemoryStream Stream;
			Exception E;
			
			try
			{
				Stream = Request.Stream;
				
				aCursorHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
                
                TEDBContainedCursorKeyValues StartKeyValues = new TEDBContainedCursorKeyValues(Cursor);
                try
                {
                    TEDBContainedCursorKeyValues EndKeyValues = new TEDBContainedCursorKeyValues(Cursor);
                    try
                    {
                        StartKeyValues.Load(Request.Stream);
				        EndKeyValues.Load(Request.Stream);
				
				        SynchronizeCursorRow(Request, Cursor);
				        
				        LoadCursorRowsToRead(Request);
				
				        Cursor.SetRange(StartKeyValues, EndKeyValues);
                    }
                    finally
                    {
                        {
                            Object tempObject;
                            tempObject = EndKeyValues; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); EndKeyValues = tempObject as TEDBContainedCursorKeyValues;
                        }
                    }
                }
                finally
                {
                    {
                        Object tempObject;
                        tempObject = StartKeyValues; Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref tempObject); StartKeyValues = tempObject as TEDBContainedCursorKeyValues;
                    }
                }

				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);
				
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Cancels the range after restoring the client's row, then sends fresh state and rows.
		/// </summary>
		protected internal void DoCancelRange(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				int aCursorHandle;
				TEDBCommsMemoryStream Stream;
				
				Stream = Request.Stream;
								
				aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);
		
				Cursor.CancelRange();
					
				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);
				
				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// The cursor reads its data from the request right after the handle and the mode. The
		/// bookmark and row budget follow that data.
		/// </summary>
		protected internal void DoLoadFromStream(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream;
				int aCursorHandle;
				
				Stream = Request.Stream;
				
				aCursorHandle = Stream.ReadInteger();
				
				int Mode = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				Cursor.LoadFromStream(Request.Stream, Mode);
					
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);

				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);

				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// The cursor's data is written into the reply first, followed by the state and the rows.
		/// </summary>
		protected internal void DoSaveToStream(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBLocalCursor Cursor;
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aCursorHandle = Stream.ReadInteger();
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);
				
				Request.StartWriting(0);
				
				Cursor.SaveToStream(Request.Stream, true);
				
				SaveCursorState(Request, Cursor);

				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// After the handle, reads the import settings in a fixed order: file, sheet, column list,
		/// first row, row count, file type, value separator, four format strings, decimal
		/// separator, thousand separator, currency text, trim flag and commit count. It then runs
		/// the import on the cursor and replies with the usual state and rows.
		/// </summary>
		protected internal void DoImport(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBCommsMemoryStream Stream;
			int aCursorHandle, Index;
			TEDBLocalCursor Cursor;
			String aFileName = default(String), aSheetName = default(String);
			int aColumnsCount;
			String[] aColumnNames;
			int aFirstRowIndex, aRowCountToRead;
			char aFileType, aValueSeparator;
			String aDateFormat = default(String), aTimeFormat = default(String), aDateTimeFormat = default(String), aLogicalFormat = default(String);
			char aDecimalSeparator;
			String aThousandSeparator = default(String), aCurrencyString = default(String);
			bool aTrimValueWhiteSpace;
			int aCommitCount;
			TEDBCommsMemoryStream aStream_;
			Exception E;
			
			try
			{
				aStream_ = Request.Stream;
				
				aCursorHandle = aStream_.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				Stream = Request.Stream;
				
				Stream.ReadString(ref aFileName, false, 0);
				Stream.ReadString(ref aSheetName, false, 0);
				
				aColumnsCount = Stream.ReadInteger();
				
				// A negative column count is clamped to an empty array, so no names are read.
				aColumnNames = new String[aColumnsCount < 0 ? 0 : aColumnsCount];
				for (Index = 0; Index < aColumnsCount; Index++)
				{
					Stream.ReadString(ref aColumnNames[Index], false, 0);
				}
				
				aFirstRowIndex = Stream.ReadInteger();
				
				aRowCountToRead = Stream.ReadInteger();
				
				aFileType = Stream.ReadChar();
				
				aValueSeparator = Stream.ReadChar();
				
				Stream.ReadString(ref aDateFormat, false, 0);
				
				Stream.ReadString(ref aTimeFormat, false, 0);
				
				Stream.ReadString(ref aDateTimeFormat, false, 0);
				
				Stream.ReadString(ref aLogicalFormat, false, 0);
				
				aDecimalSeparator = Stream.ReadChar();
				
				Stream.ReadString(ref aThousandSeparator, false, 0);
				
				Stream.ReadString(ref aCurrencyString, false, 0);
				
				aTrimValueWhiteSpace = Stream.ReadBoolean();
				
				aCommitCount = Stream.ReadInteger();

				Cursor.Import(aFileName, aSheetName, aColumnNames, aFirstRowIndex, aRowCountToRead, aFileType, aValueSeparator, aDateFormat, aTimeFormat, aDateTimeFormat, aLogicalFormat, aDecimalSeparator, aThousandSeparator, aCurrencyString, aTrimValueWhiteSpace, aCommitCount);
				
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);

				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);

				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Uses the same request layout as DoImport and passes the settings to Export.
		/// </summary>
		protected internal void DoExport(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBCommsMemoryStream Stream;
			int aCursorHandle, Index;
			TEDBLocalCursor Cursor;
			String aFileName = default(String), aSheetName = default(String);
			int aColumnsCount;
			String[] aColumnNames;
			int aFirstRowIndex, aRowCountToRead;
			char aFileType, aValueSeparator;
			String aDateFormat = default(String), aTimeFormat = default(String), aDateTimeFormat = default(String), aLogicalFormat = default(String);
			char aDecimalSeparator;
			String aThousandSeparator = default(String), aCurrencyString = default(String);
			bool aTrimValueWhiteSpace;
			int aCommitCount;
			TEDBCommsMemoryStream aStream_;
			Exception E;
			
			try
			{
				aStream_ = Request.Stream;
				
				aCursorHandle = aStream_.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aCursorHandle));

				Cursor = this.FindCursor(Request, SessionManager, aCursorHandle);
				
				Stream = Request.Stream;
				
				Stream.ReadString(ref aFileName, false, 0);
				
				Stream.ReadString(ref aSheetName, false, 0);
				
				aColumnsCount = Stream.ReadInteger();
				
				aColumnNames = new String[aColumnsCount < 0 ? 0 : aColumnsCount];
				for (Index = 0; Index < aColumnsCount; Index++)
				{
					Stream.ReadString(ref aColumnNames[Index], false, 0);
				}
				
				aFirstRowIndex = Stream.ReadInteger();
				
				aRowCountToRead = Stream.ReadInteger();
				
				aFileType = Stream.ReadChar();
				
				aValueSeparator = Stream.ReadChar();
				
				Stream.ReadString(ref aDateFormat, false, 0);
				
				Stream.ReadString(ref aTimeFormat, false, 0);
				
				Stream.ReadString(ref aDateTimeFormat, false, 0);
				
				Stream.ReadString(ref aLogicalFormat, false, 0);
				
				aDecimalSeparator = Stream.ReadChar();
				
				Stream.ReadString(ref aThousandSeparator, false, 0);
				
				Stream.ReadString(ref aCurrencyString, false, 0);
				
				aTrimValueWhiteSpace = Stream.ReadBoolean();
				
				aCommitCount = Stream.ReadInteger();

				Cursor.Export(aFileName, aSheetName, aColumnNames, aFirstRowIndex, aRowCountToRead, aFileType, aValueSeparator, aDateFormat, aTimeFormat, aDateTimeFormat, aLogicalFormat, aDecimalSeparator, aThousandSeparator, aCurrencyString, aTrimValueWhiteSpace, aCommitCount);
				
				SynchronizeCursorRow(Request, Cursor);
				
				LoadCursorRowsToRead(Request);

				Request.StartWriting(0);
				
				SaveCursorState(Request, Cursor);

				SaveCursorRows(Request, Cursor);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Opens a store and returns its handle, which the following file requests use.
		/// </summary>
		protected internal void DoOpenStore(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBCommsMemoryStream Stream;
			String StoreName = default(String);
			TEDBLockType LockType;
			TEDBStoreManager StoreManager;
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				Stream.ReadString(ref StoreName, false, 0);
				LockType = (TEDBLockType) Stream.ReadByte();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, StoreName);

				StoreManager = ((TEDBLocalSessionManager) SessionManager).OpenStore(StoreName, LockType, false);
				
				Request.StartWriting(0);
				
				Request.Stream.WriteInteger(StoreManager.Handle);
					
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Closes the store found by handle and replies with an empty success.
		/// </summary>
		protected internal void DoCloseStore(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			int aStoreHandle;
			TEDBStoreManager StoreManager;
			Exception E;
			
			try
			{
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				aStoreHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aStoreHandle));

				StoreManager = this.FindStoreManager(Request, SessionManager, aStoreHandle);
				
				StoreManager.Close(false);
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Refreshes the store's file list with the client's mask and saves the list into the
		/// reply.
		/// </summary>
		protected internal void DoListFiles(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBStoreManager StoreManager;
			TEDBCommsMemoryStream Stream;
			int aStoreHandle;
			Exception E;
			String Mask = default(String);

			try
			{
				Stream = Request.Stream;
				
				aStoreHandle = Stream.ReadInteger();
				
				Stream.ReadString(ref Mask, false, 0);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aStoreHandle));

				StoreManager = this.FindStoreManager(Request, SessionManager, aStoreHandle);
				
				StoreManager.RefreshFiles(Mask);
				
				Request.StartWriting(0);
				
				StoreManager.FilesList.Save(Request.Stream);
					
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Starts reading a file and returns its size as a 64-bit integer. DoReadFile then fetches
		/// the data in chunks.
		/// </summary>
		protected internal void DoBeginReadFile(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBCommsMemoryStream Stream;
			int aStoreHandle;
			TEDBStoreManager StoreManager;
			long FileSize;
			String FileName = default(String);
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aStoreHandle = Stream.ReadInteger();
								
				Stream.ReadString(ref FileName, false, 0);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aStoreHandle));

				StoreManager = this.FindStoreManager(Request, SessionManager, aStoreHandle);
				
				FileSize = StoreManager.BeginReadFile(FileName);
				
				Request.StartWriting(0);
				
				Request.Stream.WriteLargeInt(FileSize);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Reads up to Count bytes straight into the reply without an extra buffer. A 4-byte count
		/// slot is written and the stream grows by Count. ReadFile writes after the slot, and then
		/// the slot is patched with the real count and the unused tail is cut off.
		/// </summary>
		protected internal void DoReadFile(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBCommsMemoryStream Stream;
				int aStoreHandle;
				int Count, RetCount, RestorePosition;
				
				TEDBCommsMemoryStream Stream_ = Request.Stream;
				
				aStoreHandle = Stream_.ReadInteger();
				
				Count = Stream_.ReadInteger();
			
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aStoreHandle));

				TEDBStoreManager StoreManager = this.FindStoreManager(Request, SessionManager, aStoreHandle);
				
				Request.StartWriting(0);
				
                Stream = Request.Stream;
                RetCount = 0;
                // Remembers where the count slot starts, so it can be overwritten once ReadFile
                // has reported the real count.
                RestorePosition = Stream.Position;
				Stream.WriteInteger(RetCount);
                Stream.Size = Stream.Size + Count;

				RetCount = StoreManager.ReadFile(Request.Stream, Count);
                Stream.Position = RestorePosition;
                Stream.WriteInteger(RetCount);
                // For example, with Count 8192 and 3000 bytes left, the size first grows by 8192.
                // ReadFile returns 3000, the slot becomes 3000, and the size drops by 5192,
                // leaving the position at the new end.
                Stream.Size = Stream.Size - Count + RetCount;
                Stream.Position = (int) (Stream.Size);
                
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Cancels the store's current file read and replies with an empty success.
		/// </summary>
		protected internal void DoCancelReadFile(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				int aStoreHandle;
				TEDBStoreManager StoreManager;
				TEDBCommsMemoryStream Stream;
				
				Stream = Request.Stream;
				
				aStoreHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aStoreHandle));

				StoreManager = this.FindStoreManager(Request, SessionManager, aStoreHandle);
				
				StoreManager.CancelReadFile();
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Ends the store's current file read and replies with an empty success.
		/// </summary>
		protected internal void DoEndReadFile(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				int aStoreHandle;
				TEDBStoreManager StoreManager;
				TEDBCommsMemoryStream Stream;
				
				Stream = Request.Stream;
				
				aStoreHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aStoreHandle));

				StoreManager = this.FindStoreManager(Request, SessionManager, aStoreHandle);
				
				StoreManager.EndReadFile();
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Starts writing the named file in the store. The data arrives later through DoWriteFile.
		/// </summary>
		protected internal void DoBeginWriteFile(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBCommsMemoryStream Stream;
			int aStoreHandle;
			TEDBStoreManager StoreManager;
			String FileName = default(String);
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aStoreHandle = Stream.ReadInteger();
								
				Stream.ReadString(ref FileName, false, 0);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aStoreHandle));

				StoreManager = this.FindStoreManager(Request, SessionManager, aStoreHandle);
				
				StoreManager.BeginWriteFile(FileName);
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// The data bytes follow the count in the request and are consumed by WriteFile. The reply
		/// returns how many bytes were written.
		/// </summary>
		protected internal void DoWriteFile(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				TEDBCommsMemoryStream Stream = Request.Stream;
				
				int aStoreHandle = Stream.ReadInteger();
				int Count = Stream.ReadInteger();
			
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aStoreHandle));

				TEDBStoreManager StoreManager = this.FindStoreManager(Request, SessionManager, aStoreHandle);
				
				int RetCount = StoreManager.WriteFile(Request.Stream, Count);
				
				Request.StartWriting(0);
				
				Request.Stream.WriteInteger(RetCount);
                
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Cancels the store's current file write and replies with an empty success.
		/// </summary>
		protected internal void DoCancelWriteFile(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				int aStoreHandle;
				TEDBStoreManager StoreManager;
				TEDBCommsMemoryStream Stream;
				
				Stream = Request.Stream;
				
				aStoreHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aStoreHandle));

				StoreManager = this.FindStoreManager(Request, SessionManager, aStoreHandle);
				
				StoreManager.CancelWriteFile();
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Ends the store's current file write and replies with an empty success.
		/// </summary>
		protected internal void DoEndWriteFile(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			try
			{
				int aStoreHandle;
				TEDBStoreManager StoreManager;
				TEDBCommsMemoryStream Stream;
				
				Stream = Request.Stream;
				
				aStoreHandle = Stream.ReadInteger();
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aStoreHandle));

				StoreManager = this.FindStoreManager(Request, SessionManager, aStoreHandle);
				
				StoreManager.EndWriteFile();
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				Exception E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Copies a store file from the existing name to the new name, both read after the handle.
		/// </summary>
		protected internal void DoCopyFile(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBCommsMemoryStream Stream;
			int aStoreHandle;
			TEDBStoreManager StoreManager;
			String ExistingFileName = default(String);
			String NewFileName = default(String);
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aStoreHandle = Stream.ReadInteger();
								
				Stream.ReadString(ref ExistingFileName, false, 0);
				
				Stream.ReadString(ref NewFileName, false, 0);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aStoreHandle));

				StoreManager = this.FindStoreManager(Request, SessionManager, aStoreHandle);
				
				StoreManager.CopyFile(ExistingFileName, NewFileName);
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Renames a store file from the existing name to the new name, both read after the handle.
		/// </summary>
		protected internal void DoRenameFile(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBCommsMemoryStream Stream;
			int aStoreHandle;
			TEDBStoreManager StoreManager;
			String ExistingFileName = default(String);
			String NewFileName = default(String);
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aStoreHandle = Stream.ReadInteger();
								
				Stream.ReadString(ref ExistingFileName, false, 0);
				
				Stream.ReadString(ref NewFileName, false, 0);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aStoreHandle));

				StoreManager = this.FindStoreManager(Request, SessionManager, aStoreHandle);
				
				StoreManager.RenameFile(ExistingFileName, NewFileName);
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Deletes the named file from the store found by handle.
		/// </summary>
		protected internal void DoDeleteFile(TEDBCommsRequest Request, TEDBServerUserSessionManager SessionManager)
		{
			TEDBCommsMemoryStream Stream;
			int aStoreHandle;
			TEDBStoreManager StoreManager;
			String FileName = default(String);
			Exception E;

			try
			{
				Stream = Request.Stream;
				
				aStoreHandle = Stream.ReadInteger();
								
				Stream.ReadString(ref FileName, false, 0);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, edbstring.IntToString(aStoreHandle));

				StoreManager = this.FindStoreManager(Request, SessionManager, aStoreHandle);
				
				StoreManager.DeleteFile(FileName);
				
				Request.StartWriting(0);
				
				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Runs a custom server procedure. The shared FServerProcedure is reinitialized with the
		/// name and this thread, loaded with the parameter values, handed to the engine manager's
		/// procedure event, and its output parameters are written back.
		/// </summary>
		protected internal void DoUserRequest(TEDBCommsRequest Request)
		{
			Exception E;
			String aProcedureName = default(String);

			try
			{
				Request.Stream.ReadString(ref aProcedureName, false, 0);
				
				if (FEngineManager.Tracing)
					FCommsManager.TraceRequest(Request, aProcedureName);

				FServerProcedure.Initialize(aProcedureName, this);
				
				FServerProcedure.ParamValues.Load(Request.Stream);
				
				FEngineManager.DoServerEngineManagerProcedureEvent(FServerProcedure);

				Request.StartWriting(0);
				
				FServerProcedure.ParamValues.SaveOutputParams(Request.Stream);

				Request.FinishWriting();
			}
			catch (Exception E_)
			{
				E = E_;
				HandleException(Request, E);
			}
		}
		
		/// <summary>
		/// Forces edbserver's static constructor to run before this class is first used.
		/// </summary>
		static TEDBServerThread()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbserver).TypeHandle);
		}
	}
}
