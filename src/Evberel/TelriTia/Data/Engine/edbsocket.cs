/*
 * Wraps an IPv4 TCP socket for both sides of a connection. Listen binds and listens, Open
 * connects, and a socket passed to the constructor is treated as connected from the start.
 * InitSocket turns a host name, an address or the any-address into FAddr before either path uses
 * it. Send, receive, disconnect and the endpoint getters serialise on FSocketLock. A failed send
 * or receive goes to the OnErrorEvent handler, and then the socket is torn down and the exception
 * rethrown. State changes are announced through OnSocketEvent.
 */
#pragma warning disable 109
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Runtime.InteropServices;

namespace Evberel.TelriTia.Data.Engine {

    #region Interface
	[Borland.Delphi.TUnitName(@"Evberel.TelriTia.Data.Engine.edbsocket")]

    /// <summary>
    ///  A client socket.
    /// </summary>
	public class TEDBServerClientSocketWrapper : TEDBSocketWrapper
	{
		internal TEDBServerSocketWrapper FServerSocketWrapper;
		
		/// <summary>
		/// The base constructor marks a non-null socket as connected, so this wrapper can send and
		/// receive without calling Open.
		/// </summary>
		public TEDBServerClientSocketWrapper(Socket Socket, TEDBServerSocketWrapper ServerSocketWrapper) : base(Socket)
		{
			FServerSocketWrapper = ServerSocketWrapper;
		}
		
		[System.ComponentModel.Browsable(false)]
		public TEDBServerSocketWrapper ServerSocketWrapper
		{
			get
			{
				TEDBServerSocketWrapper Result = FServerSocketWrapper;
				return Result;
			}
		}
		
		static TEDBServerClientSocketWrapper()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbsocket).TypeHandle);
		}
        #region TEDBServerClientSocketWrapper.TEDBServerClientSocketWrapperClass
        [System.Runtime.InteropServices.ComVisible(false)]
        [System.CLSCompliant(false)]
		public class TEDBServerClientSocketWrapperClass : TEDBSocketWrapper.TEDBSocketWrapperClass
		{
			
			public static TEDBServerClientSocketWrapperClass Instance;
			
			public TEDBServerClientSocketWrapperClass() : base()
			{
				FInstanceTypeHandle = typeof(TEDBServerClientSocketWrapper).TypeHandle;
				FClassParent = TEDBSocketWrapper.TEDBSocketWrapperClass.Instance;
			}
			
			static TEDBServerClientSocketWrapperClass()
			{
				Instance = new TEDBServerClientSocketWrapper.TEDBServerClientSocketWrapperClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBServerClientSocketWrapper).TypeHandle);
			}
			
			/// <summary>
			/// Overrides the base overload, which returns null, so that the class reference can
			/// build a server client wrapper.
			/// </summary>
			public override object xg(Socket Socket, TEDBServerSocketWrapper ServerSocketWrapper)
			{
				object Result = new TEDBServerClientSocketWrapper(Socket, ServerSocketWrapper);
				return Result;
			}
		}
        #endregion
	}
    #endregion

	[Borland.Delphi.TUnitName(@"Evberel.TelriTia.Data.Engine.edbsocket")]

    /// <summary>
    ///  Wraps a TCP/IP socket
    /// </summary>
	public class TEDBSocketWrapper : TEDBHandleObject, System.IDisposable
	{
		internal Socket FSocket;
		/// <summary>
		/// Set after a successful Open, after Listen, or when the wrapper is built with a non-null
		/// socket; cleared by Disconnect. Send, receive and the remote-endpoint getters check it.
		/// </summary>
		internal bool FConnected;
		internal System.Net.IPEndPoint FAddr;
		internal TEDBSocketEventEvent FOnSocketEvent;
		internal TEDBSocketErrorEvent FOnErrorEvent;
		internal TEDBCriticalSection FSocketLock;
		internal int FLastErrorCode;
		internal bool FNoDelaySet;
		protected internal bool Disposed_;
		
		internal void SetBlocking()
		{
			FSocket.Blocking = true;
		}

		internal void SetNonBlocking()
		{
			FSocket.Blocking = false;
		}

		/// <summary>
		/// Turns off Nagle batching and records that this was done, so that NoDelaySet can report
		/// it.
		/// </summary>
		internal void SetNoDelay()
		{
			FSocket.NoDelay = true;
			FNoDelaySet = true;
		}

		/// <summary>
		/// Returns the machine's host name, not anything read from the socket; the socket only
		/// decides between that name and an empty string.
		/// </summary>
		internal string GetLocalHost()
		{
			string Result;
			Lock();
			try
			{
				;
				Result = "";
				if(FSocket == null)
				{
					return Result;
				}
				Result = Dns.GetHostName();
			}
			finally
			{Unlock();}
			;
			return Result;
		}

		internal string GetLocalAddress()
		{
			string Result;
			Lock();
			try
			{
				;
				Result = "";
				if(FSocket == null)
				{
					return Result;
				}
				Result = ((IPEndPoint)FSocket.LocalEndPoint).Address.ToString();
			}
			finally
			{Unlock();}
			;
			return Result;
		}

		internal int GetLocalPort()
		{
			int Result;
			Lock();
			try
			{
				;
				Result = -1;
				if(FSocket == null)
				{
					return Result;
				}
				Result = ((IPEndPoint)FSocket.LocalEndPoint).Port;
			}
			finally
			{Unlock();}
			;
			return Result;
		}

		/// <summary>
		/// Does a reverse DNS lookup while holding the socket lock, so sends and receives on this
		/// wrapper wait until the lookup finishes.
		/// </summary>
		internal string GetRemoteHost()
		{
			string Result;
			Lock();
			try
			{
				;
				Result = "";
				if(FSocket == null)
				{
					return Result;
				}
				if(FConnected)
				{
					Result = Dns.GetHostByAddress(((IPEndPoint)FSocket.RemoteEndPoint).Address).HostName;
					;
				}
			}
			finally
			{Unlock();}
			;
			return Result;
		}

		internal string GetRemoteAddress()
		{
			string Result;
			Lock();
			try
			{
				;
				Result = "";
				if(FSocket == null)
				{
					return Result;
				}
				if(FConnected)
				{
					Result = ((IPEndPoint)FSocket.RemoteEndPoint).Address.ToString();
					;
				}
			}
			finally
			{Unlock();}
			;
			return Result;
		}

		internal int GetRemotePort()
		{
			int Result;
			Lock();
			try
			{
				;
				Result = 0;
				if(FSocket == null)
				{
					return Result;
				}
				if(FConnected)
				{
					Result = ((IPEndPoint)FSocket.RemoteEndPoint).Port;
					;
				}
			}
			finally
			{Unlock();}
			;
			return Result;
		}

		internal void InitSocket([In] string Name, [In] string Address, [In] string Service, ushort Port, bool Client)
		{
			if(!string.IsNullOrEmpty(Name))
			{
				FAddr = new System.Net.IPEndPoint(Dns.GetHostByName(Name).AddressList[0], (int)Port);
			}
			else
			{
				if(!string.IsNullOrEmpty(Address))
				{
					FAddr = new System.Net.IPEndPoint(IPAddress.Parse(Address), (int)Port);
				}
				else
				{
					if(!Client)
					{
						FAddr = new System.Net.IPEndPoint(IPAddress.Any, (int)Port);
					}
					else
					{
						throw new EEDBSocketException("No socket address specified");
					}
				}
			}
			// FAddr is assigned before this check, so a non-empty Service throws with FAddr
			// already set. The catch blocks in Listen and Open reset it through Disconnect.
			if(!string.IsNullOrEmpty(Service))
			{
				throw new EEDBSocketException("Service names cannot be used under .NET");
			}
		}

		/// <summary>
		/// Timeout is in milliseconds and is multiplied into the microseconds that Select expects,
		/// so 3000 becomes 3,000,000.
		/// </summary>
		internal void WaitForConnect(int Timeout)
		{
			ArrayList writes = new ArrayList();
			writes.Add(FSocket);
			ArrayList errors = new ArrayList();
			errors.Add(FSocket);
			Socket.Select(null, writes, errors, Timeout*1000);
			// If the socket is not writable, the pending error is read from the socket's error
			// option when Select flagged one. Otherwise the wait ran out and 10060, the value of
			// SocketError.TimedOut, is raised.
			if(writes.Count == 0)
			{
				int ErrorCode;
				if(errors.Count > 0)
				{
					byte[] buffer = FSocket.GetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Error, 4);
					ErrorCode = BitConverter.ToInt32(buffer, 0);
				}
				else
				{
					ErrorCode = 10060;
				}
				throw new System.Net.Sockets.SocketException(ErrorCode);
			}
		}

		/// <summary>
		/// Each field goes through an object temporary because a ref argument must match the
		/// parameter type exactly; the result is cast back afterwards.
		/// </summary>
		internal void ResetSocket()
		{
			object tempSocket1 = FSocket; Units.edbcommon.FreeAndNil(ref tempSocket1); FSocket = tempSocket1 as Socket;
			object tempIPEndPoint1 = FAddr; Units.edbcommon.FreeAndNil(ref tempIPEndPoint1); FAddr = tempIPEndPoint1 as System.Net.IPEndPoint;
		}

		protected internal bool NoDelaySet
		{
			get
			{
				bool Result = FNoDelaySet;
				return Result;
			}
		}
		
		protected internal virtual Socket Accept()
		{
			Socket Result = FSocket.Accept();
			return Result;
		}
		
		/// <summary>
		/// The connect starts in non-blocking mode so the call returns at once. The socket then
		/// goes back to blocking, and WaitForConnect bounds the wait. FConnected and seConnect come
		/// only after that wait succeeds.
		/// </summary>
		protected internal virtual void Connect([System.Runtime.InteropServices.DefaultParameterValue(0)] int Timeout, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool NoDelay)
		{
			Event(this, TEDBSocketEvent.seConnecting);
			SetNonBlocking();
			if(NoDelay)
			{
				SetNoDelay();
			}
			try {
				FSocket.Connect(FAddr);
			}
			catch(Exception E) {
				Exception e = E;
				// WouldBlock means a non-blocking connect is still in progress; any other failure
				// is rethrown so that Open can clean up.
				if(!(e is System.Net.Sockets.SocketException) || (e as System.Net.Sockets.SocketException).SocketErrorCode != SocketError.WouldBlock)
				{
					throw;
				}
			}
			SetBlocking();
			WaitForConnect(Timeout);
			FConnected = true;
			Event(this, TEDBSocketEvent.seConnect);
		}
		
		/// <summary>
		/// Does nothing once the socket is gone, so repeated calls from error paths, Close and
		/// Dispose have no further effect.
		/// </summary>
		protected internal virtual void Disconnect()
		{
			Lock();
			try
			{
				;
				if(FSocket == null)
				{
					return ;
				}
				Event(this, TEDBSocketEvent.seDisconnect);
				// Close alone does not wake a Poll pending on the socket in another thread; the
				// shutdown of a connected socket does.
				if(FSocket.Connected)
				{
					FSocket.Shutdown(SocketShutdown.Both);
				}
				FSocket.Close();
				ResetSocket();
				FConnected = false;
			}
			finally
			{Unlock();}
		}
		
		protected internal virtual void Event(TEDBSocketWrapper SocketWrapper, TEDBSocketEvent SocketEvent)
		{
			if(FOnSocketEvent != null)
			{
				FOnSocketEvent(this, SocketWrapper, SocketEvent);
			}
		}
		
		/// <summary>
		/// ErrorCode is passed by reference, but SendStream and ReceiveStream rethrow the original
		/// exception whatever the handler does to it.
		/// </summary>
		protected internal virtual void Error(TEDBSocketWrapper SocketWrapper, TEDBSocketError Error, ref int ErrorCode)
		{
			if(FOnErrorEvent != null)
			{
				FOnErrorEvent(this, SocketWrapper, Error, ref ErrorCode);
			}
		}

		/// <summary>
		/// A non-null socket counts as connected, so it needs no Open before use.
		/// </summary>
		public TEDBSocketWrapper(Socket ASocket)
		{
			FSocketLock = new TEDBCriticalSection();
			FSocket = ASocket;
			FConnected = FSocket != null;
		}
		
		/// <summary>
		/// The event handler is cleared first so that the Disconnect below raises no seDisconnect
		/// during disposal. The lock is freed last because Disconnect still takes it.
		/// </summary>
		public virtual void Dispose()
		{
			if(!Disposed_)
			{
				FOnSocketEvent = null;
				if(FConnected && FSocket != null)
				{
					Disconnect();
				}
				object tempTEDBCriticalSection1 = FSocketLock; Units.edbcommon.FreeAndNil(ref tempTEDBCriticalSection1); FSocketLock = tempTEDBCriticalSection1 as TEDBCriticalSection;
				Disposed_ = true;
			}
		}
		
		public void Close()
		{
			Disconnect();
		}
		
		public void Lock()
		{
			FSocketLock.Enter();
		}
		
		public void Unlock()
		{
			FSocketLock.Leave();
		}
		
		public virtual void Listen([In] string Name, [In] string Address, [In] string Service, ushort Port, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool NoDelay)
		{
			if(FConnected)
			{
				throw new EEDBSocketException("Cannot listen on an open socket");
			}
			// The socket is IPv4, so Bind needs InitSocket to produce an IPv4 address.
			FSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			if(FSocket == null)
			{
				throw new EEDBSocketException("Cannot create new socket");
			}
			try
			{
				;
				InitSocket(Name, Address, Service, Port, false);
				FSocket.Bind(FAddr);
				SetBlocking();
				if(NoDelay)
				{
					SetNoDelay();
				}
				// The backlog passed to Listen is SocketOptionName.MaxConnections, the system maximum.
				var MaxConnections = (int)SocketOptionName.MaxConnections;
				// seListen is raised before Listen is called. FConnected is then set, which makes
				// a later Listen or Open throw.
				Event(this, TEDBSocketEvent.seListen);
				FSocket.Listen(MaxConnections);
				FConnected = true;
			}
			catch(Exception)
			{
				// Any failure, including one from InitSocket or Bind, closes and resets the new
				// socket and leaves FConnected false before the exception is rethrown.
				Disconnect();
				throw;
			}
		}
		
		public void Open([In] string Name, [In] string Address, [In] string Service, ushort Port, [System.Runtime.InteropServices.DefaultParameterValue(0)] int Timeout, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool NoDelay)
		{
			if(FConnected)
			{
				throw new EEDBSocketException("Socket already open");
			}
			FSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			if(FSocket == null)
			{
				throw new EEDBSocketException("Cannot create new socket");
			}
			try
			{
				;
				InitSocket(Name, Address, Service, Port, true);
				Connect(Timeout, NoDelay);
			}
			catch(Exception)
			{
				Disconnect();
				throw;
			}
		}
		
		/// <summary>
		/// Sends Count bytes of Stream.Memory from Position and advances Position by the bytes
		/// actually sent, which may be fewer than Count. Example: Position 100, Count 50, 30 sent
		/// gives Position 130 and a result of 30. Returns 0 when not connected.
		/// </summary>
		public int SendStream(TEDBMemoryStream Stream, int Count)
		{
			int Result;
			Lock();
			try
			{
				;
				Result = 0;
				if(!FConnected)
				{
					return Result;
				}
				try
				{
					;
					Result = FSocket.Send(Stream.Memory, Stream.Position, Count, SocketFlags.None);
					Stream.Position = Stream.Position + Result;
				}
				catch(Exception E)
				{
					Exception e = E;
					if((e is System.Net.Sockets.SocketException))
					{
						int ErrorCode = (e as System.Net.Sockets.SocketException).ErrorCode;
						Error(this, TEDBSocketError.eeSend, ref ErrorCode);
					}
					Disconnect();
					throw;
				}
			}
			finally
			{Unlock();}
			;
			return Result;
		}
		
		/// <summary>
		/// Takes no lock, so it can wait while another thread sends. Any exception yields false,
		/// including the one raised when the socket has already been reset to null.
		/// </summary>
		public bool WaitForData(int Timeout)
		{
			bool Result;
			try
			{
				;
				Result = FSocket.Poll(Timeout * 1000, SelectMode.SelectRead);
			}
			catch(Exception)
			{
				Result = false;
				return Result;
			}
			return Result;
		}
		
		/// <summary>
		/// Stream.Memory must already have room for Count bytes past Position. A result of 0 comes
		/// both from an unconnected wrapper and from a peer that has closed the connection.
		/// </summary>
		public int ReceiveStream(TEDBMemoryStream Stream, int Count)
		{
			int Result;
			Lock();
			try
			{
				;
				Result = 0;
				if(!FConnected)
				{
					return Result;
				}
				try
				{
					;
					var TempBuffer = Stream.Memory;
					int bytesRead = FSocket.Receive(TempBuffer, Stream.Position, Count, SocketFlags.None);
					Result = bytesRead;
					Stream.Position = Stream.Position + Result;
				}
				catch(Exception E)
				{
					Exception e = E;
					if((e is System.Net.Sockets.SocketException))
					{
						var ErrorCode = (e as System.Net.Sockets.SocketException).ErrorCode;
						Error(this, TEDBSocketError.eeReceive, ref ErrorCode);
					}
					Disconnect();
					throw;
				}
			}
			finally
			{Unlock();}
			;
			return Result;
		}
		[System.ComponentModel.Browsable(false)]
		public string LocalHost
		{
			get
			{
				string Result = GetLocalHost();
				return Result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public string LocalAddress
		{
			get
			{
				string Result = GetLocalAddress();
				return Result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int LocalPort
		{
			get
			{
				int Result = GetLocalPort();
				return Result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public string RemoteHost
		{
			get
			{
				string Result = GetRemoteHost();
				return Result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public string RemoteAddress
		{
			get
			{
				string Result = GetRemoteAddress();
				return Result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int RemotePort
		{
			get
			{
				int Result = GetRemotePort();
				return Result;
			}
		}
		/// <summary>
		/// True for a listening wrapper as well as a connected one.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool Connected
		{
			get
			{
				bool Result = FConnected;
				return Result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public Socket Socket
		{
			get
			{
				Socket Result = FSocket;
				return Result;
			}
		}
		[System.ComponentModel.Browsable(false)]
		public int LastErrorCode
		{
			get
			{
				int Result = FLastErrorCode;
				return Result;
			}
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TEDBSocketEventEvent get_OnSocketEvent()
		{
			TEDBSocketEventEvent Result = FOnSocketEvent;
			return Result;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnSocketEvent(TEDBSocketEventEvent Value)
		{
			FOnSocketEvent = Value;
		}
		[System.ComponentModel.Browsable(false)]
		public event TEDBSocketEventEvent OnSocketEvent
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add 
			{
				set_OnSocketEvent(value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove 
			{
				if(FOnSocketEvent == value)
				{
					set_OnSocketEvent(null);
				}
			}
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public TEDBSocketErrorEvent get_OnErrorEvent()
		{
			TEDBSocketErrorEvent Result = FOnErrorEvent;
			return Result;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
		public void set_OnErrorEvent(TEDBSocketErrorEvent Value)
		{
			FOnErrorEvent = Value;
		}
		[System.ComponentModel.Browsable(false)]
		public event TEDBSocketErrorEvent OnErrorEvent
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add 
			{
				set_OnErrorEvent(value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove 
			{
				if(FOnErrorEvent == value)
				{
					set_OnErrorEvent(null);
				}
			}
		}
		
		/// <summary>
		/// Forces the unit type's static initializer to run before this class is first used.
		/// </summary>
		static TEDBSocketWrapper()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbsocket).TypeHandle);
		}
        #region TEDBSocketWrapper.TEDBSocketWrapperClass
        [System.CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
		public class TEDBSocketWrapperClass : TEDBHandleObject.jd
		{
			
			public static TEDBSocketWrapperClass Instance;
			
			public TEDBSocketWrapperClass() : base()
			{
				FInstanceTypeHandle = typeof(TEDBSocketWrapper).TypeHandle;
				FClassParent = TEDBHandleObject.jd.afr;
			}
			
			static TEDBSocketWrapperClass()
			{
				Instance = new TEDBSocketWrapper.TEDBSocketWrapperClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBSocketWrapper).TypeHandle);
			}
			
			public virtual object xg(Socket ASocket)
			{
				object Result = new TEDBSocketWrapper(ASocket);
				return Result;
			}

			/// <summary>
			/// Class-reference constructor of a server client wrapper, which also takes its server
			/// wrapper; null for this plain wrapper.
			/// </summary>
			public virtual object xg(Socket Socket, TEDBServerSocketWrapper ServerSocketWrapper)
			{
				object Result = null;
				return Result;
			}
		}
        #endregion

    }
}
#pragma warning restore 109
