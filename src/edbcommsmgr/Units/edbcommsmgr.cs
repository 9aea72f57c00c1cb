using Borland.Delphi;
using Borland.Delphi.Classes;
using Borland.Delphi.Data;
using Borland.Delphi.System;
using System.Runtime.CompilerServices;
using System.Net.Sockets;
using NetFunc = edbnetfunc.Units.edbnetfunc;

using edbtype;
using edbfunc;
using edbcommon;
using edbprogress;
using edbsocket;
using edbcompressmgr;
using edbenv;
using edbenginemgr;
using edbconsts;
using edbdatetime;
using edberror;
using edbmath;

namespace edbcommsmgr.Units
{
    /// <summary>
    /// Defaults and limits for client/server communication. The times are in seconds unless a
    /// comment says milliseconds.
    /// </summary>
    public sealed class edbcommsmgr
    {
        // Constant definitions

        // Default stream buffer size
        public const ushort DEFAULT_STREAM_SIZE = 8192;
        // Maximum size of a chunk read during the streaming process
        public const uint MAX_STREAM_CHUNK_SIZE = 65536;

        /* The default stream 'header' size.  This represents the size of
      the text preceding the stream content that details the size */
        public const byte STREAM_HEADER_SIZE = 32;

        // Default communications port for TelriTia
        public const ushort DEFAULT_PORT = 12010;
        // Default IP address for the server
        public const string DEFAULT_ADDRESS = "127.0.0.1";

        /* Default time, measured in seconds, that the server will wait
      without any communications from the client before terminating that
      client's session */
        public const byte DEFAULT_TIMEOUT = 180;
        // Minimum timeout allowed, 60 seconds
        public const byte MIN_TIMEOUT = 60;

        /* Default time, measured in seconds, when the server will send a PING
      request to the clients */
        public const byte DEFAULT_PING = 60;
        // Minimum PING allowed, 30 seconds
        public const byte MIN_PING = 30;

        /* Time, in milliseconds, to wait for a PING to complete before adjusting
      timeout and ping intervals */
        public const byte PING_WAIT = 100;

        /* Offset to store adaptive compression index.  This is added to the connection
         compression seed for storing the connections adaptive compression index in the
         temporary storage so that the speed of compress/decompress operations can be
         tracked to give the algorithms more information about which compression index
         to use
      */
        public const byte TEMP_COMPRESSION_OFFSET = 10;

        /* Minimum length of a stream to attempt to compress, 16 bytes.
      */
        public const byte MIN_COMPRESS_SIZE = 16;

        /* If the communications protocol is set to normal, this is the
         length below which no compression is attempted at all.
      */
        public const ushort FAST_COMPRESS_SIZE = 1024;
    }
}
