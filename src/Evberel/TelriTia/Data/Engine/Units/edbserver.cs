using Borland.Delphi;

using System.Runtime.CompilerServices;
namespace Evberel.TelriTia.Data.Engine.Units
{
    /// <summary>
    /// Server defaults. Each MIN_* constant is the lower bound for its matching DEFAULT_* value.
    /// </summary>
    public sealed class edbserver
    {
        // Constant definitions

        /* The default server name, sent as part of the handshake so that the
      client can verify which TelriTia Server they're talking to */
        public const string DEFAULT_SERVER_NAME = "EDBSrvr";
        // The default command line tool name, EDBCmd.exe
        public const string DEFAULT_CMDLINE_NAME = "EDBCmd";
        // The default server description, which appears in various places on the client
        public const string DEFAULT_SERVER_DESC = "TelriTia Server";

        /* The number of threads stored for reuse when a client thread
      terminates, default 10 */
        public const byte DEFAULT_THREAD_CACHE_SIZE = 10;

        /* The minimum number of threads stored for reuse when a client thread
      terminates, 1 */
        public const byte MIN_THREAD_CACHE_SIZE = 1;

        // Default dead session interval, default 30 seconds
        public const byte DEFAULT_DEADSESSION_INTERVAL = 30;

        // Default minimum dead session interval, 30 seconds
        public const byte MIN_DEADSESSION_INTERVAL = 30;

        /* The default number of seconds a dead session will stick around for
      a client to reconnect to it, default 300 seconds */
        public const ushort DEFAULT_DEADSESSION_EXPIRATION = 300;

        // The default minimum number of seconds, 10 seconds
        public const byte MIN_DEADSESSION_EXPIRATION = 10;

        /* Default maximum number of dead sessions cached at any given time,
      the default is 64 */
        public const byte DEFAULT_MAX_DEADSESSIONS = 64;

        // Default minimum number of dead sessions, 1
        public const byte MIN_MAX_DEADSESSIONS = 1;

        /* The special string you can use to set the local and remote addresses
   to all vs. a single address
   */
        public const string ALL_ADDRESSES = "*";

        /* The period of time, in milliseconds, that the engine will
      wait between attempts to connect the listener to the socket,
      defaults to 200 milliseconds */
        public const byte RECONNECT_SLEEP = 200;

        /* The number of bytes in the rowstate buffer for one fetched row.
   Incorporates an extra place at the end for the rowstate byte for
   the row */
        public const uint ROWSTATE_SIZE = 4;

        // Server session name for the job manager
        public const string JOB_SESSION_NAME = "JobManager";
        // Server session description for the job manager
        public const string JOB_SESSION_DESC = "Job Manager Session";
    }
}
