namespace edbsocket
{
	using System;

	/// <summary>
	/// Service
	/// </summary>
	[Borland.Delphi.TUnitName("edbsocket")]
	public class TEDBServerClientThread : edbcommon.TEDBThread
	{
		internal TEDBServerClientSocketWrapper FClientSocketWrapper;
		internal TEDBServerSocketWrapper FServerSocketWrapper;
		internal edbcommon.TEDBEvent FEvent;
		internal bool FKeepInCache;

		/// <summary>
		/// Perform HandleEvent.
		/// </summary>
		/// <param name="Sender">A Object value.</param>
		/// <param name="Socket">A TEDBSocketWrapper value.</param>
		/// <param name="SocketEvent">A TEDBSocketEvent value.</param>
		internal void HandleEvent(object Sender, TEDBSocketWrapper Socket, TEDBSocketEvent SocketEvent)
		{
			Event(SocketEvent);
		}

		/// <summary>
		/// Perform HandleError.
		/// </summary>
		/// <param name="Sender">A Object value.</param>
		/// <param name="Socket">A TEDBSocketWrapper value.</param>
		/// <param name="Error">A TEDBSocketError value.</param>
		/// <param name="ErrorCode">A Int32 value.</param>
		internal void HandleError(object Sender, TEDBSocketWrapper Socket, TEDBSocketError Error, ref int ErrorCode)
		{
			this.Error(Error, ref ErrorCode);
		}

		/// <summary>
		/// When the thread terminates, removes it from the server socket wrapper's list of active threads (FActiveThreads).
		/// </summary>
		protected internal override void DoTerminate()
		{
			base.DoTerminate();
			if (FServerSocketWrapper != null)
			{
				FServerSocketWrapper.RemoveThread(this);
			}
		}

		/// <summary>
		/// Perform Execute.
		/// </summary>
		protected internal override void Execute()
		{
			FServerSocketWrapper.ThreadStart(this);
			try
			{
				// Each pass serves one client. The loop repeats while the thread is kept cached
				// and has not been terminated, waiting on FEvent in between.
				do
				{
					if (StartConnect())
					{
						ClientExecute();
					}
				}
				while (!EndConnect());
			}
			catch (Exception)
			{
				// After an unhandled exception the thread is dropped from the cache rather than
				// reused.
				KeepInCache = false;
			}
			finally
			{
				FServerSocketWrapper.ThreadEnd(this);
			}
		}

		/// <summary>
		/// Perform ClientExecute.
		/// </summary>
		protected internal virtual void ClientExecute()
		{
		}

		/// <summary>
		/// Perform Event.
		/// </summary>
		/// <param name="SocketEvent">A TEDBSocketEvent value.</param>
		protected internal virtual void Event(TEDBSocketEvent SocketEvent)
		{
			FServerSocketWrapper.ClientEvent(this, ClientSocketWrapper, SocketEvent);
		}

		/// <summary>
		/// Perform Error.
		/// </summary>
		/// <param name="Error">A TEDBSocketError value.</param>
		/// <param name="ErrorCode">A Int32 value.</param>
		protected internal virtual void Error(TEDBSocketError Error, ref int ErrorCode)
		{
			FServerSocketWrapper.ClientError(this, ClientSocketWrapper, Error, ref ErrorCode);
		}

		/// <summary>
		/// Perform ReActivate.
		/// </summary>
		/// <param name="ASocketWrapper">A TEDBServerClientSocketWrapper value.</param>
		protected internal void ReActivate(TEDBServerClientSocketWrapper ASocketWrapper)
		{
			FClientSocketWrapper = ASocketWrapper;
			if (FClientSocketWrapper != null)
			{
				FServerSocketWrapper = FClientSocketWrapper.ServerSocketWrapper;
				FServerSocketWrapper.AddThread(this);
				FClientSocketWrapper.set_OnSocketEvent(new TEDBSocketEventEvent(HandleEvent));
				FClientSocketWrapper.set_OnErrorEvent(new TEDBSocketErrorEvent(HandleError));
				FEvent.Signal();
			}
		}

		/// <summary>
		/// Perform StartConnect.
		/// </summary>
		protected internal bool StartConnect()
		{
			// Waits with the largest timeout value for the next client or for a wake-up from
			// Disconnect. The event is reset by hand so the next wait blocks again. A false result
			// means the thread was terminated and the client must be skipped.
			FEvent.WaitFor(UInt32.MaxValue);
			FEvent.Reset();
			return !Terminated;
		}

		/// <summary>
		/// Perform EndConnect.
		/// </summary>
		protected internal bool EndConnect()
		{
			bool Result;
			Object clientSocketWrapper = FClientSocketWrapper;
			// The finished client's wrapper is freed and set to null here; a null wrapper is what
			// marks this thread as idle for GetServerThread.
			edbcommon.Units.edbcommon.FreeAndNil(ref clientSocketWrapper);
			FClientSocketWrapper = clientSocketWrapper as TEDBServerClientSocketWrapper;
			Result = Terminated || !KeepInCache;
			return Result;
		}

		/// <summary>
		/// Constructor Create
		/// 
		/// Creates the thread suspended and set to free on terminate, creates FEvent (used to wake the thread for a new client connection), attaches the client socket wrapper and resumes the thread unless CreateSuspended is set.
		/// </summary>
		/// <param name="CreateSuspended">A Boolean value.</param>
		/// <param name="ASocketWrapper">A TEDBServerClientSocketWrapper value.</param>
		public TEDBServerClientThread(bool CreateSuspended, TEDBServerClientSocketWrapper ASocketWrapper)
			: base(true)
		{
			// The base is always created suspended so FEvent exists and the thread is registered
			// before Execute can run. The thread frees itself on termination unless Disconnect
			// turns that off.
			FreeOnTerminate = true;
			FEvent = new edbcommon.TEDBEvent();
			ReActivate(ASocketWrapper);
			if (!CreateSuspended)
			{
				Resume();
			}
		}

		/// <summary>
		/// Destructor Destroy.
		/// </summary>
		public override void Dispose()
		{
			// Frees any remaining client wrapper and the wake event exactly once.
			if (!Disposed_)
			{
				Object clientSocket = FClientSocketWrapper;
				edbcommon.Units.edbcommon.FreeAndNil(ref clientSocket);
				FClientSocketWrapper = clientSocket as TEDBServerClientSocketWrapper;
				Object wakeEvent = FEvent;
				edbcommon.Units.edbcommon.FreeAndNil(ref wakeEvent);
				FEvent = wakeEvent as edbcommon.TEDBEvent;
				base.Dispose();
				Disposed_ = true ;
			}
		}

		/// <summary>
		/// ClientSocketWrapper of the TEDBServerClientThread instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TEDBServerClientSocketWrapper ClientSocketWrapper
		{
			get
			{
				TEDBServerClientSocketWrapper Result;
				Result = FClientSocketWrapper;
				return Result;
			}
		}

		/// <summary>
		/// ServerSocketWrapper of the TEDBServerClientThread instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TEDBServerSocketWrapper ServerSocketWrapper
		{
			get
			{
				TEDBServerSocketWrapper Result;
				Result = FServerSocketWrapper;
				return Result;
			}
		}

		/// <summary>
		/// KeepInCache of the TEDBServerClientThread instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool KeepInCache
		{
			get
			{
				bool Result;
				Result = FKeepInCache;
				return Result;
			}
			set
			{
				FKeepInCache = value;
			}
		}

		static TEDBServerClientThread()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbsocket.Units.edbsocket).TypeHandle);
		}


		/// <summary>
		/// Class TypeInfo.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class TEDBServerClientThreadClass : edbcommon.TEDBThread.co
		{

			#region Refs
			public static TEDBServerClientThreadClass Instance;
			#endregion

			#region Constructors
			public TEDBServerClientThreadClass()
			{
				FInstanceTypeHandle = typeof(TEDBServerClientThread).TypeHandle;
				FClassParent = edbcommon.TEDBThread.co.vb;
			}
			#endregion

			#region Methods
			public virtual object Create(bool CreateSuspended, TEDBServerClientSocketWrapper ASocketWrapper)
			{
				return new TEDBServerClientThread(CreateSuspended, ASocketWrapper);
			}
			#endregion

			static TEDBServerClientThreadClass()
			{
				Instance = new edbsocket.TEDBServerClientThread.TEDBServerClientThreadClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbsocket.TEDBServerClientThread).TypeHandle);
			}
		}
	}
}
