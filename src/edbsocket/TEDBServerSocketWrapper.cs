namespace edbsocket
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Net.Sockets;

	/// <summary>
	/// Service
	/// </summary>
	[Borland.Delphi.TUnitName("edbsocket")]
	public class TEDBServerSocketWrapper : TEDBSocketWrapper
	{
		internal int FThreadCacheSize;
		internal TEDBServerClientSocketWrapper[] FConnections;
		internal int FNumConnections;
		internal int FConnectionsCapacity;
		internal TEDBServerClientThread[] FActiveThreads;
		internal int FNumActiveThreads;
		internal int FActiveThreadsCapacity;
		internal edbcommon.TEDBCriticalSection FListSection;
		internal TEDBServerAcceptThread FDataServerAcceptThread;
		internal TEDBGetSocketWrapperEvent FOnGetSocketWrapper;
		internal TEDBGetThreadEvent FOnGetThread;
		internal TEDBThreadNotifyEvent FOnThreadStart;
		internal TEDBThreadNotifyEvent FOnThreadEnd;
		internal TEDBSocketNotifyEvent FOnClientConnect;
		internal TEDBSocketNotifyEvent FOnClientDisconnect;
		internal TEDBSocketErrorEvent FOnClientError;

		/// <summary>
		/// Perform SetConnectionsCapacity.
		/// </summary>
		/// <param name="Value">A Int32 value.</param>
		internal void SetConnectionsCapacity(int Value)
		{
			// Capacity grows in blocks of 64 by way of BlockOffset, so adding one connection at a
			// time reallocates only when a block boundary is crossed. A smaller value is ignored,
			// so the array never shrinks.
			Value = edbcommon.Units.edbcommon.BlockOffset(Value, 64);
			if (Value > FConnectionsCapacity)
			{
				TEDBServerSocketWrapper owner = this;
				TEDBServerClientSocketWrapper[] oldItems = owner.FConnections;
				TEDBServerClientSocketWrapper[] newItems;
				// The array is sized to the rounded capacity rather than the connection count;
				// slots from FNumConnections up to the capacity stay null.
				newItems = new TEDBServerClientSocketWrapper[Value >= 0 ? Value : 0];
				TEDBServerClientSocketWrapper[] target = newItems;
				if (Value > 0 && oldItems != null)
				{
					int count = oldItems.Length;
					if (count > Value)
					{
						count = Value;
					}
					if (count > 0)
					{
						Array.Copy((Array)oldItems, (Array)target, count);
					}
				}
				owner.FConnections = newItems;
				FConnectionsCapacity = Value;
			}
		}

		/// <summary>
		/// Perform SetActiveThreadsCapacity.
		/// </summary>
		/// <param name="Value">A Int32 value.</param>
		internal void SetActiveThreadsCapacity(int Value)
		{
			// Same block-of-64 growth rule as the connection array. The thread array never shrinks
			// either, so shortening the list leaves the spare slots allocated.
			Value = edbcommon.Units.edbcommon.BlockOffset(Value, 64);
			if (Value > FActiveThreadsCapacity)
			{
				TEDBServerSocketWrapper owner = this;
				TEDBServerClientThread[] oldItems = owner.FActiveThreads;
				TEDBServerClientThread[] newItems;
				newItems = new TEDBServerClientThread[Value >= 0 ? Value : 0];
				TEDBServerClientThread[] target = newItems;
				if (Value > 0 && oldItems != null)
				{
					int count = oldItems.Length;
					if (count > Value)
					{
						count = Value;
					}
					if (count > 0)
					{
						Array.Copy((Array)oldItems, (Array)target, count);
					}
				}
				owner.FActiveThreads = newItems;
				FActiveThreadsCapacity = Value;
			}
		}

		/// <summary>
		/// Perform FindClient.
		/// </summary>
		/// <param name="AClient">A TEDBServerClientSocketWrapper value.</param>
		internal int FindClient(TEDBServerClientSocketWrapper AClient)
		{
			// Linear search over only the first FNumConnections slots, so the spare capacity
			// beyond them is never read. It returns -1 when the list is empty or the client is
			// absent. Callers hold FListSection.
			int Index,Index2;
			int Result = -1;
			int first = 0;
			Index2 = FNumConnections - 1;
			Index = first;
			if (Index2 >= Index)
			{
				Index2++;
				do
				{
					if (object.Equals(FConnections[Index],AClient))
					{
						Result = Index;
						break;
					}
					Index++;
				}
				while (Index != Index2);
			}
			return Result;
		}

		/// <summary>
		/// Perform AddClient.
		/// </summary>
		/// <param name="AClient">A TEDBServerClientSocketWrapper value.</param>
		internal void AddClient(TEDBServerClientSocketWrapper AClient)
		{
			FListSection.Enter();
			try
			{
				// A client already in the list is not added again, so a repeated add leaves the
				// count unchanged.
				if (FindClient(AClient) == -1)
				{
					// The count is raised before capacity is ensured, so the new last index,
					// FNumConnections - 1, is always inside the array.
					FNumConnections++;
					SetConnectionsCapacity(FNumConnections);
					FConnections[FNumConnections - 1] = AClient;
				}
			}
			finally
			{
				FListSection.Leave();
			}
		}

		/// <summary>
		/// Perform DeleteClient.
		/// </summary>
		/// <param name="DeletePos">A Int32 value.</param>
		internal void DeleteClient(int DeletePos)
		{
			if (DeletePos < FNumConnections - 1)
			{
				Array.Copy((Array)FConnections, DeletePos + 1, (Array)FConnections, DeletePos, FNumConnections - (DeletePos + 1));
			}
			// Clearing the vacated last slot keeps every slot at or beyond the count null.
			FConnections[FNumConnections - 1] = null;
			FNumConnections--;
		}

		/// <summary>
		/// Perform RemoveClient.
		/// </summary>
		/// <param name="AClient">A TEDBServerClientSocketWrapper value.</param>
		internal void RemoveClient(TEDBServerClientSocketWrapper AClient)
		{
			FListSection.Enter();
			try
			{
				int index = FindClient(AClient);
				if (index != -1)
				{
					DeleteClient(index);
				}
			}
			finally
			{
				FListSection.Leave();
			}
		}

		/// <summary>
		/// Perform FindThread.
		/// </summary>
		/// <param name="AThread">A TEDBServerClientThread value.</param>
		internal int FindThread(TEDBServerClientThread AThread)
		{
			// Same bounded linear search as FindClient, over the first FNumActiveThreads slots.
			// Callers hold FListSection.
			int Index,Index2;
			int Result = -1;
			int first = 0;
			Index2 = FNumActiveThreads - 1;
			Index = first;
			if (Index2 >= Index)
			{
				Index2++;
				do
				{
					if (object.Equals(FActiveThreads[Index],AThread))
					{
						Result = Index;
						break;
					}
					Index++;
				}
				while (Index != Index2);
			}
			return Result;
		}

		/// <summary>
		/// Perform AddThread.
		/// </summary>
		/// <param name="AThread">A TEDBServerClientThread value.</param>
		internal void AddThread(TEDBServerClientThread AThread)
		{
			FListSection.Enter();
			try
			{
				if (FindThread(AThread) == -1)
				{
					FNumActiveThreads++;
					SetActiveThreadsCapacity(FNumActiveThreads);
					FActiveThreads[FNumActiveThreads - 1] = AThread;
					// Only the first FThreadCacheSize threads to register are marked to stay
					// cached. For example, with a cache size of 2, the third thread is left with
					// KeepInCache false and exits after its client ends. The flag is only ever set
					// here, never cleared.
					if (FNumActiveThreads <= FThreadCacheSize)
					{
						AThread.KeepInCache = true;
					}
				}
			}
			finally
			{
				FListSection.Leave();
			}
		}

		/// <summary>
		/// Perform DeleteThread.
		/// </summary>
		/// <param name="DeletePos">A Int32 value.</param>
		internal void DeleteThread(int DeletePos)
		{
			if (DeletePos < FNumActiveThreads - 1)
			{
				Array.Copy((Array)FActiveThreads, DeletePos + 1, (Array)FActiveThreads, DeletePos, FNumActiveThreads - (DeletePos + 1));
			}
			FActiveThreads[FNumActiveThreads - 1] = null;
			FNumActiveThreads--;
		}

		/// <summary>
		/// Perform RemoveThread.
		/// </summary>
		/// <param name="AThread">A TEDBServerClientThread value.</param>
		internal void RemoveThread(TEDBServerClientThread AThread)
		{
			FListSection.Enter();
			try
			{
				int index = FindThread(AThread);
				if (index != -1)
				{
					DeleteThread(index);
				}
			}
			finally
			{
				FListSection.Leave();
			}
		}

		/// <summary>
		/// Raised by an asynchronous event, SocketEvent, that occurs on the client socket, SocketWrapper.
		/// </summary>
		/// <param name="Sender">The event sender.</param>
		/// <param name="SocketWrapper">Identifies the client socket.</param>
		/// <param name="SocketEvent">Identifies the event.</param>
		internal void ClientEvent(object Sender, TEDBSocketWrapper SocketWrapper, TEDBSocketEvent SocketEvent)
		{
			switch (SocketEvent)
			{
				case TEDBSocketEvent.seConnect:
					ClientConnect(SocketWrapper);
					break;
				case TEDBSocketEvent.seDisconnect:
					ClientDisconnect(SocketWrapper);
					break;
			}
		}

		/// <summary>
		/// Raised by an error that occurs on the client socket, SocketWrapper.
		/// </summary>
		/// <param name="Sender">The event sender.</param>
		/// <param name="SocketWrapper">Identifies the client socket.</param>
		/// <param name="Error">Identifies the socket error.</param>
		/// <param name="ErrorCode">Identifies the socket error code.</param>
		internal void ClientError(object Sender, TEDBSocketWrapper SocketWrapper, TEDBSocketError Error, ref int ErrorCode)
		{
			ClientErrorEvent(SocketWrapper, Error, ref ErrorCode);
		}

		/// <summary>
		/// Perform GetActiveThreads.
		/// </summary>
		internal int GetActiveThreads()
		{
			// A thread counts as active while it holds a client wrapper. The idle count below
			// covers the threads whose wrapper is null.
			int Result;
			FListSection.Enter();
			try
			{
				int index;
				int limit;
				int count = 0;
				limit = FNumActiveThreads - 1;
				index = count;
				if (limit >= index)
				{
					limit++;
					do
					{
						if (FActiveThreads[index].ClientSocketWrapper != null)
						{
							count++;
						}
						index++;
					}
					while (index != limit);
				}
				Result = count;
			}
			finally
			{
				FListSection.Leave();
			}
			return Result;
		}

		/// <summary>
		/// Perform GetConnections.
		/// </summary>
		/// <param name="Index">A Int32 value.</param>
		internal TEDBSocketWrapper GetConnections(int Index)
		{
			TEDBSocketWrapper Result;
			// This is read without FListSection, so the index is not checked against
			// FNumConnections; a slot beyond the count returns null.
			Result = FConnections[Index];
			return Result;
		}

		/// <summary>
		/// Perform GetIdleThreads.
		/// </summary>
		internal int GetIdleThreads()
		{
			int Result;
			FListSection.Enter();
			try
			{
				int index;
				int limit;
				int count = 0;
				limit = FNumActiveThreads - 1;
				index = count;
				if (limit >= index)
				{
					limit++;
					do
					{
						if (FActiveThreads[index].ClientSocketWrapper == null)
						{
							count++;
						}
						index++;
					}
					while (index != limit);
				}
				Result = count;
			}
			finally
			{
				FListSection.Leave();
			}
			return Result;
		}

		/// <summary>
		/// Perform DoCreateThread.
		/// </summary>
		/// <param name="ClientSocket">A TEDBServerClientSocketWrapper value.</param>
		protected internal virtual TEDBServerClientThread DoCreateThread(TEDBServerClientSocketWrapper ClientSocket)
		{
			TEDBServerClientThread Result;
			Result = new TEDBServerClientThread(false, ClientSocket);
			return Result;
		}

		/// <summary>
		/// Perform Listen.
		/// </summary>
		/// <param name="Name">A String value.</param>
		/// <param name="Address">A String value.</param>
		/// <param name="Service">A String value.</param>
		/// <param name="Port">A UInt16 value.</param>
		protected internal void Listen(ref String Name, ref String Address, ref String Service, UInt16 Port)
		{
			// This calls the non-ref Listen overload, presumably inherited. The accept thread is
			// started only if that call left the socket connected.
			Listen(Name, Address, Service, Port);
			if (FConnected)
			{
				FDataServerAcceptThread = new TEDBServerAcceptThread(false, this);
			}
		}

		/// <summary>
		/// Perform SetThreadCacheSize.
		/// </summary>
		/// <param name="Value">A Int32 value.</param>
		protected internal void SetThreadCacheSize(int Value)
		{
			// Equal values return at once. Otherwise cachedCount is the smaller of the old and new
			// sizes. For example, going from 5 to 2 marks only the first 2 threads to stay cached,
			// while going from 2 to 5 still marks only the first 2.
			if (Value != FThreadCacheSize)
			{
				int index;
				int limit;
				int cachedCount;
				if (Value < FThreadCacheSize)
				{
					cachedCount = Value;
				}
				else
				{
					cachedCount = FThreadCacheSize;
				}
				FThreadCacheSize = Value;
				FListSection.Enter();
				try
				{
					int first = 0;
					limit = FNumActiveThreads - 1;
					index = first;
					if (limit >= index)
					{
						limit++;
						do
						{
							// Index order decides which threads stay cached: the earliest list
							// entries keep the flag.
							FActiveThreads[index].KeepInCache = index < cachedCount;
							index++;
						}
						while (index != limit);
					}
				}
				finally
				{
					FListSection.Leave();
				}
			}
		}

		/// <summary>
		/// Perform ThreadEnd.
		/// </summary>
		/// <param name="AThread">A TEDBServerClientThread value.</param>
		protected internal virtual void ThreadEnd(TEDBServerClientThread AThread)
		{
			if (FOnThreadEnd != null)
			{
				FOnThreadEnd(this, AThread);
			}
		}

		/// <summary>
		/// Perform ThreadStart.
		/// </summary>
		/// <param name="AThread">A TEDBServerClientThread value.</param>
		protected internal virtual void ThreadStart(TEDBServerClientThread AThread)
		{
			if (FOnThreadStart != null)
			{
				FOnThreadStart(this, AThread);
			}
		}

		/// <summary>
		/// Perform GetClientSocket.
		/// </summary>
		/// <param name="Socket">A Socket value.</param>
		protected internal virtual TEDBServerClientSocketWrapper GetClientSocket(Socket Socket)
		{
			TEDBServerClientSocketWrapper Result = null;
			// The handler may supply its own wrapper through the ref argument. If it leaves the
			// value null, a default wrapper bound to this server is created.
			if (FOnGetSocketWrapper != null)
			{
				FOnGetSocketWrapper(this, Socket, ref Result);
			}
			if (Result == null)
			{
				Result = new TEDBServerClientSocketWrapper(Socket, this);
			}
			return Result;
		}

		/// <summary>
		/// Perform GetServerThread.
		/// </summary>
		/// <param name="ClientSocketWrapper">A TEDBServerClientSocketWrapper value.</param>
		protected internal virtual TEDBServerClientThread GetServerThread(TEDBServerClientSocketWrapper ClientSocketWrapper)
		{
			// An idle cached thread, one whose wrapper is null, is reused before any new thread is
			// created. ReActivate runs inside FListSection, and AddThread enters that same section
			// again, so the section has to allow re-entry by the same thread.
			TEDBServerClientThread Result = null;
			FListSection.Enter();
			try
			{
				int Index,Index2;
				int first = 0;
				Index2 = FNumActiveThreads - 1;
				Index = first;
				if (Index2 >= Index)
				{
					Index2++;
					do
					{
						if (FActiveThreads[Index].ClientSocketWrapper == null)
						{
							Result = FActiveThreads[Index];
							Result.ReActivate(ClientSocketWrapper);
							break;
						}
						Index++;
					}
					while (Index != Index2);
				}
			}
			finally
			{
				FListSection.Leave();
			}
			// A new thread comes from the OnGetThread handler first, then from DoCreateThread.
			// DoCreateThread's constructor registers and starts the thread.
			if (Result == null)
			{
				if (FOnGetThread != null)
				{
					FOnGetThread(this, ClientSocketWrapper, ref Result);
				}
				if (Result == null)
				{
					Result = DoCreateThread(ClientSocketWrapper);
				}
			}
			return Result;
		}

		/// <summary>
		/// Perform ClientConnect.
		/// </summary>
		/// <param name="Socket">A TEDBSocketWrapper value.</param>
		protected internal virtual void ClientConnect(TEDBSocketWrapper Socket)
		{
			if (FOnClientConnect != null)
			{
				FOnClientConnect(this, Socket);
			}
		}

		/// <summary>
		/// Perform ClientDisconnect.
		/// </summary>
		/// <param name="SocketWrapper">A TEDBSocketWrapper value.</param>
		protected internal virtual void ClientDisconnect(TEDBSocketWrapper SocketWrapper)
		{
			if (FOnClientDisconnect != null)
			{
				FOnClientDisconnect(this, SocketWrapper);
			}
		}

		/// <summary>
		/// Perform ClientErrorEvent.
		/// </summary>
		/// <param name="SocketWrapper">A TEDBSocketWrapper value.</param>
		/// <param name="Error">A TEDBSocketError value.</param>
		/// <param name="ErrorCode">A Int32 value.</param>
		protected internal virtual void ClientErrorEvent(TEDBSocketWrapper SocketWrapper, TEDBSocketError Error, ref int ErrorCode)
		{
			if (FOnClientError != null)
			{
				FOnClientError(this, SocketWrapper, Error, ref ErrorCode);
			}
		}

		/// <summary>
		/// Constructor Create
		/// </summary>
		/// <param name="ASocket">A Socket value.</param>
		public TEDBServerSocketWrapper(Socket ASocket)
			: base(ASocket)
		{
			FListSection = new edbcommon.TEDBCriticalSection();
		}

		/// <summary>
		/// Destructor Destroy.
		/// </summary>
		public override void Dispose()
		{
			// Disposal happens once; FreeAndNil leaves FListSection null afterwards.
			if (!Disposed_)
			{
				Object section = FListSection;
				edbcommon.Units.edbcommon.FreeAndNil(ref section);
				FListSection = section as edbcommon.TEDBCriticalSection;
				base.Dispose();
				Disposed_ = true ;
			}
		}

		/// <summary>
		/// Perform Accept.
		/// </summary>
		/// <param name="Socket">A Socket value.</param>
		public override void Accept(Socket Socket)
		{
			// The Socket parameter is ignored; the listening FSocket is what accepts. Accept
			// blocks until a client arrives, so the accept loop runs this once per client.
			Socket aSocket = FSocket.Accept();
			if (aSocket != null)
			{
				TEDBServerClientSocketWrapper clientSocket = GetClientSocket(aSocket);
				if (FOnSocketEvent != null)
				{
					FOnSocketEvent(this, clientSocket, TEDBSocketEvent.seAccept);
				}
				// The returned thread is not kept; the thread registers itself through AddThread
				// in ReActivate.
				GetServerThread(clientSocket);
			}
		}

		/// <summary>
		/// Perform Disconnect.
		/// </summary>
		/// <param name="Socket">A Socket value.</param>
		public override void Disconnect(Socket Socket)
		{
			Lock();
			try
			{
				// Setting the cache size to 0 clears KeepInCache on every thread, so each worker's
				// loop ends instead of going back to wait. The old size is restored afterwards,
				// even if an exception is thrown.
				int threadCacheSize = ThreadCacheSize;
				try
				{
					ThreadCacheSize = 0;
					while (FNumActiveThreads > 0)
					{
						TEDBServerClientThread thread = FActiveThreads[FNumActiveThreads - 1];
						// FreeOnTerminate is turned off so that this method, not the thread, frees
						// it. Waking FEvent releases a thread blocked in StartConnect, and closing
						// the client socket unblocks one busy in ClientExecute before WaitFor.
						thread.FreeOnTerminate = false;
						thread.Terminate();
						thread.FEvent.Signal();
						if (thread.ClientSocketWrapper != null && thread.ClientSocketWrapper.Connected)
						{
							thread.ClientSocketWrapper.Close();
						}
						// The loop has no explicit decrement. It relies on DoTerminate calling
						// RemoveThread, which lowers FNumActiveThreads as each thread finishes.
						thread.WaitFor();
						thread.Free();
					}
					// This loop also has no decrement, so it depends on freeing a connection
					// removing it from the list through RemoveClient.
					while (FNumConnections > 0)
					{
						Object connection = FConnections[FNumConnections - 1];
						edbcommon.Units.edbcommon.FreeAndNil(ref connection);
						FConnections[FNumConnections - 1] = connection as TEDBServerClientSocketWrapper;
					}
					if (FDataServerAcceptThread != null)
					{
						// The accept thread is only flagged here. Closing the base socket
						// afterwards is what breaks its blocking Accept so it can notice the flag.
						FDataServerAcceptThread.Terminate();
					}
					base.Disconnect(Socket);
					Object acceptThread = FDataServerAcceptThread;
					edbcommon.Units.edbcommon.FreeAndNil(ref acceptThread);
					FDataServerAcceptThread = acceptThread as TEDBServerAcceptThread;
				}
				finally
				{
					ThreadCacheSize = threadCacheSize;
				}

			}
			finally
			{
				Unlock();
			}
		}

		/// <summary>
		/// Perform GetClientThread.
		/// </summary>
		/// <param name="ClientSocketWrapper">A TEDBServerClientSocketWrapper value.</param>
		public TEDBServerClientThread GetClientThread(TEDBServerClientSocketWrapper ClientSocketWrapper)
		{
			TEDBServerClientThread Result = null;
			FListSection.Enter();
			try
			{
				int Index,Index2;
				int first = 0;
				Index2 = FNumActiveThreads - 1;
				Index = first;
				if (Index2 >= Index)
				{
					Index2++;
					do
					{
						// Matches by the wrapper the thread holds now; idle threads hold null, and
						// a null argument would match the first idle thread.
						if (object.Equals((object)FActiveThreads[Index].ClientSocketWrapper,ClientSocketWrapper))
						{
							Result = FActiveThreads[Index];
							break;
						}
						Index++;
					}
					while (Index != Index2);
				}
			}
			finally
			{
				FListSection.Leave();
			}
			return Result;
		}

		/// <summary>
		/// ActiveConnections of the TEDBServerSocketWrapper instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int ActiveConnections
		{
			// This count is read without taking FListSection.
			get
			{
				int Result;
				Result = FNumConnections;
				return Result;
			}
		}

		/// <summary>
		/// ActiveThreads of the TEDBServerSocketWrapper instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int ActiveThreads
		{
			get
			{
				int Result;
				Result = GetActiveThreads();
				return Result;
			}
		}

		/// <summary>
		/// Connections[Int32] of the TEDBServerSocketWrapper instance.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Connections")]
		[System.ComponentModel.Browsable(false)]
		public TEDBSocketWrapper this[int Index]
		{
			get
			{
				TEDBSocketWrapper Result;
				Result = GetConnections(Index);
				return Result;
			}
		}

		/// <summary>
		/// IdleThreads of the TEDBServerSocketWrapper instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int IdleThreads
		{
			get
			{
				int Result;
				Result = GetIdleThreads();
				return Result;
			}
		}

		/// <summary>
		/// ThreadCacheSize of the TEDBServerSocketWrapper instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public int ThreadCacheSize
		{
			get
			{
				int Result;
				Result = FThreadCacheSize;
				return Result;
			}
			set
			{
				SetThreadCacheSize(value);
			}
		}

		/// <summary>
		/// Gets the OnGetSocketWrapper handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBGetSocketWrapperEvent get_OnGetSocketWrapper()
		{
			TEDBGetSocketWrapperEvent Result;
			Result = FOnGetSocketWrapper;
			return Result;
		}

		/// <summary>
		/// Sets the OnGetSocketWrapper handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnGetSocketWrapper(TEDBGetSocketWrapperEvent Value)
		{
			FOnGetSocketWrapper = Value;
		}

		/// <summary>
		/// OnGetSocketWrapper of the TEDBServerSocketWrapper instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public event TEDBGetSocketWrapperEvent OnGetSocketWrapper
		{
			// Each add replaces the single stored handler rather than combining handlers, and
			// remove clears it whichever delegate is passed. The other events below follow the
			// same rule.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnGetSocketWrapper(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				set_OnGetSocketWrapper(null);
			}
		}

		/// <summary>
		/// Gets the OnGetThread handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBGetThreadEvent get_OnGetThread()
		{
			TEDBGetThreadEvent Result;
			Result = FOnGetThread;
			return Result;
		}

		/// <summary>
		/// Sets the OnGetThread handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnGetThread(TEDBGetThreadEvent Value)
		{
			FOnGetThread = Value;
		}

		/// <summary>
		/// OnGetThread of the TEDBServerSocketWrapper instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public event TEDBGetThreadEvent OnGetThread
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnGetThread(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				set_OnGetThread(null);
			}
		}

		/// <summary>
		/// Gets the OnThreadStart handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBThreadNotifyEvent get_OnThreadStart()
		{
			TEDBThreadNotifyEvent Result;
			Result = FOnThreadStart;
			return Result;
		}

		/// <summary>
		/// Sets the OnThreadStart handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnThreadStart(TEDBThreadNotifyEvent Value)
		{
			FOnThreadStart = Value;
		}

		/// <summary>
		/// OnThreadStart of the TEDBServerSocketWrapper instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public event TEDBThreadNotifyEvent OnThreadStart
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnThreadStart(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				set_OnThreadStart(null);
			}
		}

		/// <summary>
		/// Gets the OnThreadEnd handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBThreadNotifyEvent get_OnThreadEnd()
		{
			TEDBThreadNotifyEvent Result;
			Result = FOnThreadEnd;
			return Result;
		}

		/// <summary>
		/// Sets the OnThreadEnd handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnThreadEnd(TEDBThreadNotifyEvent Value)
		{
			FOnThreadEnd = Value;
		}

		/// <summary>
		/// OnThreadEnd of the TEDBServerSocketWrapper instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public event TEDBThreadNotifyEvent OnThreadEnd
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnThreadEnd(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				set_OnThreadEnd(null);
			}
		}

		/// <summary>
		/// Gets the OnClientConnect handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBSocketNotifyEvent get_OnClientConnect()
		{
			TEDBSocketNotifyEvent Result;
			Result = FOnClientConnect;
			return Result;
		}

		/// <summary>
		/// Sets the OnClientConnect handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnClientConnect(TEDBSocketNotifyEvent Value)
		{
			FOnClientConnect = Value;
		}

		/// <summary>
		/// OnClientConnect of the TEDBServerSocketWrapper instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public event TEDBSocketNotifyEvent OnClientConnect
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnClientConnect(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				set_OnClientConnect(null);
			}
		}

		/// <summary>
		/// Gets the OnClientDisconnect handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBSocketNotifyEvent get_OnClientDisconnect()
		{
			TEDBSocketNotifyEvent Result;
			Result = FOnClientDisconnect;
			return Result;
		}

		/// <summary>
		/// Sets the OnClientDisconnect handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnClientDisconnect(TEDBSocketNotifyEvent Value)
		{
			FOnClientDisconnect = Value;
		}

		/// <summary>
		/// OnClientDisconnect of the TEDBServerSocketWrapper instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public event TEDBSocketNotifyEvent OnClientDisconnect
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnClientDisconnect(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				set_OnClientDisconnect(null);
			}
		}

		/// <summary>
		/// Gets the OnClientError handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBSocketErrorEvent get_OnClientError()
		{
			TEDBSocketErrorEvent Result;
			Result = FOnClientError;
			return Result;
		}

		/// <summary>
		/// Sets the OnClientError handler.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnClientError(TEDBSocketErrorEvent Value)
		{
			FOnClientError = Value;
		}

		/// <summary>
		/// OnClientError of the TEDBServerSocketWrapper instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public event TEDBSocketErrorEvent OnClientError
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnClientError(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				set_OnClientError(null);
			}
		}

		static TEDBServerSocketWrapper()
		{
			// Forces the unit's static constructor to run before this class is used.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbsocket.Units.edbsocket).TypeHandle);
		}


		/// <summary>
		/// Class TypeInfo.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class TEDBServerSocketWrapperClass : TEDBSocketWrapper.kp
		{

			#region Refs
			public static TEDBServerSocketWrapperClass Instance;
			#endregion

			#region Constructors
			public TEDBServerSocketWrapperClass()
			{
				FInstanceTypeHandle = typeof(TEDBServerSocketWrapper).TypeHandle;
				FClassParent = TEDBSocketWrapper.kp.acy;
			}
			#endregion

			#region Methods
			public virtual object Create(Socket ASocket)
			{
				return new TEDBServerSocketWrapper(ASocket);
			}
			#endregion

			static TEDBServerSocketWrapperClass()
			{
				Instance = new edbsocket.TEDBServerSocketWrapper.TEDBServerSocketWrapperClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbsocket.TEDBServerSocketWrapper).TypeHandle);
			}
		}
	}
}
