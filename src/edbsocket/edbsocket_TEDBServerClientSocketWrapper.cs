/*
 * Declares socket callbacks that each get a sender plus a socket wrapper or a server client
 * thread, along with byte enums for error and event kinds.
 */
using System;
using Borland.Delphi;
using System.Net.Sockets;
namespace edbsocket {
	/// <summary>
	/// ErrorCode goes by ref, so a handler can overwrite the code.
	/// </summary>
	public delegate void TEDBSocketErrorEvent(global::System.Object Sender, global::edbsocket.TEDBSocketWrapper SocketWrapper, global::edbsocket.TEDBSocketError Error, ref System.Int32 ErrorCode);
	public enum TEDBSocketError : byte {
		eeGeneral = 0,
		eeSend,
		eeReceive,
		eeConnect,
		eeDisconnect,
		eeAccept
	}
	/// <summary>
	/// SocketEvent carries one of the five TEDBSocketEvent values.
	/// </summary>
	public delegate void TEDBSocketEventEvent(global::System.Object Sender, global::edbsocket.TEDBSocketWrapper SocketWrapper, global::edbsocket.TEDBSocketEvent SocketEvent);
	public enum TEDBSocketEvent : byte { // this is a Base #0 enum
		seConnecting = 0,
		seConnect = 1,
		seDisconnect = 2,
		seListen = 3,
		seAccept = 4
	}
	public delegate void TEDBSocketNotifyEvent(global::System.Object Sender, global::edbsocket.TEDBSocketWrapper Socket);
	public delegate void TEDBThreadNotifyEvent(global::System.Object Sender, global::edbsocket.TEDBServerClientThread Thread);
} // end of namespace edbsocket
