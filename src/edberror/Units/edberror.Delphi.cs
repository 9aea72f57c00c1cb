/*
 * Holds the numeric error and callback codes used throughout the edb units as compile-time
 * constants. Its static constructor forces the class constructors of the units it depends on to
 * run, in a fixed order, before calling its own empty Initialize hook.
 */
namespace edberror.Units {
  using System.Runtime.CompilerServices;
  
  
  public sealed class edberror {
    
    /// <summary>
    /// Zero means no error. Codes that fit below 256 are typed byte and the rest ushort, so compare
    /// them by value rather than by declared type.
    /// </summary>
    public const byte EDB_ERROR_NONE = 0;
    
    /// <summary>
    /// At 9999 this is the largest code, above the callback block at 9000 to 9003.
    /// </summary>
    public const ushort EDB_ERROR_UNKNOWN = 9999;
    
    /// <summary>
    /// The 9000 block holds callback codes rather than failures, so they stay apart from the error
    /// families that run from 100 to 1500.
    /// </summary>
    public const ushort EDB_CALLBACK_LOGIN = 9000;
    
    public const ushort EDB_CALLBACK_PROGRESS = 9001;
    
    public const ushort EDB_CALLBACK_STATUSMSG = 9002;
    
    public const ushort EDB_CALLBACK_LOGMSG = 9003;
    
    public const byte EDB_ERROR_VALIDATE = 100;
    
    public const byte EDB_ERROR_UPDATE = 101;
    
    public const byte EDB_ERROR_SYSTEM = 200;
    
    public const byte EDB_ERROR_DEPENDENCY = 201;
    
    public const byte EDB_ERROR_MODULE = 202;
    
    /// <summary>
    /// Each family takes one block of a hundred and numbers its members upward from the block
    /// start. For example, 400 through 408 run without gaps, so a new member of that family would
    /// take 409.
    /// </summary>
    public const ushort EDB_ERROR_LOCK = 300;
    
    public const ushort EDB_ERROR_UNLOCK = 301;
    
    public const ushort EDB_ERROR_EXISTS = 400;
    
    public const ushort EDB_ERROR_NOTFOUND = 401;
    
    public const ushort EDB_ERROR_NOTOPEN = 402;
    
    public const ushort EDB_ERROR_READONLY = 403;
    
    public const ushort EDB_ERROR_TRANS = 404;
    
    public const ushort EDB_ERROR_MAXIMUM = 405;
    
    public const ushort EDB_ERROR_IDENTIFIER = 406;
    
    public const ushort EDB_ERROR_FULL = 407;
    
    public const ushort EDB_ERROR_OPEN = 408;
    
    public const ushort EDB_ERROR_NOLOGIN = 500;
    
    public const ushort EDB_ERROR_LOGIN = 501;
    
    public const ushort EDB_ERROR_ADMIN = 502;
    
    public const ushort EDB_ERROR_PRIVILEGE = 503;
    
    public const ushort EDB_ERROR_MAXSESSIONS = 504;
    
    public const ushort EDB_ERROR_FILEMANAGER = 600;
    
    public const ushort EDB_ERROR_CORRUPT = 601;
    
    public const ushort EDB_ERROR_COMPILE = 700;
    
    public const ushort EDB_ERROR_BINDING = 800;
    
    public const ushort EDB_ERROR_STATEMENT = 900;
    
    public const ushort EDB_ERROR_PROCEDURE = 901;
    
    public const ushort EDB_ERROR_VIEW = 902;
    
    public const ushort EDB_ERROR_JOB = 903;
    
    public const ushort EDB_ERROR_IMPORT = 904;
    
    public const ushort EDB_ERROR_EXPORT = 905;
    
    public const ushort EDB_ERROR_CURSOR = 1000;
    
    public const ushort EDB_ERROR_FILTER = 1001;
    
    public const ushort EDB_ERROR_LOCATE = 1002;
    
    public const ushort EDB_ERROR_STREAM = 1003;
    
    public const ushort EDB_ERROR_CONSTRAINT = 1004;
    
    public const ushort EDB_ERROR_LOCKROW = 1005;
    
    public const ushort EDB_ERROR_UNLOCKROW = 1006;
    
    public const ushort EDB_ERROR_ROWDELETED = 1007;
    
    public const ushort EDB_ERROR_ROWMODIFIED = 1008;
    
    public const ushort EDB_ERROR_CONSTRAINED = 1009;
    
    public const ushort EDB_ERROR_ROWVISIBILITY = 1010;
    
    public const ushort EDB_ERROR_VALUE = 1011;
    
    /// <summary>
    /// The 1100 block runs from 1100 through 1108.
    /// </summary>
    public const ushort EDB_ERROR_CLIENTCONN = 1100;
    
    public const ushort EDB_ERROR_CLIENTLOST = 1101;
    
    public const ushort EDB_ERROR_SERVERLOST = 1102;
    
    public const ushort EDB_ERROR_INVREQUEST = 1103;
    
    public const ushort EDB_ERROR_ADDRBLOCK = 1104;
    
    public const ushort EDB_ERROR_ENCRYPTREQ = 1105;
    
    public const ushort EDB_ERROR_WRONGVER = 1106;
    
    public const ushort EDB_ERROR_SESSIONNOTFOUND = 1107;
    
    public const ushort EDB_ERROR_SESSIONCURRENT = 1108;
    
    public const ushort EDB_ERROR_COMPRESS = 1200;
    
    public const ushort EDB_ERROR_DECOMPRESS = 1201;
    
    public const ushort EDB_ERROR_BACKUP = 1300;
    
    public const ushort EDB_ERROR_RESTORE = 1301;
    
    public const ushort EDB_ERROR_PUBLISH = 1302;
    
    public const ushort EDB_ERROR_UNPUBLISH = 1303;
    
    public const ushort EDB_ERROR_FORMAT = 1400;
    
    /// <summary>
    /// 1500 is the highest block used by the error families.
    /// </summary>
    public const ushort EDB_ERROR_USER = 1500;
    
    /// <summary>
    /// The runtime runs this constructor at most once, before the first use of the class.
    /// </summary>
    static edberror() {
      // This type's own constructor is already running, so the call returns without running it
      // again.
      RuntimeHelpers.RunClassConstructor(typeof(edberror).TypeHandle);
      // The dependent units are initialised in this order, so any static state they build exists
      // before Initialize runs.
      RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
      RuntimeHelpers.RunClassConstructor(typeof(edbtype.Units.edbtype).TypeHandle);
      RuntimeHelpers.RunClassConstructor(typeof(edbcommon.Units.edbcommon).TypeHandle);
      RuntimeHelpers.RunClassConstructor(typeof(edbconsts.Units.edbconsts).TypeHandle);
      RuntimeHelpers.RunClassConstructor(typeof(edbstring.Units.edbstring).TypeHandle);
      Initialize();
    }
    
    /// <summary>
    /// Has no body. It is public, so calling it again from outside does no harm.
    /// </summary>
    public static void Initialize() {
    }
  }
}
