/*
 * Holds the type codes, interval subtype flags, storage sizes and precision and scale limits
 * shared by code that works with typed values. It also keeps two static variables, an empty string
 * array and a text encoding. The static constructor first forces the Delphi System unit's class
 * constructor to run, then calls Initialize to fill both variables.
 */
using System.Runtime.CompilerServices;
using System.Text;
using Borland.Delphi;
using Borland.Delphi.Units;

namespace edbtype.Units
{
    /// <summary>
    /// Main class for unit edbtype
    /// </summary>
    public sealed class edbtype
    {
        /// <summary>
        /// module-level fields
        /// </summary>
        private static class ModuleTypes
        {
            /// <summary>
            /// ModuleTypes has no code that assigns these private arrays, so each stays null.
            /// </summary>
            private static byte[] TEDBBytes;
            private static ushort[] TEDBWords;
            private static uint[] TEDBLongWords;
            private static int[] TEDBIntegers;
            private static long[] TEDBLargeInts;
            private static long[][] TEDBLargeIntsArray;
            private static string[] TEDBStringsArray;
            private static string[] EDBStringsArray;
        }
        /// <summary>
        /// module-level constants
        /// </summary>
        public const byte MAX_TYPES = 15;
        /// <summary>
        /// Type codes run from 0 to 14, so MAX_TYPES equals the number of codes, 15.
        /// </summary>
        public const byte TYPE_UNKNOWN = 0;
        public const byte TYPE_CHAR = 1;
        public const byte TYPE_BYTE = 2;
        public const byte TYPE_BLOB = 3;
        public const byte TYPE_BOOL = 4;
        public const byte TYPE_INT16 = 5;
        public const byte TYPE_INT32 = 6;
        public const byte TYPE_INT64 = 7;
        public const byte TYPE_FLOAT = 8;
        public const byte TYPE_DECIMAL = 9;
        public const byte TYPE_DATE = 10;
        public const byte TYPE_TIME = 11;
        public const byte TYPE_TIMESTAMP = 12;
        public const byte TYPE_YEARMONTHINTERVAL = 13;
        public const byte TYPE_DAYTIMEINTERVAL = 14;
        public const byte SUBTYPE_UNKNOWN = 0;
        /// <summary>
        /// Year and month subtypes are separate bits, so YEARMONTH is their union: 4 | 2 = 6.
        /// </summary>
        public const byte SUBTYPE_YEAR = 4;
        public const byte SUBTYPE_MONTH = 2;
        public const byte SUBTYPE_YEARMONTH = 6;
        /// <summary>
        /// Day through millisecond are single bits from 128 down to 8, so a range is the OR of its
        /// parts. For example, DAYMSEC is 128 | 64 | 32 | 16 | 8 = 248 and MINSEC is 32 | 16 = 48.
        /// </summary>
        public const byte SUBTYPE_DAY = 128;
        public const byte SUBTYPE_HOUR = 64;
        public const byte SUBTYPE_MIN = 32;
        public const byte SUBTYPE_SEC = 16;
        public const byte SUBTYPE_MSEC = 8;
        public const byte SUBTYPE_DAYHOUR = 192;
        public const byte SUBTYPE_DAYMIN = 224;
        public const byte SUBTYPE_DAYSEC = 240;
        public const byte SUBTYPE_DAYMSEC = 248;
        public const byte SUBTYPE_HOURMIN = 96;
        public const byte SUBTYPE_HOURSEC = 112;
        public const byte SUBTYPE_HOURMSEC = 120;
        public const byte SUBTYPE_MINSEC = 48;
        public const byte SUBTYPE_MINMSEC = 56;
        public const byte SUBTYPE_SECMSEC = 24;
        public const byte SUBTYPE_FIXED = 130;
        public const byte SUBTYPE_GUID = 140;
        public const byte SUBTYPE_CLOB = 150;
        public const byte TYPE_GUID_LENGTH = 38;
        public const byte TYPE_BLOB_SIZE = 8;
        public const uint TYPE_BOOL_SIZE = 1;
        public const uint TYPE_INT16_SIZE = 2;
        public const uint TYPE_UINT16_SIZE = 2;
        public const uint TYPE_INT32_SIZE = 4;
        public const uint TYPE_INT64_SIZE = 8;
        public const uint TYPE_FLOAT_SIZE = 8;
        public const uint TYPE_DECIMAL_SIZE = 8;
        public const uint TYPE_DATE_SIZE = 4;
        public const uint TYPE_TIME_SIZE = 4;
        public const uint TYPE_TIMESTAMP_SIZE = 8;
        public const uint TYPE_YEARMONTHINTERVAL_SIZE = 4;
        public const uint TYPE_DAYTIMEINTERVAL_SIZE = 8;
        public const byte DOUBLE_PRECISION = 16;
        public const byte DECIMAL_PRECISION = 19;
        public const byte DEFAULT_SCALE = 0;
        /// <summary>
        /// Scale is bounded from 0 to 4 inclusive, and the default sits at the lower bound.
        /// </summary>
        public const byte MIN_SCALE = 0;
        public const byte MAX_SCALE = 4;
        
        /// <summary>
        /// variables
        /// </summary>
        public static string[] EmptyEDBStringsArray = null;
        /// <summary>
        /// Both variables stay null until Initialize runs from the static constructor.
        /// </summary>
        public static Encoding EDBTextEncoding = null;
        static edbtype()
        {
            RuntimeHelpers.RunClassConstructor(typeof(edbtype).TypeHandle);
            // This makes sure the Delphi System unit's static setup has finished before Initialize
            // runs.
            RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
            Initialize();
        }
        /// <summary>
        /// Initialize is public, so calling it again swaps in a new empty array and resets the
        /// encoding.
        /// </summary>
        public static void Initialize()
        {
            EmptyEDBStringsArray = (new string[0]);
            // Encoding.Unicode is UTF-16 little-endian, so text uses two bytes per character in
            // the Basic Multilingual Plane.
            EDBTextEncoding = Encoding.Unicode;
        }
    }
}
