using System;
using Borland.Delphi;
using System.Net.Sockets;
namespace Evberel.TelriTia.Data.Engine {
	/// <summary>
	/// ClientSocket is passed by reference so a handler can supply the wrapper object for the
	/// accepted Socket.
	/// </summary>
	public delegate void TEDBGetSocketWrapperEvent(global::System.Object Sender, System.Net.Sockets.Socket Socket, ref TEDBServerClientSocketWrapper ClientSocket);
	/// <summary>
	/// SocketThread is passed by reference so a handler can supply the thread that serves the
	/// accepted client socket.
	/// </summary>
	public delegate void TEDBGetThreadEvent(global::System.Object Sender, ref TEDBServerClientThread SocketThread);
} // end of namespace Evberel.TelriTia.Data.Engine
