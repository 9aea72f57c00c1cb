/*
 * Converts between, and does arithmetic on, three integer encodings. A date is a day count in
 * which 1 is 1 January of year 1 under Gregorian leap rules applied back to year 1. A time is
 * milliseconds since midnight, and a timestamp is date × 86,400,000 plus time. The Parse functions
 * split these integers into year/month/day and hour/minute/second/millisecond records; the
 * arithmetic functions add or subtract interval parts field by field; the Adjust routines borrow
 * or carry out-of-range fields into their neighbours; and the Make functions range-check and
 * rebuild the integer. Interval values are millisecond or month counts whose parsing and
 * rebuilding depend on a type code that selects which units are kept. Further helpers convert to
 * and from Borland TDateTime through a fixed day offset, measure gaps between timestamps, format
 * second counts as text and compute ISO weekday, day-of-year and week numbers, with only constant
 * tables as shared state.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Classes;
using Borland.Delphi.Cache;
using Borland.Delphi.Collections;
using Borland.Delphi.Data;
using Borland.Delphi.Globalization;
using Borland.Delphi.Security;
using Borland.Delphi.Threading;
using Borland.Delphi.Tools;
using Borland.Delphi.Units;
using Borland.Delphi.VarHlp;
using VarPkg;
using edbtype.Units;
using edbstring.Units;
using edbcommon.Units;
using edbmath.Units;
namespace edbdatetime.Units
{
	/// <summary>
	/// All members are static; the class holds only constants and one static month-length table.
	/// </summary>
	public sealed class edbdatetime
	{
		/// <summary>
		/// Codes 0 through 4; the interval type codes that ParseYearMonthInterval and
		/// ParseDayTimeInterval switch on are separate literal values.
		/// </summary>
		public const byte INTERVAL_ONCE = 0;
		public const byte INTERVAL_HOURLY = 1;
		public const byte INTERVAL_DAILY = 2;
		public const byte INTERVAL_WEEKLY = 3;
		public const byte INTERVAL_MONTHLY = 4;
		/// <summary>
		/// Codes 32 to 36 equal the WeekNumber values IsDayofMonth accepts: first through fourth
		/// occurrence, then last occurrence, of a weekday in a month.
		/// </summary>
		public const byte MONTHLY_FIRST_DOW = 32;
		public const byte MONTHLY_SECOND_DOW = 33;
		public const byte MONTHLY_THIRD_DOW = 34;
		public const byte MONTHLY_FOURTH_DOW = 35;
		public const byte MONTHLY_LAST_DOW = 36;
		/// <summary>
		/// Upper bound for years; MakeDate enforces the same 9999 limit with a literal.
		/// </summary>
		public const ushort MAX_YEARS = 9999;
		public const byte MONTHS_PER_YEAR = 12;
		public const byte DAYS_PER_WEEK = 7;
		public const byte DAYS_PER_MONTH = 31;
		public const ushort DAYS_PER_YEAR = 365;
		/// <summary>
		/// 1461 = 4 × 365 + 1, 36524 = 100 × 365 + 24 and 146097 = 400 × 365 + 97 leap days;
		/// ParseDate uses these same values as literals.
		/// </summary>
		public const ushort DAYS_PER_4_YEARS = 1461;
		public const ushort DAYS_PER_100_YEARS = 36524;
		public const uint DAYS_PER_400_YEARS = 146097;
		public const byte HOURS_PER_DAY = 24;
		public const byte MINS_PER_HOUR = 60;
		public const byte SECS_PER_MIN = 60;
		public const ushort SECS_PER_HOUR = 3600;
		public const uint SECS_PER_DAY = 86400;
		public const uint SECS_PER_WEEK = 604800;
		/// <summary>
		/// 31 days × 86,400 seconds; TextTimeInterval treats a month as exactly this many seconds.
		/// </summary>
		public const uint SECS_PER_MONTH = 2678400;
		public const ushort MSECS_PER_SEC = 1000;
		public const ushort MSECS_PER_MIN = 60000;
		public const uint MSECS_PER_HOUR = 3600000;
		public const uint MSECS_PER_DAY = 86400000;
		public const uint MSECS_PER_WEEK = 604800000;
		/// <summary>
		/// One millisecond as a fraction of a day, 1 / 86,400,000, the same scale used when
		/// TDateTime day fractions are converted to milliseconds below.
		/// </summary>
		public const double MILLISECOND = 1.1574074074074074E-8;
		/// <summary>
		/// Month lengths indexed [leap][month − 1]: row 0 for common years, row 1 with a 29-day
		/// February, picked everywhere by IsLeapYear(...) ? 1 : 0. readonly fixes only the array
		/// reference; callers copy a row into a local 12-element buffer and read from that.
		/// </summary>
		public static readonly ushort[][] MonthDays = new ushort[][]
		{
			new ushort[]
			{
				31,
				28,
				31,
				30,
				31,
				30,
				31,
				31,
				30,
				31,
				30,
				31
			},
			new ushort[]
			{
				31,
				29,
				31,
				30,
				31,
				30,
				31,
				31,
				30,
				31,
				30,
				31
			}
		};
		/// <summary>
		/// Ordered largest to smallest to match the six slots TextTimeInterval fills; an "s" is
		/// appended there when a count is not 1.
		/// </summary>
		internal static readonly string[] IntervalUnitNames = new string[] { "Month", "Week", "Day", "Hour", "Minute", "Second" };
		/// <summary>
		/// Forces the type initializers of the runtime and sibling units this class calls into to
		/// run first, in this fixed order, before Initialize.
		/// </summary>
		static edbdatetime()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbtype.Units.edbtype).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbmath.Units.edbmath).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommon.Units.edbcommon).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbstring.Units.edbstring).TypeHandle);
			// Initialize has an empty body, so this call adds nothing beyond the dependency
			// initialization above.
			Initialize();
		}

		/// <summary>
		/// Date to the timestamp of its midnight. The 86400000L literal makes the multiply 64-bit;
		/// a date such as 730180 gives about 6.3 × 10^13, far past int range.
		/// </summary>
		public static long DateToTimeStamp(int Date)
		{
			long ret = Date * 86400000L;
			return ret;
		}

		/// <summary>
		/// Months counted from year 0 month 1: 2024-03 gives 12 × 2024 + 2 = 24290. The day of
		/// month is ignored, so differences come out in whole months.
		/// </summary>
		public static int DateToMonths(int DateValue)
		{
			int ret;
			TEDBParsedDate ParsedDate = ParseDate(DateValue);
			ret = 12 * ParsedDate.Year + (ParsedDate.Month - 1);
			return ret;
		}

		/// <summary>
		/// A time is already milliseconds since midnight, which is a timestamp whose date part is
		/// 0.
		/// </summary>
		public static long TimeToTimeStamp(int Time)
		{
			long ret = Time;
			return ret;
		}

		/// <summary>
		/// Integer division truncates toward zero, so a timestamp under one day gives date 0 and a
		/// negative timestamp rounds toward zero rather than down.
		/// </summary>
		public static int DateFromTimeStamp(long TimeStamp)
		{
			int ret = (int)(TimeStamp / 86400000L);
			return ret;
		}

		/// <summary>
		/// Remainder after whole days are removed; it takes the sign of TimeStamp, so negative
		/// inputs give a negative time.
		/// </summary>
		public static int TimeFromTimeStamp(long TimeStamp)
		{
			int ret = (int)(TimeStamp % 86400000L);
			return ret;
		}

		/// <summary>
		/// (Year &amp; 3) != 0 means not divisible by 4, and centuries are leap only when divisible
		/// by 400: 1900 gives false, 2000 and 2024 give true.
		/// </summary>
		internal static bool IsLeapYear(ushort Year)
		{
			int tmpInt;
			if ((Year & 3) != 0 || (((uint)Year % 100) == 0U && ((uint)Year % 400) != 0U))
			{
				tmpInt = 0;
			}
			else
			{
				tmpInt = 1;
			}
			bool ret = tmpInt != 0;
			return ret;
		}

		/// <summary>
		/// Normalises, in place, a date whose month or day was pushed out of range by arithmetic.
		/// Days below 1 borrow the length of the preceding month, months are wrapped into 1..12
		/// with the year carried, then days past the month end roll forward. LocalMonthDays is
		/// reloaded whenever the year changes, so February's length follows the current year.
		/// </summary>
		public static void AdjustParsedDate(ref TEDBParsedDate ParsedDate)
		{
			ushort[] LocalMonthDays = new ushort[12];
			Array.Copy(MonthDays[IsLeapYear((ushort)ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
			// Borrowing step: 2023-03-00 becomes month 2 with day 0 + 28 = 28, giving 2023-02-28.
			while (ParsedDate.Day < 1)
			{
				ParsedDate.Month = ParsedDate.Month - 1;
				while (ParsedDate.Month < 1)
				{
					ParsedDate.Month = ParsedDate.Month + 12;
					ParsedDate.Year = ParsedDate.Year - 1;
					Array.Copy(MonthDays[IsLeapYear((ushort)ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
				}
				// Adds the length of the month just moved into, not the month being left.
				ParsedDate.Day = ParsedDate.Day + LocalMonthDays[ParsedDate.Month - 1];
			}
			while (ParsedDate.Month < 1)
			{
				ParsedDate.Month = ParsedDate.Month + 12;
				ParsedDate.Year = ParsedDate.Year - 1;
				Array.Copy(MonthDays[IsLeapYear((ushort)ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
			}
			while (ParsedDate.Month > 12)
			{
				ParsedDate.Month = ParsedDate.Month - 12;
				ParsedDate.Year = ParsedDate.Year + 1;
				Array.Copy(MonthDays[IsLeapYear((ushort)ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
			}
			// Roll-forward step: 2023-02-31 subtracts 28 and advances, giving 2023-03-03; the
			// inner loop wraps December into January of the next year.
			while (ParsedDate.Day > LocalMonthDays[ParsedDate.Month - 1])
			{
				ParsedDate.Day = ParsedDate.Day - LocalMonthDays[ParsedDate.Month - 1];
				ParsedDate.Month = ParsedDate.Month + 1;
				while (ParsedDate.Month > 12)
				{
					ParsedDate.Month = ParsedDate.Month - 12;
					ParsedDate.Year = ParsedDate.Year + 1;
					Array.Copy(MonthDays[IsLeapYear((ushort)ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
				}
			}
			while (ParsedDate.Month > 12)
			{
				ParsedDate.Month = ParsedDate.Month - 12;
				ParsedDate.Year = ParsedDate.Year + 1;
				Array.Copy(MonthDays[IsLeapYear((ushort)ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
			}
		}

		/// <summary>
		/// Normalises a time in place by borrowing and carrying through milliseconds, seconds and
		/// minutes into Hour; 10:59:59 with MSecond 1500 becomes 11:00:00.500. Hour itself is never
		/// wrapped into 0..23, so a result past either end of the day leaves Hour at 24 or more, or
		/// below 0, for MakeTime to reject.
		/// </summary>
		public static void AdjustParsedTime(ref TEDBParsedTime ParsedTime)
		{
			// Negative fields are handled first so each borrow can cascade: −1 ms at 00:00:00.000
			// yields 999 ms, 59 s, 59 min and Hour −1.
			while (ParsedTime.MSecond < 0)
			{
				ParsedTime.MSecond = ParsedTime.MSecond + 1000;
				ParsedTime.Second = ParsedTime.Second - 1;
				while (ParsedTime.Second < 0)
				{
					ParsedTime.Second = ParsedTime.Second + 60;
					ParsedTime.Minute = ParsedTime.Minute - 1;
					while (ParsedTime.Minute < 0)
					{
						ParsedTime.Minute = ParsedTime.Minute + 60;
						ParsedTime.Hour = ParsedTime.Hour - 1;
					}
				}
			}
			while (ParsedTime.Second < 0)
			{
				ParsedTime.Second = ParsedTime.Second + 60;
				ParsedTime.Minute = ParsedTime.Minute - 1;
				while (ParsedTime.Minute < 0)
				{
					ParsedTime.Minute = ParsedTime.Minute + 60;
					ParsedTime.Hour = ParsedTime.Hour - 1;
				}
			}
			while (ParsedTime.Minute < 0)
			{
				ParsedTime.Minute = ParsedTime.Minute + 60;
				ParsedTime.Hour = ParsedTime.Hour - 1;
			}
			// Carries run after all borrows; a borrow leaves its field below the limit, so the two
			// passes do not undo each other.
			while (ParsedTime.MSecond >= 1000)
			{
				ParsedTime.MSecond = ParsedTime.MSecond - 1000;
				ParsedTime.Second = ParsedTime.Second + 1;
				while (ParsedTime.Second >= 60)
				{
					ParsedTime.Second = ParsedTime.Second - 60;
					ParsedTime.Minute = ParsedTime.Minute + 1;
					while (ParsedTime.Minute >= 60)
					{
						ParsedTime.Minute = ParsedTime.Minute - 60;
						ParsedTime.Hour = ParsedTime.Hour + 1;
					}
				}
			}
			while (ParsedTime.Second >= 60)
			{
				ParsedTime.Second = ParsedTime.Second - 60;
				ParsedTime.Minute = ParsedTime.Minute + 1;
				while (ParsedTime.Minute >= 60)
				{
					ParsedTime.Minute = ParsedTime.Minute - 60;
					ParsedTime.Hour = ParsedTime.Hour + 1;
				}
			}
			while (ParsedTime.Minute >= 60)
			{
				ParsedTime.Minute = ParsedTime.Minute - 60;
				ParsedTime.Hour = ParsedTime.Hour + 1;
			}
		}

		/// <summary>
		/// Same borrow-then-carry order as AdjustParsedTime, extended so Hour is wrapped into 0..23
		/// with whole days moved into ParsedDate. The date is then normalised as in
		/// AdjustParsedDate. Borrows run first (milliseconds down to hours, then day and month),
		/// carries follow in the same order, and a month wrap and a final day roll-forward finish.
		/// </summary>
		public static void AdjustParsedTimeStamp(ref TEDBParsedTimeStamp ParsedTimeStamp)
		{
			// Starts as twelve zeros and is filled only when a day is borrowed, or at the reload
			// before the carries run.
			ushort[] LocalMonthDays = new ushort[12];
			while (ParsedTimeStamp.ParsedTime.MSecond < 0)
			{
				ParsedTimeStamp.ParsedTime.MSecond = ParsedTimeStamp.ParsedTime.MSecond + 1000;
				ParsedTimeStamp.ParsedTime.Second = ParsedTimeStamp.ParsedTime.Second - 1;
				while (ParsedTimeStamp.ParsedTime.Second < 0)
				{
					ParsedTimeStamp.ParsedTime.Second = ParsedTimeStamp.ParsedTime.Second + 60;
					ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute - 1;
					while (ParsedTimeStamp.ParsedTime.Minute < 0)
					{
						ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute + 60;
						ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour - 1;
						// Each 24 hours borrowed takes one day from ParsedDate, which may in turn
						// borrow a month and a year.
						while (ParsedTimeStamp.ParsedTime.Hour < 0)
						{
							ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour + 24;
							ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - 1;
							Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
							while (ParsedTimeStamp.ParsedDate.Day < 1)
							{
								ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month - 1;
								while (ParsedTimeStamp.ParsedDate.Month < 1)
								{
									ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month + 12;
									ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year - 1;
									Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
								}
								ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1];
							}
						}
					}
				}
			}
			while (ParsedTimeStamp.ParsedTime.Second < 0)
			{
				ParsedTimeStamp.ParsedTime.Second = ParsedTimeStamp.ParsedTime.Second + 60;
				ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute - 1;
				while (ParsedTimeStamp.ParsedTime.Minute < 0)
				{
					ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute + 60;
					ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour - 1;
					while (ParsedTimeStamp.ParsedTime.Hour < 0)
					{
						ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour + 24;
						ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - 1;
						Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
						while (ParsedTimeStamp.ParsedDate.Day < 1)
						{
							ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month - 1;
							while (ParsedTimeStamp.ParsedDate.Month < 1)
							{
								ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month + 12;
								ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year - 1;
								Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
							}
							ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1];
						}
					}
				}
			}
			while (ParsedTimeStamp.ParsedTime.Minute < 0)
			{
				ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute + 60;
				ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour - 1;
				while (ParsedTimeStamp.ParsedTime.Hour < 0)
				{
					ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour + 24;
					ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - 1;
					Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
					while (ParsedTimeStamp.ParsedDate.Day < 1)
					{
						ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month - 1;
						while (ParsedTimeStamp.ParsedDate.Month < 1)
						{
							ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month + 12;
							ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year - 1;
							Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
						}
						ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1];
					}
				}
			}
			while (ParsedTimeStamp.ParsedTime.Hour < 0)
			{
				ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour + 24;
				ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - 1;
				Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
				while (ParsedTimeStamp.ParsedDate.Day < 1)
				{
					ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month - 1;
					while (ParsedTimeStamp.ParsedDate.Month < 1)
					{
						ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month + 12;
						ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year - 1;
						Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
					}
					ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1];
				}
			}
			// Loads the table for the current year before any carry loop reads it; a table still
			// holding zeros would make every Day look past the month end.
			Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
			// Day can be below 1 here without any time borrow, for example when a DayTime interval
			// subtracts days directly.
			while (ParsedTimeStamp.ParsedDate.Day < 1)
			{
				ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month - 1;
				while (ParsedTimeStamp.ParsedDate.Month < 1)
				{
					ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month + 12;
					ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year - 1;
					Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
				}
				ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1];
			}
			// Month can be below 1 after a YearMonth interval is subtracted; it is wrapped before
			// the carry loops index LocalMonthDays by Month.
			while (ParsedTimeStamp.ParsedDate.Month < 1)
			{
				ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month + 12;
				ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year - 1;
				Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
			}
			while (ParsedTimeStamp.ParsedTime.MSecond >= 1000)
			{
				ParsedTimeStamp.ParsedTime.MSecond = ParsedTimeStamp.ParsedTime.MSecond - 1000;
				ParsedTimeStamp.ParsedTime.Second = ParsedTimeStamp.ParsedTime.Second + 1;
				while (ParsedTimeStamp.ParsedTime.Second >= 60)
				{
					ParsedTimeStamp.ParsedTime.Second = ParsedTimeStamp.ParsedTime.Second - 60;
					ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute + 1;
					while (ParsedTimeStamp.ParsedTime.Minute >= 60)
					{
						ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute - 60;
						ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour + 1;
						// Hours carried to 24 or more add a day, rolling into the next month and
						// year as needed: 2023-12-31 23:59:59.999 plus 1 ms gives 2024-01-01
						// 00:00:00.000.
						while (ParsedTimeStamp.ParsedTime.Hour >= 24)
						{
							ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour - 24;
							ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + 1;
							while (ParsedTimeStamp.ParsedDate.Day > LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1])
							{
								ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1];
								ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month + 1;
								while (ParsedTimeStamp.ParsedDate.Month > 12)
								{
									ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month - 12;
									ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year + 1;
									Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
								}
							}
						}
					}
				}
			}
			while (ParsedTimeStamp.ParsedTime.Second >= 60)
			{
				ParsedTimeStamp.ParsedTime.Second = ParsedTimeStamp.ParsedTime.Second - 60;
				ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute + 1;
				while (ParsedTimeStamp.ParsedTime.Minute >= 60)
				{
					ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute - 60;
					ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour + 1;
					while (ParsedTimeStamp.ParsedTime.Hour >= 24)
					{
						ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour - 24;
						ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + 1;
						while (ParsedTimeStamp.ParsedDate.Day > LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1])
						{
							ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1];
							ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month + 1;
							while (ParsedTimeStamp.ParsedDate.Month > 12)
							{
								ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month - 12;
								ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year + 1;
								Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
							}
						}
					}
				}
			}
			while (ParsedTimeStamp.ParsedTime.Minute >= 60)
			{
				ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute - 60;
				ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour + 1;
				while (ParsedTimeStamp.ParsedTime.Hour >= 24)
				{
					ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour - 24;
					ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + 1;
					while (ParsedTimeStamp.ParsedDate.Day > LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1])
					{
						ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1];
						ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month + 1;
						while (ParsedTimeStamp.ParsedDate.Month > 12)
						{
							ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month - 12;
							ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year + 1;
							Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
						}
					}
				}
			}
			while (ParsedTimeStamp.ParsedTime.Hour >= 24)
			{
				ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour - 24;
				ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + 1;
				while (ParsedTimeStamp.ParsedDate.Day > LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1])
				{
					ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1];
					ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month + 1;
					while (ParsedTimeStamp.ParsedDate.Month > 12)
					{
						ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month - 12;
						ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year + 1;
						Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
					}
				}
			}
			// Month can exceed 12 after a YearMonth interval is added; the table is not reloaded
			// inside this loop but is reloaded just below.
			while (ParsedTimeStamp.ParsedDate.Month > 12)
			{
				ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month - 12;
				ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year + 1;
			}
			Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
			// Final roll-forward for days past the month end: January 31 plus one month gives
			// February 31, which in 2023 becomes March 3.
			while (ParsedTimeStamp.ParsedDate.Day > LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1])
			{
				ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - LocalMonthDays[ParsedTimeStamp.ParsedDate.Month - 1];
				ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month + 1;
				while (ParsedTimeStamp.ParsedDate.Month > 12)
				{
					ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month - 12;
					ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year + 1;
					Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
				}
			}
			while (ParsedTimeStamp.ParsedDate.Month > 12)
			{
				ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month - 12;
				ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year + 1;
				Array.Copy(MonthDays[IsLeapYear((ushort)ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
			}
		}

		/// <summary>
		/// Parses the date, adds the interval's year and month parts field by field, normalises and
		/// rebuilds. The day is kept as is, so an end-of-month day rolls into the following month:
		/// 2023-01-31 plus one month gives 2023-03-03. If MakeDate rejects the result, for a year
		/// outside 1..9999, the return value is 0.
		/// </summary>
		public static int AddYearMonthIntervalToDate(int Date, int YearMonthInterval, int YearMonthIntervalType)
		{
			int ret = default;
			TEDBParsedDate ParsedDate = ParseDate(Date);
			TEDBParsedYearMonthInterval ParsedYearMonthInterval = ParseYearMonthInterval(YearMonthInterval, YearMonthIntervalType);
			ParsedDate.Year = ParsedDate.Year + ParsedYearMonthInterval.Years;
			ParsedDate.Month = ParsedDate.Month + ParsedYearMonthInterval.Months;
			AdjustParsedDate(ref ParsedDate);
			MakeDate(ParsedDate, ref ret, true);
			return ret;
		}

		/// <summary>
		/// Timestamp form of AddYearMonthIntervalToDate; the time of day passes through unchanged
		/// and the same day roll-forward applies. Returns 0 when MakeTimeStamp fails.
		/// </summary>
		public static long AddYearMonthIntervalToTimeStamp(long TimeStamp, int YearMonthInterval, int YearMonthIntervalType)
		{
			long ret = default;
			TEDBParsedTimeStamp ParsedTimeStamp = ParseTimeStamp(TimeStamp);
			TEDBParsedYearMonthInterval ParsedYearMonthInterval = ParseYearMonthInterval(YearMonthInterval, YearMonthIntervalType);
			ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year + ParsedYearMonthInterval.Years;
			ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month + ParsedYearMonthInterval.Months;
			AdjustParsedTimeStamp(ref ParsedTimeStamp);
			MakeTimeStamp(ParsedTimeStamp, ref ret, true);
			return ret;
		}

		/// <summary>
		/// The interval's Days part is not applied, so only hours and smaller units change the
		/// time. AdjustParsedTime does not wrap hours, so a sum at or past 24:00, or before 00:00,
		/// fails MakeTime and returns 0: 23:00 plus 2 hours gives Hour 25 and a result of 0.
		/// </summary>
		public static int AddDayTimeIntervalToTime(int Time, long DayTimeInterval, int DayTimeIntervalType)
		{
			int ret = default;
			TEDBParsedTime ParsedTime = ParseTime(Time);
			TEDBParsedDayTimeInterval ParsedDayTimeInterval = ParseDayTimeInterval(DayTimeInterval, DayTimeIntervalType);
			ParsedTime.Hour = ParsedTime.Hour + (int)ParsedDayTimeInterval.Hours;
			ParsedTime.Minute = ParsedTime.Minute + (int)ParsedDayTimeInterval.Minutes;
			ParsedTime.Second = ParsedTime.Second + (int)ParsedDayTimeInterval.Seconds;
			ParsedTime.MSecond = ParsedTime.MSecond + (int)ParsedDayTimeInterval.MSeconds;
			AdjustParsedTime(ref ParsedTime);
			MakeTime(ParsedTime, ref ret);
			return ret;
		}

		/// <summary>
		/// Adds each parsed interval unit to the matching field and lets AdjustParsedTimeStamp
		/// carry overflow into days, months and years. The type decides which units survive
		/// parsing: a 90-minute interval of type 64 adds only 1 hour.
		/// </summary>
		public static long AddDayTimeIntervalToTimeStamp(long TimeStamp, long DayTimeInterval, int DayTimeIntervalType)
		{
			long ret = default;
			TEDBParsedTimeStamp ParsedTimeStamp = ParseTimeStamp(TimeStamp);
			TEDBParsedDayTimeInterval ParsedDayTimeInterval = ParseDayTimeInterval(DayTimeInterval, DayTimeIntervalType);
			ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + ParsedDayTimeInterval.Days;
			ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour + (int)ParsedDayTimeInterval.Hours;
			ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute + (int)ParsedDayTimeInterval.Minutes;
			ParsedTimeStamp.ParsedTime.Second = ParsedTimeStamp.ParsedTime.Second + (int)ParsedDayTimeInterval.Seconds;
			ParsedTimeStamp.ParsedTime.MSecond = ParsedTimeStamp.ParsedTime.MSecond + (int)ParsedDayTimeInterval.MSeconds;
			AdjustParsedTimeStamp(ref ParsedTimeStamp);
			MakeTimeStamp(ParsedTimeStamp, ref ret, true);
			return ret;
		}

		/// <summary>
		/// Converts the day difference to milliseconds, then parses and rebuilds it under the
		/// requested type so units the type lacks are dropped. Two days with type 128 gives
		/// 172,800,000; with a type the parser does not list it gives 0.
		/// </summary>
		public static long SubtractDateFromDateAsDayTimeInterval(int FirstDate, int SecondDate, int DayTimeIntervalType)
		{
			long ret = default;
			TEDBParsedDayTimeInterval ParsedDayTimeInterval = ParseDayTimeInterval((FirstDate - SecondDate) * 86400000L, DayTimeIntervalType);
			MakeDayTimeInterval(ParsedDayTimeInterval, ref ret);
			return ret;
		}

		/// <summary>
		/// Takes whole-month counts from DateToMonths, so the day of month is ignored: 2024-03-01
		/// minus 2024-01-31 is 2 months. The type then reshapes it; type 4 keeps years only and
		/// gives 0 for that example.
		/// </summary>
		public static int SubtractDateFromDateAsYearMonthInterval(int FirstDate, int SecondDate, int YearMonthIntervalType)
		{
			int ret = default;
			TEDBParsedYearMonthInterval ParsedYearMonthInterval = ParseYearMonthInterval(DateToMonths(FirstDate) - DateToMonths(SecondDate), YearMonthIntervalType);
			MakeYearMonthInterval(ParsedYearMonthInterval, ref ret);
			return ret;
		}

		/// <summary>
		/// Millisecond difference of two times, truncated to the units the type keeps: for type 64,
		/// 10:30 minus 09:00 is 5,400,000 ms, which becomes 1 hour, or 3,600,000.
		/// </summary>
		public static long SubtractTimeFromTimeAsDayTimeInterval(int FirstTime, int SecondTime, int DayTimeIntervalType)
		{
			long ret = default;
			TEDBParsedDayTimeInterval ParsedDayTimeInterval = ParseDayTimeInterval(FirstTime - SecondTime, DayTimeIntervalType);
			MakeDayTimeInterval(ParsedDayTimeInterval, ref ret);
			return ret;
		}

		/// <summary>
		/// Timestamps are already milliseconds, so the raw difference goes straight into the type
		/// truncation; a negative difference gives negative parts because C# division truncates
		/// toward zero.
		/// </summary>
		public static long SubtractTimeStampFromTimeStampAsDayTimeInterval(long FirstTimeStamp, long SecondTimeStamp, int DayTimeIntervalType)
		{
			long ret = default;
			TEDBParsedDayTimeInterval ParsedDayTimeInterval = ParseDayTimeInterval(FirstTimeStamp - SecondTimeStamp, DayTimeIntervalType);
			MakeDayTimeInterval(ParsedDayTimeInterval, ref ret);
			return ret;
		}

		/// <summary>
		/// Mirror of AddYearMonthIntervalToDate with the parts subtracted; months below 1 borrow
		/// years in AdjustParsedDate, so 2024-01-15 minus 2 months gives 2023-11-15.
		/// </summary>
		public static int SubtractYearMonthIntervalFromDate(int Date, int YearMonthInterval, int YearMonthIntervalType)
		{
			int ret = default;
			TEDBParsedDate ParsedDate = ParseDate(Date);
			TEDBParsedYearMonthInterval ParsedYearMonthInterval = ParseYearMonthInterval(YearMonthInterval, YearMonthIntervalType);
			ParsedDate.Year = ParsedDate.Year - ParsedYearMonthInterval.Years;
			ParsedDate.Month = ParsedDate.Month - ParsedYearMonthInterval.Months;
			AdjustParsedDate(ref ParsedDate);
			MakeDate(ParsedDate, ref ret, true);
			return ret;
		}

		/// <summary>
		/// Mirror of AddYearMonthIntervalToTimeStamp with subtraction; the same roll-forward
		/// applies, so 2023-03-31 minus one month gives 2023-03-03.
		/// </summary>
		public static long SubtractYearMonthIntervalFromTimeStamp(long TimeStamp, int YearMonthInterval, int YearMonthIntervalType)
		{
			long ret = default;
			TEDBParsedTimeStamp ParsedTimeStamp = ParseTimeStamp(TimeStamp);
			TEDBParsedYearMonthInterval ParsedYearMonthInterval = ParseYearMonthInterval(YearMonthInterval, YearMonthIntervalType);
			ParsedTimeStamp.ParsedDate.Year = ParsedTimeStamp.ParsedDate.Year - ParsedYearMonthInterval.Years;
			ParsedTimeStamp.ParsedDate.Month = ParsedTimeStamp.ParsedDate.Month - ParsedYearMonthInterval.Months;
			AdjustParsedTimeStamp(ref ParsedTimeStamp);
			MakeTimeStamp(ParsedTimeStamp, ref ret, true);
			return ret;
		}

		/// <summary>
		/// Mirror of AddDayTimeIntervalToTime; the Days part is likewise ignored, and a result
		/// before 00:00 leaves Hour below 0, so MakeTime rejects it and the method returns 0.
		/// </summary>
		public static int SubtractDayTimeIntervalFromTime(int Time, long DayTimeInterval, int DayTimeIntervalType)
		{
			int ret = default;
			TEDBParsedTime ParsedTime = ParseTime(Time);
			TEDBParsedDayTimeInterval ParsedDayTimeInterval = ParseDayTimeInterval(DayTimeInterval, DayTimeIntervalType);
			ParsedTime.Hour = ParsedTime.Hour - (int)ParsedDayTimeInterval.Hours;
			ParsedTime.Minute = ParsedTime.Minute - (int)ParsedDayTimeInterval.Minutes;
			ParsedTime.Second = ParsedTime.Second - (int)ParsedDayTimeInterval.Seconds;
			ParsedTime.MSecond = ParsedTime.MSecond - (int)ParsedDayTimeInterval.MSeconds;
			AdjustParsedTime(ref ParsedTime);
			MakeTime(ParsedTime, ref ret);
			return ret;
		}

		/// <summary>
		/// Mirror of AddDayTimeIntervalToTimeStamp; borrows below midnight or below the first of a
		/// month move back through days, months and years.
		/// </summary>
		public static long SubtractDayTimeIntervalFromTimeStamp(long TimeStamp, long DayTimeInterval, int DayTimeIntervalType)
		{
			long ret = default;
			TEDBParsedTimeStamp ParsedTimeStamp = ParseTimeStamp(TimeStamp);
			TEDBParsedDayTimeInterval ParsedDayTimeInterval = ParseDayTimeInterval(DayTimeInterval, DayTimeIntervalType);
			ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - ParsedDayTimeInterval.Days;
			ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour - (int)ParsedDayTimeInterval.Hours;
			ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute - (int)ParsedDayTimeInterval.Minutes;
			ParsedTimeStamp.ParsedTime.Second = ParsedTimeStamp.ParsedTime.Second - (int)ParsedDayTimeInterval.Seconds;
			ParsedTimeStamp.ParsedTime.MSecond = ParsedTimeStamp.ParsedTime.MSecond - (int)ParsedDayTimeInterval.MSeconds;
			AdjustParsedTimeStamp(ref ParsedTimeStamp);
			MakeTimeStamp(ParsedTimeStamp, ref ret, true);
			return ret;
		}

		/// <summary>
		/// Converts a day count to year, month and day by removing whole 400-, 100-, 4- and 1-year
		/// blocks from a zero-based count, then walking the month lengths of the resulting year.
		/// Values of 0 or below return all-zero fields, which MakeDate would reject. Example: 1
		/// gives 0001-01-01, and 366 gives 0002-01-01 because year 1 has 365 days.
		/// </summary>
		public static TEDBParsedDate ParseDate(int DateToParse)
		{
			int DateRemain;
			TEDBParsedDate ret;
			ushort[] LocalMonthDays = new ushort[12];
			ret.Year = 0;
			ret.Month = 0;
			ret.Day = 0;
			if (DateToParse > 0)
			{
				// Switches to a zero-based count so that day 1 is offset 0 in year 1.
				DateToParse--;
				ret.Year = 1;
				if (DateToParse >= 146097)
				{
					do
					{
						DateToParse = DateToParse - 146097;
						ret.Year = ret.Year + 400;
					} while (DateToParse >= 146097);
				}
				DateRemain = DateToParse / 36524;
				ret.Day = DateToParse % 36524;
				// The last day of a 400-year cycle, offset 146096, divides to 4 centuries;
				// clamping to 3 and restoring 36524 days keeps it as December 31 of the cycle's
				// 400th, leap, year instead of spilling into the next cycle.
				if (DateRemain == 4)
				{
					DateRemain--;
					ret.Day = ret.Day + 36524;
				}
				ret.Year = ret.Year + DateRemain * 100;
				DateRemain = ret.Day / 1461;
				ret.Day = ret.Day % 1461;
				ret.Year = ret.Year + (DateRemain << 2);
				DateRemain = ret.Day / 365;
				ret.Day = ret.Day % 365;
				// Same clamp for the last day of a 4-year block: offset 1460 would give 4 years,
				// so it becomes zero-based day 365, December 31, of the block's leap year.
				if (DateRemain == 4)
				{
					DateRemain--;
					ret.Day = ret.Day + 365;
				}
				ret.Year = ret.Year + DateRemain;
				ret.Month = 1;
				// Month walk: while the zero-based day is at least the current month's length,
				// subtract that length and move on; then make the day one-based.
				Array.Copy(MonthDays[IsLeapYear((ushort)ret.Year) ? 1 : 0], LocalMonthDays, 12);
				while (true)
				{
					DateRemain = LocalMonthDays[ret.Month - 1];
					if (ret.Day < DateRemain)
					{
						break;
					}
					ret.Day = ret.Day - DateRemain;
					ret.Month = ret.Month + 1;
				}
				ret.Day = ret.Day + 1;
			}
			return ret;
		}

		/// <summary>
		/// Splits milliseconds since midnight into fields: 45,296,789 gives 754 minutes and 56,789
		/// ms, so 12:34:56.789. Hour is not capped, so inputs of a day or more give Hour 24 or
		/// higher, and negative inputs give negative fields.
		/// </summary>
		public static TEDBParsedTime ParseTime(int TimeToParse)
		{
			int tmpMinute = TimeToParse / 60000;
			int tmpMSecond = TimeToParse % 60000;
			TEDBParsedTime ret;
			ret.Hour = tmpMinute / 60;
			ret.Minute = tmpMinute % 60;
			ret.Second = tmpMSecond / 1000;
			ret.MSecond = tmpMSecond % 1000;
			return ret;
		}

		/// <summary>
		/// Splits the value into a day count and a millisecond-of-day before parsing each; a
		/// timestamp under one day parses its date as all zeros.
		/// </summary>
		public static TEDBParsedTimeStamp ParseTimeStamp(long TimeStampToParse)
		{
			TEDBParsedTimeStamp ret;
			ret.ParsedDate = ParseDate(DateFromTimeStamp(TimeStampToParse));
			ret.ParsedTime = ParseTime(TimeFromTimeStamp(TimeStampToParse));
			return ret;
		}

		/// <summary>
		/// Reshapes a month count by type: 4 keeps years only and drops the leftover months, 6
		/// keeps both, and 2 keeps everything as months. For 30 months, type 4 gives 2 years, 6
		/// gives 2 years 6 months, and 2 gives 30 months. Any other type leaves both parts 0.
		/// </summary>
		public static TEDBParsedYearMonthInterval ParseYearMonthInterval(int YearMonthIntervalToParse, int YearMonthIntervalType)
		{
			TEDBParsedYearMonthInterval ret = default;
			switch (YearMonthIntervalType)
			{
				case 4:
				{
					ret.Years = YearMonthIntervalToParse / 12;
					ret.Months = 0;
					break;
				}
				case 6:
				{
					ret.Years = YearMonthIntervalToParse / 12;
					ret.Months = YearMonthIntervalToParse % 12;
					break;
				}
				case 2:
				{
					ret.Years = 0;
					ret.Months = YearMonthIntervalToParse;
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Splits a millisecond interval into the units selected by a type code that combines 128
		/// days, 64 hours, 32 minutes, 16 seconds and 8 milliseconds. The largest selected unit
		/// absorbs everything above it, and units below the smallest are dropped, not rounded. For
		/// 93,784,005 ms, type 248 gives 1 d 2 h 3 min 4 s 5 ms, 112 gives 26 h 3 min 4 s, and 64
		/// gives 26 h. An unlisted type returns all zeros.
		/// </summary>
		public static TEDBParsedDayTimeInterval ParseDayTimeInterval(long DayTimeIntervalToParse, int DayTimeIntervalType)
		{
			TEDBParsedDayTimeInterval ret = default;
			switch (DayTimeIntervalType)
			{
				case 128:
				{
					ret.Days = (int)(DayTimeIntervalToParse / 86400000L);
					ret.Hours = 0L;
					ret.Minutes = 0L;
					ret.Seconds = 0L;
					ret.MSeconds = 0L;
					break;
				}
				case 64:
				{
					ret.Days = 0;
					ret.Hours = DayTimeIntervalToParse / 3600000L;
					ret.Minutes = 0L;
					ret.Seconds = 0L;
					ret.MSeconds = 0L;
					break;
				}
				case 96:
				{
					ret.Days = 0;
					ret.Hours = DayTimeIntervalToParse / 3600000L;
					// MSeconds holds the remainder as scratch and is cleared once the minutes are
					// taken out of it.
					ret.MSeconds = DayTimeIntervalToParse % 3600000L;
					ret.Minutes = ret.MSeconds / 60000L;
					ret.Seconds = 0L;
					ret.MSeconds = 0L;
					break;
				}
				case 112:
				{
					ret.Days = 0;
					ret.Hours = DayTimeIntervalToParse / 3600000L;
					ret.MSeconds = DayTimeIntervalToParse % 3600000L;
					ret.Minutes = ret.MSeconds / 60000L;
					ret.MSeconds = ret.MSeconds % 60000L;
					ret.Seconds = ret.MSeconds / 1000L;
					ret.MSeconds = 0L;
					break;
				}
				case 120:
				{
					ret.Days = 0;
					ret.Hours = DayTimeIntervalToParse / 3600000L;
					ret.MSeconds = DayTimeIntervalToParse % 3600000L;
					ret.Minutes = ret.MSeconds / 60000L;
					ret.MSeconds = ret.MSeconds % 60000L;
					ret.Seconds = ret.MSeconds / 1000L;
					ret.MSeconds = ret.MSeconds % 1000L;
					break;
				}
				case 32:
				{
					ret.Days = 0;
					ret.Hours = 0L;
					ret.Minutes = DayTimeIntervalToParse / 60000L;
					ret.Seconds = 0L;
					ret.MSeconds = 0L;
					break;
				}
				case 48:
				{
					ret.Days = 0;
					ret.Hours = 0L;
					ret.Minutes = DayTimeIntervalToParse / 60000L;
					ret.MSeconds = DayTimeIntervalToParse % 60000L;
					ret.Seconds = ret.MSeconds / 1000L;
					ret.MSeconds = 0L;
					break;
				}
				case 56:
				{
					ret.Days = 0;
					ret.Hours = 0L;
					ret.Minutes = DayTimeIntervalToParse / 60000L;
					ret.MSeconds = DayTimeIntervalToParse % 60000L;
					ret.Seconds = ret.MSeconds / 1000L;
					ret.MSeconds = ret.MSeconds % 1000L;
					break;
				}
				case 16:
				{
					ret.Days = 0;
					ret.Hours = 0L;
					ret.Minutes = 0L;
					ret.Seconds = DayTimeIntervalToParse / 1000L;
					ret.MSeconds = 0L;
					break;
				}
				case 24:
				{
					ret.Days = 0;
					ret.Hours = 0L;
					ret.Minutes = 0L;
					ret.Seconds = DayTimeIntervalToParse / 1000L;
					ret.MSeconds = DayTimeIntervalToParse % 1000L;
					break;
				}
				case 8:
				{
					ret.Days = 0;
					ret.Hours = 0L;
					ret.Minutes = 0L;
					ret.Seconds = 0L;
					ret.MSeconds = DayTimeIntervalToParse;
					break;
				}
				case 192:
				{
					ret.Days = (int)(DayTimeIntervalToParse / 86400000L);
					ret.MSeconds = DayTimeIntervalToParse % 86400000L;
					ret.Hours = ret.MSeconds / 3600000L;
					ret.Minutes = 0L;
					ret.Seconds = 0L;
					ret.MSeconds = 0L;
					break;
				}
				case 224:
				{
					ret.Days = (int)(DayTimeIntervalToParse / 86400000L);
					ret.MSeconds = DayTimeIntervalToParse % 86400000L;
					ret.Hours = ret.MSeconds / 3600000L;
					ret.MSeconds = ret.MSeconds % 3600000L;
					ret.Minutes = ret.MSeconds / 60000L;
					ret.Seconds = 0L;
					ret.MSeconds = 0L;
					break;
				}
				case 240:
				{
					ret.Days = (int)(DayTimeIntervalToParse / 86400000L);
					ret.MSeconds = DayTimeIntervalToParse % 86400000L;
					ret.Hours = ret.MSeconds / 3600000L;
					ret.MSeconds = ret.MSeconds % 3600000L;
					ret.Minutes = ret.MSeconds / 60000L;
					ret.MSeconds = ret.MSeconds % 60000L;
					ret.Seconds = ret.MSeconds / 1000L;
					ret.MSeconds = 0L;
					break;
				}
				case 248:
				{
					ret.Days = (int)(DayTimeIntervalToParse / 86400000L);
					ret.MSeconds = DayTimeIntervalToParse % 86400000L;
					ret.Hours = ret.MSeconds / 3600000L;
					ret.MSeconds = ret.MSeconds % 3600000L;
					ret.Minutes = ret.MSeconds / 60000L;
					ret.MSeconds = ret.MSeconds % 60000L;
					ret.Seconds = ret.MSeconds / 1000L;
					ret.MSeconds = ret.MSeconds % 1000L;
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Day count of today's local date, or the universal date when UTC is set; the DateTime
		/// fields are already in range, so no day adjustment is requested.
		/// </summary>
		public static int CurrentDate(bool UTC = false)
		{
			int ret = default;
			DateTime SystemTime;
			if (UTC)
			{
				SystemTime = DateTime.UtcNow;
			}
			else
			{
				SystemTime = DateTime.Now;
			}
			TEDBParsedDate ParsedDate;
			ParsedDate.Year = SystemTime.Year;
			ParsedDate.Month = SystemTime.Month;
			ParsedDate.Day = SystemTime.Day;
			MakeDate(ParsedDate, ref ret, false);
			return ret;
		}

		/// <summary>
		/// Milliseconds since midnight of the current local or UTC clock time.
		/// </summary>
		public static int CurrentTime(bool UTC = false)
		{
			int ret = default;
			DateTime SystemTime;
			if (UTC)
			{
				SystemTime = DateTime.UtcNow;
			}
			else
			{
				SystemTime = DateTime.Now;
			}
			TEDBParsedTime ParsedTime;
			ParsedTime.Hour = SystemTime.Hour;
			ParsedTime.Minute = SystemTime.Minute;
			ParsedTime.Second = SystemTime.Second;
			ParsedTime.MSecond = SystemTime.Millisecond;
			MakeTime(ParsedTime, ref ret);
			return ret;
		}

		/// <summary>
		/// Reads the clock once, so the date and time parts come from the same instant, unlike
		/// calling CurrentDate and CurrentTime separately.
		/// </summary>
		public static long CurrentTimeStamp(bool UTC = false)
		{
			long ret = default;
			DateTime SystemTime;
			if (UTC)
			{
				SystemTime = DateTime.UtcNow;
			}
			else
			{
				SystemTime = DateTime.Now;
			}
			TEDBParsedTimeStamp ParsedTimeStamp = default;
			ParsedTimeStamp.ParsedDate.Year = SystemTime.Year;
			ParsedTimeStamp.ParsedDate.Month = SystemTime.Month;
			ParsedTimeStamp.ParsedDate.Day = SystemTime.Day;
			ParsedTimeStamp.ParsedTime.Hour = SystemTime.Hour;
			ParsedTimeStamp.ParsedTime.Minute = SystemTime.Minute;
			ParsedTimeStamp.ParsedTime.Second = SystemTime.Second;
			ParsedTimeStamp.ParsedTime.MSecond = SystemTime.Millisecond;
			MakeTimeStamp(ParsedTimeStamp, ref ret, false);
			return ret;
		}

		/// <summary>
		/// Validates a parsed date and converts it to a day count. It returns false with DateValue
		/// 0 when Year is outside 1..9999, Month outside 1..12, Day below 1, or Day past the month
		/// end without AdjustDay. With AdjustDay a day that is too large is clamped, so 2023-02-30
		/// counts as 2023-02-28. The count is 365 per prior year plus prior leap days plus the day
		/// of the year: 2000-03-01 gives 1999 × 365 + 499 − 19 + 4 + 61 = 730180.
		/// </summary>
		public static bool MakeDate([In]TEDBParsedDate ParsedDate, ref int DateValue, bool AdjustDay = false)
		{
			int DayCounter, MonthCounter;
			ushort CalcDay;
			bool ret;
			ushort[] LocalMonthDays = new ushort[12];
			DateValue = 0;
			ret = false;
			// The table is picked before validation; a Month outside 1..12 never reaches the
			// indexing below because the range tests short-circuit first.
			Array.Copy(MonthDays[IsLeapYear((ushort)ParsedDate.Year) ? 1 : 0], LocalMonthDays, 12);
			if (ParsedDate.Year >= 1 && ParsedDate.Year <= 9999 && ParsedDate.Month >= 1 && ParsedDate.Month <= 12 && ParsedDate.Day >= 1 && (ParsedDate.Day <= LocalMonthDays[ParsedDate.Month - 1] || AdjustDay))
			{
				if (ParsedDate.Day > LocalMonthDays[ParsedDate.Month - 1])
				{
					CalcDay = LocalMonthDays[ParsedDate.Month - 1];
				}
				else
				{
					CalcDay = (ushort)ParsedDate.Day;
				}
				// Adds the lengths of months 1 through Month − 1 to the day; for January the loop
				// is skipped.
				uint FromStep = 1;
				MonthCounter = ParsedDate.Month - 1;
				DayCounter = (int)FromStep;
				if (MonthCounter >= DayCounter)
				{
					MonthCounter++;
					do
					{
						CalcDay = (ushort)((uint)CalcDay + LocalMonthDays[DayCounter - 1]);
						DayCounter++;
					} while (DayCounter != MonthCounter);
				}
				DayCounter = ParsedDate.Year - 1;
				// (Y−1)/4 − (Y−1)/100 + (Y−1)/400 counts the leap years before Year, so 0001-01-01
				// gives 0 + 1 = 1.
				DateValue = DayCounter * 365 + DayCounter / 4 - DayCounter / 100 + DayCounter / 400 + CalcDay;
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Accepts only fields that already lie within one day, 00:00:00.000 through 23:59:59.999;
		/// anything else returns false with TimeValue 0. An Hour that AdjustParsedTime left
		/// unwrapped is rejected here.
		/// </summary>
		public static bool MakeTime([In]TEDBParsedTime ParsedTime, ref int TimeValue)
		{
			TimeValue = 0;
			bool ret = false;
			if (ParsedTime.Hour >= 0 && ParsedTime.Hour < 24 && ParsedTime.Minute >= 0 && ParsedTime.Minute < 60 && ParsedTime.Second >= 0 && ParsedTime.Second < 60 && ParsedTime.MSecond >= 0 && ParsedTime.MSecond < 1000)
			{
				// 12:34:56.789 gives 43,200,000 + 2,040,000 + 56,000 + 789 = 45,296,789.
				TimeValue = ParsedTime.Hour * 3600000 + ParsedTime.Minute * 60000 + ParsedTime.Second * 1000 + ParsedTime.MSecond;
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Both parts must validate; &amp;&amp; short-circuits, so an invalid date leaves the time
		/// unchecked, and any failure returns false with TimeStampValue 0.
		/// </summary>
		public static bool MakeTimeStamp([In]TEDBParsedTimeStamp ParsedTimeStamp, ref long TimeStampValue, bool AdjustDay = false)
		{
			TimeStampValue = 0L;
			bool ret = false;
			int DateValue = default;
			int TimeValue = default;
			if (MakeDate(ParsedTimeStamp.ParsedDate, ref DateValue, AdjustDay) && MakeTime(ParsedTimeStamp.ParsedTime, ref TimeValue))
			{
				TimeStampValue = DateToTimeStamp(DateValue) + TimeValue;
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Returns true in every case with no range check; negative parts give a negative total.
		/// </summary>
		public static bool MakeYearMonthInterval([In]TEDBParsedYearMonthInterval ParsedYearMonthInterval, ref int YearMonthIntervalValue)
		{
			YearMonthIntervalValue = ParsedYearMonthInterval.Years * 12 + ParsedYearMonthInterval.Months;
			bool ret = true;
			return ret;
		}

		/// <summary>
		/// Returns true in every case with no range check; it inverts ParseDayTimeInterval for
		/// whatever parts remain, so units the type dropped are not recovered.
		/// </summary>
		public static bool MakeDayTimeInterval([In]TEDBParsedDayTimeInterval ParsedDayTimeInterval, ref long DayTimeIntervalValue)
		{
			DayTimeIntervalValue = ParsedDayTimeInterval.Days * 86400000L + ParsedDayTimeInterval.Hours * 3600000L + ParsedDayTimeInterval.Minutes * 60000L + ParsedDayTimeInterval.Seconds * 1000L + ParsedDayTimeInterval.MSeconds;
			bool ret = true;
			return ret;
		}

		/// <summary>
		/// Maps a TDateTime to a day count and milliseconds: the truncated day number is shifted by
		/// 693594, so TDateTime day 0 maps to date value 693594. The Time() part is scaled by
		/// 86,400,000 ms per day and rounded, and the checked cast throws OverflowException if that
		/// leaves int range. A negative time is negated so that Time is not below zero.
		/// </summary>
		internal static TTimeStamp DateTimeToTimeStamp(Borland.Delphi.TDateTime ADateTime)
		{
			TTimeStamp ret;
			ret.Date = (int)(Borland.Delphi.TDateTime.op_Trunc(ADateTime) + 693594L);
			ret.Time = checked((int)Math.Round((double)ADateTime.Time() * 8.64E+7));
			if (ret.Time < 0)
			{
				ret.Time = -ret.Time;
			}
			return ret;
		}

		/// <summary>
		/// Inverse of DateTimeToTimeStamp: the day count is shifted back by 693594 and the
		/// milliseconds become a day fraction. For a day part below 0 the fraction is subtracted,
		/// matching the sign removal in DateTimeToTimeStamp.
		/// </summary>
		internal static Borland.Delphi.TDateTime TimeStampToDateTime([In]TTimeStamp ATimeStamp)
		{
			Borland.Delphi.TDateTime ret = (Borland.Delphi.TDateTime)(ATimeStamp.Date - 693594);
			if (ret < (Borland.Delphi.TDateTime)0L)
			{
				ret = ret - checked(ATimeStamp.Time / 8.64E+7);
			}
			else
			{
				ret = ret + checked(ATimeStamp.Time / 8.64E+7);
			}
			return ret;
		}

		/// <summary>
		/// Keeps only the date part of a TDateTime, as the millisecond timestamp of that day's
		/// midnight.
		/// </summary>
		public static long NativeDateToTimeStamp(Borland.Delphi.TDateTime Date)
		{
			long ret = DateTimeToTimeStamp(Date).Date * 86400000L;
			return ret;
		}

		/// <summary>
		/// Only the milliseconds-of-day part; the date part of the TDateTime is discarded.
		/// </summary>
		public static long NativeTimeToTimeStamp(Borland.Delphi.TDateTime Time)
		{
			long ret = DateTimeToTimeStamp(Time).Time;
			return ret;
		}

		/// <summary>
		/// Full conversion to date × 86,400,000 + time, the same layout MakeTimeStamp produces, but
		/// without its range checks.
		/// </summary>
		public static long NativeDateTimeToTimeStamp(Borland.Delphi.TDateTime DateTime)
		{
			long ret;
			TTimeStamp tmpTimeStamp = DateTimeToTimeStamp(DateTime);
			ret = tmpTimeStamp.Date * 86400000L + tmpTimeStamp.Time;
			return ret;
		}

		public static int NativeDateToDate(Borland.Delphi.TDateTime Date)
		{
			int ret = DateTimeToTimeStamp(Date).Date;
			return ret;
		}

		public static int NativeTimeToTime(Borland.Delphi.TDateTime Time)
		{
			int ret = DateTimeToTimeStamp(Time).Time;
			return ret;
		}

		/// <summary>
		/// A zero time gives a whole-day TDateTime; a timestamp under one day has date 0 and maps
		/// to TDateTime day −693594.
		/// </summary>
		public static Borland.Delphi.TDateTime TimeStampToNativeDate(long TimeStamp)
		{
			Borland.Delphi.TDateTime ret;
			TTimeStamp ATimeStamp;
			ATimeStamp.Date = DateFromTimeStamp(TimeStamp);
			ATimeStamp.Time = 0;
			ret = TimeStampToDateTime(ATimeStamp);
			return ret;
		}

		/// <summary>
		/// Date 693594 maps to TDateTime day 0, so the result carries only the time fraction.
		/// </summary>
		public static Borland.Delphi.TDateTime TimeStampToNativeTime(long TimeStamp)
		{
			Borland.Delphi.TDateTime ret;
			TTimeStamp ATimeStamp;
			ATimeStamp.Date = 693594;
			ATimeStamp.Time = TimeFromTimeStamp(TimeStamp);
			ret = TimeStampToDateTime(ATimeStamp);
			return ret;
		}

		/// <summary>
		/// A timestamp under one day has date 0; substituting 693594 keeps the result on TDateTime
		/// day 0 rather than a large negative day.
		/// </summary>
		public static Borland.Delphi.TDateTime TimeStampToNativeDateTime(long TimeStamp)
		{
			Borland.Delphi.TDateTime ret;
			TTimeStamp ATimeStamp = default;
			ATimeStamp.Date = DateFromTimeStamp(TimeStamp);
			if (ATimeStamp.Date == 0)
			{
				ATimeStamp.Date = 693594;
			}
			ATimeStamp.Time = TimeFromTimeStamp(TimeStamp);
			ret = TimeStampToDateTime(ATimeStamp);
			return ret;
		}

		/// <summary>
		/// Date value to TDateTime at midnight; date 693594 gives TDateTime 0.
		/// </summary>
		public static Borland.Delphi.TDateTime DateToNativeDate(int Date)
		{
			Borland.Delphi.TDateTime ret;
			TTimeStamp ATimeStamp;
			ATimeStamp.Date = Date;
			ATimeStamp.Time = 0;
			ret = TimeStampToDateTime(ATimeStamp);
			return ret;
		}

		/// <summary>
		/// Time as a fraction on TDateTime day 0: 43,200,000 ms, which is noon, gives 0.5.
		/// </summary>
		public static Borland.Delphi.TDateTime TimeToNativeTime(int Time)
		{
			Borland.Delphi.TDateTime ret;
			TTimeStamp ATimeStamp;
			ATimeStamp.Date = 693594;
			ATimeStamp.Time = Time;
			ret = TimeStampToDateTime(ATimeStamp);
			return ret;
		}

		/// <summary>
		/// Signed difference Value2 − Value1, positive when Value2 is later.
		/// </summary>
		public static long GetMilliSecondsBetween(long Value1, long Value2)
		{
			long ret = Value2 - Value1;
			return ret;
		}

		/// <summary>
		/// These gap helpers divide the millisecond difference and truncate toward zero: a gap of
		/// 1,999 ms gives 1 second, and −1,999 ms gives −1.
		/// </summary>
		public static long GetSecondsBetween(long Value1, long Value2)
		{
			long ret = (Value2 - Value1) / 1000L;
			return ret;
		}

		public static long GetMinutesBetween(long Value1, long Value2)
		{
			long ret = (Value2 - Value1) / 60000L;
			return ret;
		}

		public static long GetHoursBetween(long Value1, long Value2)
		{
			long ret = (Value2 - Value1) / 3600000L;
			return ret;
		}

		public static long GetDaysBetween(long Value1, long Value2)
		{
			long ret = (Value2 - Value1) / 86400000L;
			return ret;
		}

		/// <summary>
		/// Weeks of 604,800,000 ms; a 13-day gap gives 1.
		/// </summary>
		public static long GetWeeksBetween(long Value1, long Value2)
		{
			long ret = (Value2 - Value1) / 604800000L;
			return ret;
		}

		/// <summary>
		/// Formats a count of seconds, not milliseconds, by splitting it into 31-day months, weeks,
		/// days, hours, minutes and seconds. Units are written from the first non-zero one onward,
		/// zeros after it included, separated by ", ", with seconds last. Example: 3661 gives "1
		/// Hour, 1 Minute, 1 Second", 3600 gives "1 Hour, 0 Minutes, 0 Seconds", and 0 gives an
		/// empty string.
		/// </summary>
		public static string TextTimeInterval(long Interval)
		{
			ushort Loop;
			bool Flag;
			long[] ParsedInt = new long[6];
			string ret = "";
			ParsedInt[0] = Interval / 2678400L;
			Interval = Interval % 2678400L;
			ParsedInt[1] = Interval / 604800L;
			Interval = Interval % 604800L;
			ParsedInt[2] = Interval / 86400L;
			Interval = Interval % 86400L;
			ParsedInt[3] = Interval / 3600L;
			Interval = Interval % 3600L;
			ParsedInt[4] = Interval / 60L;
			Interval = Interval % 60L;
			ParsedInt[5] = Interval;
			Flag = false;
			Loop = 1;
			do
			{
				string Loops;
				// Any count other than exactly 1, zero included, takes the plural.
				if (ParsedInt[Loop - 1] != 1L)
				{
					Loops = IntervalUnitNames[Loop - 1] + "s";
				}
				else
				{
					Loops = IntervalUnitNames[Loop - 1];
				}
				// Flag stays set once a non-zero unit is seen, so later zero units are still
				// printed.
				if (Flag || ParsedInt[Loop - 1] != 0L)
				{
					Flag = true;
					// Only the seconds slot, the last, is written without a trailing separator.
					if (Loop < 6)
					{
						ret = ret + edbstring.Units.edbstring.IntToString(ParsedInt[Loop - 1]) + " " + Loops + ", ";
					}
					else
					{
						ret = ret + edbstring.Units.edbstring.IntToString(ParsedInt[Loop - 1]) + " " + Loops;
					}
				}
				Loop++;
			} while (Loop != 7);
			return ret;
		}

		/// <summary>
		/// Moves to the first of the next month and steps back one day: 2024-02-10 gives the day
		/// count of 2024-02-29. For December of year 9999 the next month fails MakeDate, leaving 0,
		/// so the result is −1.
		/// </summary>
		public static int LastDayOfMonth(int Value)
		{
			int ret = default;
			TEDBParsedDate ParsedDate = ParseDate(Value);
			ParsedDate.Day = 1;
			if (ParsedDate.Month == 12)
			{
				ParsedDate.Year = ParsedDate.Year + 1;
				ParsedDate.Month = 1;
			}
			else
			{
				ParsedDate.Month = ParsedDate.Month + 1;
			}
			MakeDate(ParsedDate, ref ret, false);
			ret = ret - 1;
			return ret;
		}

		/// <summary>
		/// Reports whether Value's month contains the requested occurrence of weekday DayNumber in
		/// ISODayOfWeek numbering, 1 to 7. WeekNumber 32 to 35 count matches from day 1 until the
		/// first through fourth is reached, and 36 scans back from the last day. Only Value's year
		/// and month are used; the day is overwritten by each candidate. An unknown WeekNumber, or
		/// a DayNumber outside 1..7, returns false.
		/// </summary>
		public static bool IsDayofMonth(int Value, int WeekNumber, int DayNumber)
		{
			int Loop;
			bool found;
			int IDay, DayCounter;
			IDay = 0;
			DayCounter = 0;
			// LastDayOfMonth keeps the year and month, and its day gives the month length that
			// bounds the scans.
			TEDBParsedDate tmpDate = ParseDate(LastDayOfMonth(Value));
			found = false;
			IDay = tmpDate.Day;
			int Date = default;
			switch (WeekNumber)
			{
				case 32:
				{
					int tmpStep = 1;
					int tmpVal = IDay;
					Loop = tmpStep;
					if (tmpVal >= Loop)
					{
						tmpVal++;
						do
						{
							tmpDate.Day = Loop;
							// Each candidate day lies within the month, so for years MakeDate
							// accepts this yields the candidate's day count.
							MakeDate(tmpDate, ref Date, false);
							if (ISODayOfWeek(Date) == DayNumber)
							{
								found = true;
								break;
							}
							Loop++;
						} while (Loop != tmpVal);
					}
					break;
				}
				case 33:
				{
					int tmpStep = 1;
					int tmpVal = IDay;
					Loop = tmpStep;
					if (tmpVal >= Loop)
					{
						tmpVal++;
						do
						{
							tmpDate.Day = Loop;
							MakeDate(tmpDate, ref Date, false);
							if (ISODayOfWeek(Date) == DayNumber)
							{
								DayCounter++;
								if (DayCounter == 2)
								{
									found = true;
									break;
								}
							}
							Loop++;
						} while (Loop != tmpVal);
					}
					break;
				}
				case 34:
				{
					int tmpStep = 1;
					int tmpVal = IDay;
					Loop = tmpStep;
					if (tmpVal >= Loop)
					{
						tmpVal++;
						do
						{
							tmpDate.Day = Loop;
							MakeDate(tmpDate, ref Date, false);
							if (ISODayOfWeek(Date) == DayNumber)
							{
								DayCounter++;
								if (DayCounter == 3)
								{
									found = true;
									break;
								}
							}
							Loop++;
						} while (Loop != tmpVal);
					}
					break;
				}
				case 35:
				{
					int tmpStep = 1;
					int tmpVal = IDay;
					Loop = tmpStep;
					if (tmpVal >= Loop)
					{
						tmpVal++;
						do
						{
							tmpDate.Day = Loop;
							MakeDate(tmpDate, ref Date, false);
							if (ISODayOfWeek(Date) == DayNumber)
							{
								DayCounter++;
								if (DayCounter == 4)
								{
									found = true;
									break;
								}
							}
							Loop++;
						} while (Loop != tmpVal);
					}
					break;
				}
				case 36:
				{
					// Scans downward, so the first match is the last occurrence in the month.
					Loop = IDay;
					if (Loop >= 1)
					{
						do
						{
							tmpDate.Day = Loop;
							MakeDate(tmpDate, ref Date, false);
							if (ISODayOfWeek(Date) == DayNumber)
							{
								found = true;
								break;
							}
							Loop = Loop - 1;
						} while (Loop != 0);
					}
					break;
				}
			}
			return found;
		}

		/// <summary>
		/// Day 1, 1 January of year 1, is a Monday in the proleptic Gregorian calendar, so this
		/// gives 1 for Monday through 7 for Sunday: 730180 (2000-03-01) gives 730179 mod 7 + 1 = 3,
		/// a Wednesday. Inputs below 1 give 0 or less.
		/// </summary>
		public static int ISODayOfWeek(int Value)
		{
			int ret = (Value - 1) % 7 + 1;
			return ret;
		}

		/// <summary>
		/// Subtracts the day count of January 1 of the same year: 2000-03-01 gives 730180 − 730120
		/// + 1 = 61.
		/// </summary>
		public static int ISODayOfYear(int Value)
		{
			int ret;
			TEDBParsedDate tmpDate = ParseDate(Value);
			tmpDate.Month = 1;
			tmpDate.Day = 1;
			int Date = default;
			MakeDate(tmpDate, ref Date, false);
			ret = Value - Date + 1;
			return ret;
		}

		/// <summary>
		/// Takes a year, not a day count, and returns the day count of the Monday that starts ISO
		/// week 1, the week holding January 4. It advances from January 1 to the first Monday and
		/// steps back a week if that lands after January 4. For 2021 the first Monday is January 4
		/// itself; for 2020 it is January 6, so week 1 starts on 2019-12-30.
		/// </summary>
		public static int ISOBeginOfYear(int Value)
		{
			int ret = default;
			TEDBParsedDate StartDate;
			StartDate.Year = Value;
			StartDate.Month = 1;
			StartDate.Day = 1;
			MakeDate(StartDate, ref ret, false);
			TEDBParsedDate TrickDate;
			TrickDate.Year = Value;
			TrickDate.Month = 1;
			TrickDate.Day = 4;
			int WeekDate = default;
			MakeDate(TrickDate, ref WeekDate, false);
			// Takes at most six steps, since any seven consecutive days include a Monday.
			while (ISODayOfWeek(ret) != 1)
			{
				ret++;
			}
			if (ret > WeekDate)
			{
				ret = ret - 7;
			}
			return ret;
		}

		/// <summary>
		/// Picks the ISO year a day belongs to by comparing it with the week-1 starts of the
		/// previous, current and next years, then counts 7-day blocks from that start, rounding up.
		/// Example: 2020-12-31 is before the 2021 start (2021-01-04) and after the 2020 start
		/// (2019-12-30), so StartPoint is 368 and the week is 52 + 1 = 53.
		/// </summary>
		public static int ISOWeekNumber(int Value)
		{
			int StartPoint, BeginYear, AfterYear, BeforeYear, ret;
			TEDBParsedDate tmpDate = ParseDate(Value);
			BeginYear = ISOBeginOfYear(tmpDate.Year);
			BeforeYear = ISOBeginOfYear(tmpDate.Year - 1);
			AfterYear = ISOBeginOfYear(tmpDate.Year + 1);
			if (Value >= AfterYear)
			{
				StartPoint = Value - AfterYear + 1;
			}
			else if (Value < BeginYear)
			{
				StartPoint = Value - BeforeYear + 1;
			}
			else
			{
				StartPoint = Value - BeginYear + 1;
			}
			// Ceiling of StartPoint / 7: day 7 of the ISO year is in week 1 and day 8 is in week
			// 2.
			if (StartPoint % 7 == 0)
			{
				ret = StartPoint / 7;
			}
			else
			{
				ret = StartPoint / 7 + 1;
			}
			return ret;
		}

		/// <summary>
		/// Year of the current local date.
		/// </summary>
		public static int GetCurrentYear()
		{
			int ret = ParseDate(CurrentDate()).Year;
			return ret;
		}

		/// <summary>
		/// Empty; the static constructor calls it last.
		/// </summary>
		public static void Initialize()
		{
		}
	}
}
