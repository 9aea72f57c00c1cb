/*
 * Defines byte codes for the engine's column types and subtypes, the storage sizes of fixed-width
 * types, and precision and scale limits, all as compile-time constants. The only runtime state is
 * EmptyEDBStringsArray, which the static constructor fills through aut before the class is first
 * used.
 */
using System;
using System.Drawing;

using Borland.Delphi;

namespace Evberel.TelriTia.Data.Engine.Units
{
	public sealed class edbtype
	{
		//
		// Public constants
		//

		// Type constants

		public const byte MAX_TYPES = 15;

		/// <summary>
		/// Type codes run from 0 to 14, so MAX_TYPES of 15 equals the number of defined codes.
		/// </summary>
		public const byte TYPE_UNKNOWN		=  0;
		public const byte TYPE_CHAR			=  1;
		public const byte TYPE_BYTE			=  2;
		public const byte TYPE_BLOB			=  3;
		public const byte TYPE_BOOL			=  4;
		public const byte TYPE_INT16		=  5;
		public const byte TYPE_INT32		=  6;
		public const byte TYPE_INT64		=  7;
		public const byte TYPE_FLOAT		=  8;
		public const byte TYPE_DECIMAL		=  9;
		public const byte TYPE_DATE			= 10;
		public const byte TYPE_TIME			= 11;
		public const byte TYPE_TIMESTAMP	= 12;

		public const byte TYPE_YEARMONTHINTERVAL	= 13;
		public const byte TYPE_DAYTIMEINTERVAL		= 14;

		public const byte SUBTYPE_UNKNOWN = 0;

		/// <summary>
		/// Year-month subtypes are single bits that combine by OR: YEAR 4 | MONTH 2 gives YEARMONTH
		/// 6.
		/// </summary>
		public const byte SUBTYPE_YEAR		=   4;
		public const byte SUBTYPE_MONTH		=   2;
		public const byte SUBTYPE_YEARMONTH	=   6;

		/// <summary>
		/// Each day-time unit takes one bit, from 128 down to 8, so a range subtype is the OR of
		/// every unit from its first to its last: DAYSEC is 128|64|32|16 = 240, and SECMSEC is 16|8
		/// = 24.
		/// </summary>
		public const byte SUBTYPE_DAY	=  128;
		public const byte SUBTYPE_HOUR	=   64;
		public const byte SUBTYPE_MIN	=   32;
		public const byte SUBTYPE_SEC	=   16;
		public const byte SUBTYPE_MSEC	=    8;

		public const byte SUBTYPE_DAYHOUR	=  192;
		public const byte SUBTYPE_DAYMIN	=  224;
		public const byte SUBTYPE_DAYSEC	=  240;
		public const byte SUBTYPE_DAYMSEC	=  248;
		public const byte SUBTYPE_HOURMIN	=   96;
		public const byte SUBTYPE_HOURSEC	=  112;
		public const byte SUBTYPE_HOURMSEC	=  120;
		public const byte SUBTYPE_MINSEC	=   48;
		public const byte SUBTYPE_MINMSEC	=   56;
		public const byte SUBTYPE_SECMSEC	=   24;

		public const byte SUBTYPE_FIXED		= 130;

		public const byte SUBTYPE_GUID		= 140;
		public const byte SUBTYPE_CLOB		= 150;

		// Size constants

		public const byte TYPE_CHAR_GUID_LENGTH = 38;
		public const byte TYPE_BYTE_GUID_LENGTH = 16;

		public const byte TYPE_BLOB_SIZE = 8;

		/// <summary>
		/// Sizes are in bytes; the interval sizes match DATE (4) and TIMESTAMP (8).
		/// </summary>
		public const uint TYPE_BOOL_SIZE		= 1;

		public const uint TYPE_INT16_SIZE		= 2;
		public const uint TYPE_UINT16_SIZE		= 2;
		public const uint TYPE_INT32_SIZE		= 4;
		public const uint TYPE_INT64_SIZE		= 8;

		public const uint TYPE_FLOAT_SIZE		= 8;
		public const uint TYPE_DECIMAL_SIZE		= 8;

		public const uint TYPE_DATE_SIZE		= 4;
		public const uint TYPE_TIME_SIZE		= 4;
		public const uint TYPE_TIMESTAMP_SIZE	= 8;

		public const uint TYPE_YEARMONTHINTERVAL_SIZE	= 4;
		public const uint TYPE_DAYTIMEINTERVAL_SIZE		= 8;

		// Auxiliary constants

		public const byte DOUBLE_PRECISION	= 16;
		public const byte DECIMAL_PRECISION	= 19;

		public const byte DEFAULT_SCALE	= 0;
		public const byte MIN_SCALE		= 0;
		public const byte MAX_SCALE		= 4;

		//
		// Private types
		//

		private static class tx
		{
			//
			// Private variables
			//

			private static bool[] TEDBBooleans;
			private static byte[] TEDBBytes;
			private static UInt16[] TEDBWords;
			private static int[] TEDBIntegers;
			private static UInt32[] TEDBLongWords;
			private static UInt32[][] TEDBLongWordsArray;
			private static IntPtr TEDBIntPtr;
			private static char[] TEDBChars;
			private static char[] TEDBUnicodeChars;
			private static Borland.Delphi.AnsiChar[] TEDBAnsiChars;
			private static string[] TEDBStringsArray;
			private static string[] EDBStringsArray;
		}

		/// <summary>
		/// Holds a non-null empty array once the static constructor has run.
		/// </summary>
		public static string[] EmptyEDBStringsArray;

		static edbtype()
		{
			// Initialization section
			
			edbtype.aut();
		}

		public static void aut()
		{
			// Array.Resize on a null reference allocates a new zero-length array, so this turns
			// the field from null into an empty array.
			Array.Resize(ref edbtype.EmptyEDBStringsArray, 0);
		}
	}
}
