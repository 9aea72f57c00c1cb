/*
 * Holds the socket-layer constants: a timeout error code, a thread count ceiling and default
 * cache, the loopback address and a connect timeout. A static constructor forces the static
 * initialization of its dependencies before calling the empty Initialization.
 */
using System;

using System.Net.Sockets;

using Borland.Delphi;
using Borland.Delphi.Units;
using StringType = System.String;

namespace Evberel.TelriTia.Data.Engine.Units
{
  public sealed class edbsocket
  {
    /// <summary>
    /// 10060 is the Winsock WSAETIMEDOUT code for a connection attempt that timed out, the value
    /// SocketException.ErrorCode reports in that case.
    /// </summary>
    public const ushort WSAETIMEDOUT        = 10060;
    /// <summary>
    /// 4096 fits a ushort, while DEFAULT_THREAD_CACHE is a byte and so is limited to 255.
    /// </summary>
    public const ushort MAX_THREAD_COUNT    = 4096;
    public const byte   DEFAULT_THREAD_CACHE = 64;
    /// <summary>
    /// The IPv4 loopback address, the same value as edbcommsmgr.DEFAULT_ADDRESS.
    /// </summary>
    public const StringType LOOPBACK_ADDRESS = "127.0.0.1";
    /// <summary>
    /// Unlike the byte timeouts in edbcommsmgr, this is a ushort, so values up to 65535 fit. 15000
    /// is 1000 times edbcommsmgr.DEFAULT_CONNECT_TIMEOUT.
    /// </summary>
    public const ushort CONNECT_TIMEOUT      = 15000;

    
    /// <summary>
    /// Names each type of this unit once as a private field. The field TSocket has type
    /// System.Net.Sockets.Socket, and TEDBSocketWrappersArray is an array of TEDBSocketWrapper.
    /// </summary>
    private class UnitTypes
    {
      private TEDBSocketEvent TEDBSocketEvent;
      private TEDBSocketError TEDBSocketError;
      private TEDBSocketEventEvent TEDBSocketEventEvent;
      private TEDBSocketErrorEvent TEDBSocketErrorEvent;
      private Socket TSocket;
      private TEDBGetSocketWrapperEvent TEDBGetSocketWrapperEvent;
      private TEDBGetThreadEvent TEDBGetThreadEvent;
      private TEDBSocketNotifyEvent TEDBSocketNotifyEvent;
      private EEDBSocketException EEDBSocketException;
      private TEDBSocketWrapper[] TEDBSocketWrappersArray;
      private TEDBSocketWrapper TEDBSocketWrapper;
      private TEDBClientSocketWrapper TEDBClientSocketWrapper;
      private TEDBServerClientSocketWrapper TEDBServerClientSocketWrapper;
      private TEDBThreadNotifyEvent TEDBThreadNotifyEvent;
      private TEDBServerSocketWrapper TEDBServerSocketWrapper;
      private TEDBServerAcceptThread TEDBServerAcceptThread;
      private TEDBServerClientThread TEDBServerClientThread;
      private TEDBCustomSocket TEDBCustomSocket;
      private TEDBClientSocket TEDBClientSocket;
      private TEDBServerSocket TEDBServerSocket;
    }

    /// <summary>
    /// Runs the listed types' static constructors in order, then Initialization. The first entry is
    /// this class, whose initializer is already running, so that call returns at once.
    /// </summary>
    static edbsocket()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbsocket).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbtype).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommon).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbenv).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconsts).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbstring).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdatetime).TypeHandle);
      Initialization();
    }

    public static void Initialization()
    {
    }
  }
}
