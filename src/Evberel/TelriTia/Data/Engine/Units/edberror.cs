/*
 * Defines the engine's numeric error and callback codes as constants, grouped in blocks of
 * hundreds. A static constructor forces the class constructors of the Delphi System unit and the
 * edbtype, edbconsts and edbstring units to run before it calls Initialize. Callers read the
 * constants directly through the type name, and Initialize does no work. The only order the code
 * sets is that those units initialize before Initialize runs.
 */
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Borland.Delphi.Units;

using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine.Units
{
    /// <summary>
    /// Sealed, and every member shown is a constant or static, so callers use it only through the
    /// type name.
    /// </summary>
    public sealed class edberror
    {
        /// <summary>
        /// Codes from 0 through 202 are typed byte because each fits in 0..255. From 300 up they
        /// are ushort, since 300 is past byte's 255 limit. Both widen implicitly to int, so a code
        /// from either group compares directly against an int error value.
        /// </summary>
        public const byte EDB_ERROR_NONE = 0;
        public const byte EDB_ERROR_VALIDATE = 100;
        public const byte EDB_ERROR_UPDATE = 101;
        public const byte EDB_ERROR_SYSTEM = 200;
        public const byte EDB_ERROR_DEPENDENCY = 201;
        public const byte EDB_ERROR_MODULE = 202;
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
        public const ushort EDB_ERROR_CONFIG = 409;
        /// <summary>
        /// Each hundreds block gathers related codes. The 500s cover login, privilege and session,
        /// the 1000s cover cursor and row operations, and the 1100s cover client and server
        /// connections.
        /// </summary>
        public const ushort EDB_ERROR_NOLOGIN = 500;
        public const ushort EDB_ERROR_LOGIN = 501;
        public const ushort EDB_ERROR_ADMIN = 502;
        public const ushort EDB_ERROR_PRIVILEGE = 503;
        public const ushort EDB_ERROR_MAXSESSIONS = 504;
        public const ushort EDB_ERROR_SERVER = 505;
        public const ushort EDB_ERROR_SESSIONLOCK = 506;
        public const ushort EDB_ERROR_FILEMANAGER = 600;
        public const ushort EDB_ERROR_CORRUPT = 601;
        public const ushort EDB_ERROR_COMPILE = 700;
        public const ushort EDB_ERROR_DEBUG = 701;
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
        public const ushort EDB_ERROR_CLIENTCONN = 1100;
        public const ushort EDB_ERROR_CLIENTLOST = 1101;
        public const ushort EDB_ERROR_SERVERLOST = 1102;
        public const ushort EDB_ERROR_INVREQUEST = 1103;
        public const ushort EDB_ERROR_ADDRBLOCK = 1104;
        public const ushort EDB_ERROR_ENCRYPTREQ = 1105;
        public const ushort EDB_ERROR_WRONGVER = 1106;
        public const ushort EDB_ERROR_SESSIONNOTFOUND = 1107;
        public const ushort EDB_ERROR_SESSIONCURRENT = 1108;
        public const ushort EDB_ERROR_SESSIONLICENSE = 1109;
        public const ushort EDB_ERROR_CHARSET = 1110;
        public const ushort EDB_ERROR_COMPRESS = 1200;
        public const ushort EDB_ERROR_DECOMPRESS = 1201;
        public const ushort EDB_ERROR_BACKUP = 1300;
        public const ushort EDB_ERROR_RESTORE = 1301;
        public const ushort EDB_ERROR_PUBLISH = 1302;
        public const ushort EDB_ERROR_UNPUBLISH = 1303;
        public const ushort EDB_ERROR_SAVEUPDATES = 1304;
        public const ushort EDB_ERROR_LOADUPDATES = 1305;
        public const ushort EDB_ERROR_STORE = 1306;
        public const ushort EDB_ERROR_CACHEUPDATES = 1307;
        public const ushort EDB_ERROR_FORMAT = 1400;
        public const ushort EDB_ERROR_USER = 1500;
        /// <summary>
        /// Codes from 9000 are callback kinds rather than errors and sit apart from the error
        /// blocks. 9999 is above them all as the unknown error.
        /// </summary>
        public const ushort EDB_CALLBACK_LOGIN = 9000;
        public const ushort EDB_CALLBACK_PROGRESS = 9001;
        public const ushort EDB_CALLBACK_STATUSMSG = 9002;
        public const ushort EDB_CALLBACK_LOGMSG = 9003;
        public const ushort EDB_CALLBACK_DEBUGNOTIFY = 9004;
        public const ushort EDB_CALLBACK_DEBUGCOMPLETE = 9005;
        public const ushort EDB_CALLBACK_PING = 9500;
        public const ushort EDB_ERROR_UNKNOWN = 9999;

        static edberror()
        {
            // Asking the CLR for this type's own class constructor while it is already running on
            // this thread returns at once, so this does not recurse.
            RuntimeHelpers.RunClassConstructor(typeof(edberror).TypeHandle);
            // The dependent units initialize in this order, all before Initialize, so anything
            // from them is ready by the time Initialize runs.
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(edbtype).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(edbconsts).TypeHandle);
            RuntimeHelpers.RunClassConstructor(typeof(edbstring).TypeHandle);
            Initialize();
        }

        /// <summary>
        /// Empty. It is public, so it can be called directly, and the static constructor calls it
        /// as its last step.
        /// </summary>
        public static void Initialize()
        {
        }

        /// <summary>
        /// Private nested static class holding one private static field of type EEDBException,
        /// whose name is the same as its type.
        /// </summary>
        private static class ExceptionTypes
        {
            private static EEDBException EEDBException;
        }
    }
}
