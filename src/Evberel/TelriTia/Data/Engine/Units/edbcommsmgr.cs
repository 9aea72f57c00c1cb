/*
 * Holds the communications constants for stream sizes, the default address and port, timeouts,
 * pings, compression thresholds and wait result codes. It also has a static constructor that
 * forces the static initialization of the units listed in it before calling its own
 * Initialization. Apart from the nested type list and the two static methods, every member is a
 * compile-time constant, and nothing keeps state.
 */
using System;

using Borland.Delphi;
using Borland.Delphi.Units;
using StringType = System.String;

namespace Evberel.TelriTia.Data.Engine.Units
{
  public sealed class edbcommsmgr
  {
    public const ushort DEFAULT_STREAM_SIZE = 8192;
    public const ushort STREAM_BLOCK_SIZE = 8192;
    /// <summary>
    /// Equal to eight STREAM_BLOCK_SIZE blocks, 8 × 8192 = 65536, and typed uint because 65536 is
    /// one more than a ushort can hold.
    /// </summary>
    public const uint MAX_STREAM_CHUNK_SIZE = 65536;
    public const byte STREAM_HEADER_SIZE = 32;

    public const ushort DEFAULT_PORT = 12010;

    /// <summary>
    /// The IPv4 loopback address, the same value as edbsocket.LOOPBACK_ADDRESS.
    /// </summary>
    public const StringType DEFAULT_ADDRESS = "127.0.0.1";
    public const byte DEFAULT_CONNECT_TIMEOUT = 15;
    public const byte MIN_CONNECT_TIMEOUT = 1;

    /// <summary>
    /// The timeout, ping and connect constants are typed byte, so each must stay within 0..255 or
    /// the declaration no longer compiles; 180 fits, and MIN_TIMEOUT's 60 * 1 is folded to 60 at
    /// compile time.
    /// </summary>
    public const byte DEFAULT_TIMEOUT = 180;
    public const byte MIN_TIMEOUT = 60 * 1;

    public const byte DEFAULT_PING = 60;
    public const byte MIN_PING = 30;
    public const byte PING_WAIT = 100;

    public const byte TEMP_COMPRESSION_OFFSET = 10;

    public const byte MIN_COMPRESS_SIZE = 16;
    public const ushort FAST_COMPRESS_SIZE = 1024;

    /// <summary>
    /// Distinct byte codes 0, 1 and 2, one for each wait outcome.
    /// </summary>
    public const byte WAIT_DATA = 0;
    public const byte WAIT_TIME_OUT = 1;
    public const byte WAIT_ERROR = 2;

    
    /// <summary>
    /// Names each type of this unit once, as a private field whose name matches its type.
    /// </summary>
    private class UnitTypes
    {
      private TEDBCommsMemoryStream TEDBCommsMemoryStream;
      private TEDBCommsManagerState TEDBCommsManagerState;
      private TEDBCommsRequest TEDBCommsRequest;
      private TEDBCommsRequestStack TEDBCommsRequestStack;
      private TEDBCommsProgressInfo TEDBCommsProgressInfo;
      private TEDBCommsProgress TEDBCommsProgress;
      private TEDBCommsSendProgress TEDBCommsSendProgress;
      private TEDBCommsReceiveProgress TEDBCommsReceiveProgress;
      private TEDBCommsTrace TEDBCommsTrace;
      private TEDBCommsTraceEvent TEDBCommsTraceEvent;
      private TEDBCommsManager TEDBCommsManager;
    }

    /// <summary>
    /// Runs the static constructors of the listed types in the order given, each at most once, then
    /// calls Initialization. The first entry is this class itself, and because its initializer is
    /// already running on this thread, the runtime returns from that call at once.
    /// </summary>
    static edbcommsmgr()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommsmgr).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbtype).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbfunc).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommon).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbprogress).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbsocket).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcompressmgr).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbenv).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbenginemgr).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconsts).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdatetime).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edberror).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbmath).TypeHandle);
      Initialization();
    }

    /// <summary>
    /// Called last by the static constructor. Its body is empty, so loading this class has no
    /// effect beyond the forced initialization of the other types.
    /// </summary>
    public static void Initialization()
    {
    }
  }
}
