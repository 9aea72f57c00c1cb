/*
 * Wraps one IPv4 TCP socket with open, listen, send, receive and disconnect operations, guarding
 * the address getters, Disconnect, SendStream and ReceiveStream with a TEDBCriticalSection. Open
 * and Listen create a new stream socket and resolve its endpoint through InitSocket. On any
 * failure they tear the socket down through Disconnect before rethrowing. SendStream and
 * ReceiveStream work directly on a TEDBMemoryStream's Memory buffer at its Position and advance
 * Position by the bytes moved. One event handler and one error handler are told of state changes
 * and socket errors, and TEDBServerClientSocketWrapper adds registration with a
 * TEDBServerSocketWrapper for sockets a server accepted.
 */
namespace edbsocket {
using Borland.Delphi;
using System.Runtime.InteropServices;
using System.IO;
using System.ComponentModel;
using System.Net.Sockets;
using System.Net;
using System;
using System.Reflection;
using edbcommon;
using System.Runtime.CompilerServices;
[TUnitName("edbsocket")]
public class TEDBSocketWrapper : System.IDisposable
{
	internal Socket FSocket;
	/// <summary>
	/// True from construction when a socket was passed in, once Open connects, or once Listen
	/// starts listening; Disconnect clears it. The remote getters, SendStream and ReceiveStream
	/// return defaults while it is false.
	/// </summary>
	internal bool FConnected;
	/// <summary>
	/// Endpoint built by InitSocket; Listen binds to it and Open connects to it.
	/// </summary>
	internal IPEndPoint FAddr;
	internal TEDBSocketEventEvent FOnSocketEvent;
	internal TEDBSocketErrorEvent FOnErrorEvent;
	/// <summary>
	/// Freed in Dispose only after the final Disconnect, which itself calls Lock and Unlock.
	/// </summary>
	internal TEDBCriticalSection FSocketLock;
	internal int FLastErrorCode;
	protected internal bool Disposed_;
	internal void  SetBlocking()
	{
		// Socket here is the wrapper's Socket property, so this sets FSocket to blocking mode and
		// Connect, Send and Receive wait until they complete.
		Socket.Blocking = true;
	}
	/// <summary>
	/// The host name comes from Dns and doesn't depend on the socket; the socket only decides
	/// whether an empty string is returned instead.
	/// </summary>
	internal string GetLocalHost()
	{
		string Result = default(string);
		Lock();
		try
		{
			Result = "";
			if (FSocket == null)
				Result = "";
			else
				Result = Dns.GetHostName();
		}
		finally
		{
			Unlock();
		}
		return Result;
	}
	internal string GetLocalAddress()
	{
		string Result = default(string);
		Lock();
		try
		{
			Result = "";
			if (FSocket == null)
				Result = "";
			else
				Result = ((IPEndPoint)(FSocket.LocalEndPoint)).Address.ToString();
		}
		finally
		{
			Unlock();
		}
		return Result;
	}
	/// <summary>
	/// Returns -1 without a socket, while GetRemotePort returns 0, so the two sentinels differ.
	/// </summary>
	internal int GetLocalPort()
	{
		int Result = 0;
		Lock();
		try
		{
			Result = -1;
			if (FSocket == null)
				Result = -1;
			else
				Result = ((IPEndPoint)(FSocket.LocalEndPoint)).Port;
		}
		finally
		{
			Unlock();
		}
		return Result;
	}
	/// <summary>
	/// Performs a reverse DNS lookup while holding the socket lock, so other locked calls on this
	/// wrapper wait for the lookup to finish.
	/// </summary>
	internal string GetRemoteHost()
	{
		string Result = default(string);
		Lock();
		try
		{
			Result = "";
			if ((FSocket == null) || !FConnected)
				Result = "";
			else
				Result = Dns.GetHostByAddress(((IPEndPoint)(FSocket.RemoteEndPoint)).Address).HostName;
		}
		finally
		{
			Unlock();
		}
		return Result;
	}
	internal string GetRemoteAddress()
	{
		string Result = default(string);
		Lock();
		try
		{
			Result = "";
			if ((FSocket == null) || !FConnected)
				Result = "";
			else
				Result = ((IPEndPoint)(FSocket.RemoteEndPoint)).Address.ToString();
		}
		finally
		{
			Unlock();
		}
		return Result;
	}
	internal int GetRemotePort()
	{
		int Result = 0;
		Lock();
		try
		{
			Result = 0;
			if ((FSocket == null) || !FConnected)
				Result = 0;
			else
				Result = ((IPEndPoint)(FSocket.RemoteEndPoint)).Port;
		}
		finally
		{
			Unlock();
		}
		return Result;
	}
	/// <summary>
	/// Picks the endpoint by priority: a non-empty Name is resolved through DNS and its first
	/// address used, otherwise a non-empty Address is parsed, otherwise a server (Client false)
	/// uses IPAddress.Any, and a client with neither throws. For example, Listen with empty Name
	/// and Address and Port 8080 yields Any:8080. A non-empty Service is rejected only after FAddr
	/// has been assigned.
	/// </summary>
	internal void  InitSocket([In] string Name, [In] string Address, [In] string Service, ushort Port, bool Client)
	{
		if (!string.IsNullOrEmpty(Name))
			FAddr = new IPEndPoint(Dns.GetHostByName(Name).AddressList[0], Port);
		else if (!string.IsNullOrEmpty(Address))
			FAddr = new IPEndPoint(IPAddress.Parse(Address), Port);
		else if (!Client)
			FAddr = new IPEndPoint(IPAddress.Any, Port);
		else
			throw new System.Exception("No socket address specified");
		if (!string.IsNullOrEmpty(Service))
			throw new System.Exception("Service names cannot be used under .NET");
	}
	internal void  ResetSocket()
	{
		// FreeAndNil takes its argument by ref as object, and a ref argument must match that type
		// exactly, so each field goes through an object local and is cast back with as.
		object SocketObject = FSocket;
		edbcommon.Units.edbcommon.FreeAndNil(ref SocketObject);
		FSocket = SocketObject as Socket;
		object AddrObject = FAddr;
		edbcommon.Units.edbcommon.FreeAndNil(ref AddrObject);
		FAddr = AddrObject as IPEndPoint;
	}
	protected internal virtual void  Event(TEDBSocketWrapper SocketWrapper, TEDBSocketEvent SocketEvent)
	{
		if (FOnSocketEvent != null)
			FOnSocketEvent(this, SocketWrapper, SocketEvent);
	}
	/// <summary>
	/// ErrorCode is passed by ref so the handler can change it; SendStream and ReceiveStream pass a
	/// local copy and don't read it back.
	/// </summary>
	protected internal virtual void  Error(TEDBSocketWrapper SocketWrapper, TEDBSocketError Error, ref int ErrorCode)
	{
		if (FOnErrorEvent != null)
			FOnErrorEvent(this, SocketWrapper, Error, ref ErrorCode);
	}
	/// <summary>
	/// A non-null socket is taken as already connected, as for one accepted by a server, so sending
	/// and receiving work at once.
	/// </summary>
	public TEDBSocketWrapper(Socket ASocket)
	{
		FSocketLock = new TEDBCriticalSection();
		FSocket = ASocket;
		FConnected = FSocket != null;
	}
	public virtual void  Dispose()
	{
		// The Disposed_ flag makes repeated calls do nothing; the subclass Dispose checks and sets
		// it too.
		if (Disposed_ == false)
		{
			// Clearing the handler first keeps the seDisconnect event raised by the Disconnect
			// below from reaching listeners during disposal.
			FOnSocketEvent = null;
			if (FConnected && (FSocket != null))
				Disconnect(FSocket);
			object SocketLockObject = FSocketLock;
			edbcommon.Units.edbcommon.FreeAndNil(ref SocketLockObject);
			FSocketLock = SocketLockObject as TEDBCriticalSection;
			Disposed_ = true;
		}
	}
	public void  Close()
	{
		// Passing FSocket always matches the current socket, so this disconnects unless there is
		// no socket.
		Disconnect(FSocket);
	}
	public void  Lock()
	{
		FSocketLock.Enter();
	}
	public void  Unlock()
	{
		FSocketLock.Leave();
	}
	public void  Listen([In] string Name, [In] string Address, [In] string Service, ushort Port)
	{
		int MaxConnections = 0;
		// Listening also sets FConnected, so a wrapper that is listening or connected can't listen
		// again.
		if (FConnected)
			throw new System.Exception("Cannot listen on an open socket");
		FSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		if (FSocket == null)
			throw new System.Exception("Cannot create new socket");
		try
		{
			InitSocket(Name, Address, Service, Port, false);
			FSocket.Bind(FAddr);
			SetBlocking();
			// The backlog is the numeric value of the SocketOptionName.MaxConnections enum member
			// cast to int.
			MaxConnections =  (int) SocketOptionName.MaxConnections;
			// seListen is raised before Listen is called, so a handler sees it even if Listen then
			// throws.
			Event(this, TEDBSocketEvent.seListen);
			FSocket.Listen(MaxConnections);
			FConnected = true;
		}
		catch (System.Exception E)
		{
			// Any failure, from InitSocket, Bind, a handler or Listen, closes and resets the
			// half-built socket through Disconnect, raising seDisconnect, before the exception is
			// rethrown.
			Borland.Delphi.Units.System.ahy = E;
			Disconnect(FSocket);
			throw;
		}
	}
	public void  Open([In] string Name, [In] string Address, [In] string Service, ushort Port)
	{
		if (FConnected)
			throw new System.Exception("Socket already open");
		FSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		if (FSocket == null)
			throw new System.Exception("Cannot create new socket");
		try
		{
			InitSocket(Name, Address, Service, Port, true);
			SetBlocking();
			// seConnecting fires before the blocking Connect and seConnect only after it succeeds;
			// a failed Connect raises seConnecting and then seDisconnect.
			Event(this, TEDBSocketEvent.seConnecting);
			FSocket.Connect(FAddr);
			FConnected = FSocket != null;
			Event(this, TEDBSocketEvent.seConnect);
		}
		catch (System.Exception E)
		{
			Borland.Delphi.Units.System.ahy = E;
			Disconnect(FSocket);
			throw;
		}
	}
	public virtual void  Accept(Socket Socket)
	{
	}
	public virtual void  Connect(Socket Socket)
	{
	}
	/// <summary>
	/// Ignores a null socket or one that isn't the current FSocket, so a stale reference leaves the
	/// live connection alone.
	/// </summary>
	public virtual void  Disconnect(Socket Socket)
	{
		Lock();
		try
		{
			if ((Socket == null) || !object.Equals(((object) Socket), ((object) FSocket)))
				return;
			// seDisconnect fires before Close, while the socket's endpoints can still be read by
			// handlers.
			Event(this, TEDBSocketEvent.seDisconnect);
			FSocket.Close();
			ResetSocket();
			FConnected = false;
		}
		finally
		{
			Unlock();
		}
	}
	/// <summary>
	/// Sends Count bytes of Stream.Memory starting at Stream.Position and advances Position by the
	/// count Send reports; Position 100 with 40 bytes sent leaves Position at 140. Returns 0
	/// without sending when not connected.
	/// </summary>
	public  int SendStream(TEDBMemoryStream Stream, int Count)
	{
		int Result = 0;
		Lock();
		try
		{
			Result = 0;
			if (!FConnected)
				return Result;
			try
			{
				{
					Result = FSocket.Send(Stream.Memory, Stream.Position, Count, SocketFlags.None);
					Stream.Position = Stream.Position + Result;
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.ahy = E;
				// Only socket errors reach the error handler, tagged eeSend; any exception then
				// disconnects the socket and is rethrown.
				if (E is SocketException)
				{
					int ErrorCode = ((SocketException) E).ErrorCode;
					Error(this, TEDBSocketError.eeSend, ref ErrorCode);
				}
				Disconnect(FSocket);
				throw;
			}
		}
		finally
		{
			Unlock();
		}
		return Result;
	}
	/// <summary>
	/// Waits up to Timeout seconds for readable data without taking the lock. Poll takes
	/// microseconds, so 5 becomes 5,000,000, and Timeout must not exceed 2147 for the product to
	/// fit in an int. Any exception, such as one from a missing socket, yields false.
	/// </summary>
	public  bool WaitForData(int Timeout)
	{
		bool Result = false;
		try
		{
			Result = FSocket.Poll(Timeout * 1000 * 1000, SelectMode.SelectRead);
		}
		catch (System.Exception E)
		{
			Borland.Delphi.Units.System.ahy = E;
			Result = false;
			Borland.Delphi.Units.System.ahy = null;
		}
		return Result;
	}
	/// <summary>
	/// Receives up to Count bytes into Stream.Memory at Stream.Position and advances Position by
	/// the bytes read. A result of 0 means either not connected or that the peer closed the
	/// connection.
	/// </summary>
	public  int ReceiveStream(TEDBMemoryStream Stream, int Count)
	{
		int Result = 0;
		byte[] StreamData = null;
		int ErrorCode = 0;
		Lock();
		try
		{
			Result = 0;
			if (!FConnected)
				return Result;
			StreamData = Stream.Memory;
			try
			{
				{
					Result = FSocket.Receive(StreamData, Stream.Position, Count, SocketFlags.None);
					Stream.Position = Stream.Position + Result;
				}
			}
			catch (System.Exception E)
			{
				Borland.Delphi.Units.System.ahy = E;
				// Socket errors go to the handler as eeReceive, then the socket is disconnected
				// and the exception rethrown.
				if (E is SocketException)
				{
					ErrorCode = ((SocketException) E).ErrorCode;
					Error(this, TEDBSocketError.eeReceive, ref ErrorCode);
				}
				Disconnect(FSocket);
				throw;
			}
		}
		finally
		{
			Unlock();
		}
		return Result;
	}
	[Browsable(false)]
	public  string LocalHost
	{
		get
		{
			string Result = default(string);
			Result = GetLocalHost();
			return Result;
		}
	}
	[Browsable(false)]
	public  string LocalAddress
	{
		get
		{
			string Result = default(string);
			Result = GetLocalAddress();
			return Result;
		}
	}
	[Browsable(false)]
	public  int LocalPort
	{
		get
		{
			int Result = 0;
			Result = GetLocalPort();
			return Result;
		}
	}
	[Browsable(false)]
	public  string RemoteHost
	{
		get
		{
			string Result = default(string);
			Result = GetRemoteHost();
			return Result;
		}
	}
	[Browsable(false)]
	public  string RemoteAddress
	{
		get
		{
			string Result = default(string);
			Result = GetRemoteAddress();
			return Result;
		}
	}
	[Browsable(false)]
	public  int RemotePort
	{
		get
		{
			int Result = 0;
			Result = GetRemotePort();
			return Result;
		}
	}
	[Browsable(false)]
	public  bool Connected
	{
		get
		{
			bool Result = false;
			Result = FConnected;
			return Result;
		}
	}
	[Browsable(false)]
	public  Socket Socket
	{
		get
		{
			Socket Result = default(Socket);
			Result = FSocket;
			return Result;
		}
	}
	[Browsable(false)]
	public  int LastErrorCode
	{
		get
		{
			int Result = 0;
			Result = FLastErrorCode;
			return Result;
		}
	}
	
	[MethodImpl(MethodImplOptions.Synchronized)]
	public TEDBSocketEventEvent get_OnSocketEvent()
	{
		TEDBSocketEventEvent Result = default(TEDBSocketEventEvent);
		Result = FOnSocketEvent;
		return Result;
	}
	
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void  set_OnSocketEvent(TEDBSocketEventEvent Value)
	{
		FOnSocketEvent = Value;
	}
	
	/// <summary>
	/// Only one handler is kept: add replaces the current one instead of combining, and remove
	/// clears it whatever delegate is passed.
	/// </summary>
	[Browsable(false)]
	public event TEDBSocketEventEvent OnSocketEvent
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			set_OnSocketEvent(value);
		}
		remove
		{
			set_OnSocketEvent(null);
		}
	}
	
	[MethodImpl(MethodImplOptions.Synchronized)]
	public TEDBSocketErrorEvent get_OnErrorEvent()
	{
		TEDBSocketErrorEvent Result = default(TEDBSocketErrorEvent);
		Result = FOnErrorEvent;
		return Result;
	}
	
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void  set_OnErrorEvent(TEDBSocketErrorEvent Value)
	{
		FOnErrorEvent = Value;
	}
	
	/// <summary>
	/// Same single-handler rule as OnSocketEvent.
	/// </summary>
	[Browsable(false)]
	public event TEDBSocketErrorEvent OnErrorEvent
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			set_OnErrorEvent(value);
		}
		remove
		{
			set_OnErrorEvent(null);
		}
	}
	public void  Free()
	{
		Borland.Delphi.TObjectHelper.Free(this);
	}
	/// <summary>Returns the type information corresponding to the object's actual type.</summary>
	[return: TAliasType(typeof(Borland.Delphi.g))]
	public Borland.Delphi.g ClassType()
	{
		return Borland.Delphi.TObjectHelper.ClassType(this);
	}
	/// <summary>Returns the name of Self's actual class.</summary>
	[TMethodAttribute(4u)]
	public static string ClassName(TEDBSocketWrapperClass Self)
	{
		return Borland.Delphi.TObjectHelper.ClassName(Self);
	}
	/// <summary>Compares the class name of Self against Name, ignoring case.</summary>
	[TMethodAttribute(4u)]
	public static bool ClassNameIs(TEDBSocketWrapperClass Self, [In] string Name)
	{
		return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
	}
	/// <summary>Returns the parent class of Self.</summary>
	[TMethodAttribute(4u)]
	[return: TAliasType(typeof(Borland.Delphi.g))]
	public static Borland.Delphi.g ClassParent(TEDBSocketWrapperClass Self)
	{
		return Borland.Delphi.TObjectHelper.ClassParent(Self);
	}
	/// <summary>Returns the type information corresponding to Self.</summary>
	[TMethodAttribute(4u)]
	public static Type ClassInfo(TEDBSocketWrapperClass Self)
	{
		return Borland.Delphi.TObjectHelper.ClassInfo(Self);
	}
	/// <summary>Indicates whether the type represented by Self derives from (is a descendent of) the type represented by AClass or not.</summary>
	[TMethodAttribute(4u)]
	public static bool InheritsFrom(TEDBSocketWrapperClass Self, Borland.Delphi.g AClass)
	{
		return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
	}
	/// <summary>Returns a method pointer that corresponds to the given method name.</summary>
	[TMethodAttribute(4u)]
	public static MemberInfo MethodAddress(TEDBSocketWrapperClass Self, [In] string AName)
	{
		return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
	}
	/// <summary>Returns the name of the method that corresponds to a given method pointer.</summary>
	[TMethodAttribute(4u)]
	public static string MethodName(TEDBSocketWrapperClass Self, MemberInfo ACode)
	{
		return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
	}
	/// <summary>Return information about the field called AName.</summary>
	public  object FieldAddress([In] string AName)
	{
		return  TObjectHelper.FieldAddress(this, AName);
	}
	/// <summary>Call this method to utilize a message's user-defined message handler.</summary>
	public  void  Dispatch(ref object Message)
	{
		 TObjectHelper.Dispatch(this, ref Message);
	}
    /// <summary>
    /// Runs the class constructor of edbsocket.Units.edbsocket before the wrapper is first used.
    /// </summary>
    static TEDBSocketWrapper()
    {
        RuntimeHelpers.RunClassConstructor(typeof(edbsocket.Units.edbsocket).TypeHandle);
    }
    /// <summary>
    /// Class-reference object for TEDBSocketWrapper: the static constructor builds the shared
    /// Instance and then runs TEDBSocketWrapper's static constructor, and Create returns a new
    /// wrapper typed as object.
    /// </summary>
    [CLSCompliant(false)]
    [ComVisible(false)]
    public class TEDBSocketWrapperClass: Borland.Delphi.g
    {
        public static TEDBSocketWrapper.TEDBSocketWrapperClass Instance;
        public TEDBSocketWrapperClass()
        {
            FInstanceTypeHandle = typeof(TEDBSocketWrapper).TypeHandle;
        }
        static TEDBSocketWrapperClass()
        {
            Instance = new TEDBSocketWrapper.TEDBSocketWrapperClass();
            RuntimeHelpers.RunClassConstructor(typeof(TEDBSocketWrapper).TypeHandle);
        }
        public virtual object Create(Socket ASocket)
        {
            object Result = default(object);
            Result = new TEDBSocketWrapper(ASocket);
            return Result;
        }
    }

}
/// <summary>
/// Wrapper for a connection accepted by a server wrapper, with its lifetime tied to that server's
/// client list.
/// </summary>
[TUnitName("edbsocket")]
public class TEDBServerClientSocketWrapper : TEDBSocketWrapper
{
	internal TEDBServerSocketWrapper FServerSocketWrapper;
	/// <summary>
	/// The base constructor has already set FConnected from Socket, so a non-null socket raises
	/// seConnect here, after the wrapper is added to the server.
	/// </summary>
	public TEDBServerClientSocketWrapper(Socket Socket, TEDBServerSocketWrapper ServerSocketWrapper) : base(Socket)
	{
		FServerSocketWrapper = ServerSocketWrapper;
                if (FServerSocketWrapper != null)
                    FServerSocketWrapper.AddClient(this);
                if (FConnected)
                    Event(this, TEDBSocketEvent.seConnect);
	}
	public override void  Dispose()
	{
		if (Disposed_ == false)
		{
			// Removal from the server's list comes before base.Dispose, which disconnects the
			// socket.
			if (FServerSocketWrapper != null)
				FServerSocketWrapper.RemoveClient(this);
			base.Dispose();
			Disposed_ = true;
		}
	}
	[Browsable(false)]
	public TEDBServerSocketWrapper ServerSocketWrapper
	{
		get
		{
			TEDBServerSocketWrapper Result = default(TEDBServerSocketWrapper);
			Result = FServerSocketWrapper;
			return Result;
		}
	}
        static TEDBServerClientSocketWrapper()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edbsocket.Units.edbsocket).TypeHandle);
        }
        /// <summary>
        /// Leaves FServerSocketWrapper null, so this wrapper is never added to or removed from a
        /// server list.
        /// </summary>
        public TEDBServerClientSocketWrapper(Socket ASocket): base(ASocket)
        {
        }
    /// <summary>
    /// Its parent is the base wrapper's class Instance; the two Create overloads match the two
    /// constructors, the one-argument form hiding the base Create with new.
    /// </summary>
    [ComVisible(false)]
    [CLSCompliant(false)]
    public class TEDBServerClientSocketWrapperClass: TEDBSocketWrapper.TEDBSocketWrapperClass
    {
        public static new TEDBServerClientSocketWrapper.TEDBServerClientSocketWrapperClass Instance;
        public TEDBServerClientSocketWrapperClass()
        {
            FInstanceTypeHandle = typeof(TEDBServerClientSocketWrapper).TypeHandle;
            FClassParent = TEDBSocketWrapper.TEDBSocketWrapperClass.Instance;
        }
        static TEDBServerClientSocketWrapperClass()
        {
            Instance = new TEDBServerClientSocketWrapper.TEDBServerClientSocketWrapperClass();
            RuntimeHelpers.RunClassConstructor(typeof(TEDBServerClientSocketWrapper).TypeHandle);
        }
        public virtual object Create(Socket Socket, TEDBServerSocketWrapper ServerSocketWrapper)
        {
            object Result = default(object);
            Result = new TEDBServerClientSocketWrapper(Socket, ServerSocketWrapper);
            return Result;
        }
        public new virtual object Create(Socket ASocket)
        {
            object Result = default(object);
            Result = new TEDBServerClientSocketWrapper(ASocket);
            return Result;
        }
    }

}
}
