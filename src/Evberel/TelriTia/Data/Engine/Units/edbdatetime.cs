/*
 * Converts between the engine's integer date, time and timestamp values and their calendar fields,
 * and does date arithmetic on them. A date is a day number in which 1 is 0001-01-01, a time is
 * milliseconds since midnight, and a timestamp is date × 86,400,000 plus time; year-month
 * intervals are month counts and day-time intervals are millisecond counts, each read through a
 * type code. Arithmetic follows one path: a Parse method splits a value into a fields struct, the
 * caller adds or subtracts interval fields, an Adjust method carries or borrows out-of-range
 * fields, and a Make method packs the fields back. Make methods return false and a zero value when
 * the fields are still out of range. Further helpers convert to and from TDateTime values, compute
 * ISO weekdays and week numbers, and render second counts as text.
 */
using Borland.Delphi;
using Evberel;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;

namespace Evberel.TelriTia.Data.Engine.Units
{
/// <summary>
/// All members are static and keep nothing between calls; methods pass data to each other only
/// through arguments, fields structs and return values.
/// </summary>
public static unsafe class edbdatetime
{
/// <summary>
/// Days per month, January first; row 0 is a common year and row 1 a leap year, picked everywhere
/// by IsLeapYear(...) ? 1 : 0. Callers copy a row into a local array with Array.Copy and reload it
/// whenever the year they are walking changes, because February's length depends on that year.
/// </summary>
public static readonly ushort[][] MonthDays = new ushort[][]{(new ushort[]{(ushort)31, (ushort)28, (ushort)31, (ushort)30, (ushort)31, (ushort)30, (ushort)31, (ushort)31, (ushort)30, (ushort)31, (ushort)30, (ushort)31}), (new ushort[]{(ushort)31, (ushort)29, (ushort)31, (ushort)30, (ushort)31, (ushort)30, (ushort)31, (ushort)31, (ushort)30, (ushort)31, (ushort)30, (ushort)31})};
/// <summary>
/// Upper bound on Year accepted by MakeDate; the date value of 99999-12-31 is about 36.5 million
/// and its timestamp about 3.2 × 10^15, so both fit their int and long types.
/// </summary>
public const uint MAX_YEARS = (uint)99999;
public const byte MONTHS_PER_YEAR = (byte)12;
public const byte DAYS_PER_WEEK = (byte)7;
public const byte DAYS_PER_MONTH = (byte)31;
public const ushort DAYS_PER_YEAR = (ushort)365;
/// <summary>
/// 365 × 4 + 1: one leap day per four-year block.
/// </summary>
public const ushort DAYS_PER_4_YEARS = (ushort)1461;
/// <summary>
/// 25 four-year blocks minus one, because a century year divisible by 100 but not by 400 has no
/// leap day.
/// </summary>
public const ushort DAYS_PER_100_YEARS = (ushort)36524;
/// <summary>
/// Four centuries plus one day, because every 400th year is leap again; ParseDate peels off whole
/// cycles of this size first because the calendar repeats after each one.
/// </summary>
public const uint DAYS_PER_400_YEARS = (uint)146097;
public const byte HOURS_PER_DAY = (byte)24;
public const byte MINS_PER_HOUR = (byte)60;
public const byte SECS_PER_MIN = (byte)60;
public const ushort SECS_PER_HOUR = (ushort)3600;
public const uint SECS_PER_DAY = (uint)86400;
public const uint SECS_PER_WEEK = (uint)604800;
/// <summary>
/// 31 days of seconds; TextTimeInterval treats every month as 31 days.
/// </summary>
public const uint SECS_PER_MONTH = (uint)2678400;
public const ushort MSECS_PER_SEC = (ushort)1000;
public const ushort MSECS_PER_MIN = (ushort)60000;
public const uint MSECS_PER_HOUR = (uint)3600000;
public const uint MSECS_PER_DAY = (uint)86400000;
public const uint MSECS_PER_WEEK = (uint)604800000;
/// <summary>
/// One millisecond expressed as a fraction of a day, 1 / 86,400,000.
/// </summary>
public const double MILLISECOND = (double)0.000000011574074074074074d;
/// <summary>
/// Equals 719,163 × MSECS_PER_DAY, the timestamp at the start of day number 719,163 with zero time.
/// </summary>
internal static readonly long UnixStartTimeStamp = 62135683200000L;
public const char TEXT_INTERVAL_SEPARATOR = ',';
/// <summary>
/// Singular unit names in the same order as the six parts TextTimeInterval computes, months down to
/// seconds; that method appends an "s" for any count other than 1.
/// </summary>
internal static readonly string[] IntervalUnitNames = new string[]{"Month", "Week", "Day", "Hour", "Minute", "Second"};
public const byte INTERVAL_ONCE = (byte)0;
public const byte INTERVAL_HOURLY = (byte)1;
public const byte INTERVAL_DAILY = (byte)2;
public const byte INTERVAL_WEEKLY = (byte)3;
public const byte INTERVAL_MONTHLY = (byte)4;
/// <summary>
/// Occurrence selectors matching the WeekNumber cases of IsDayofMonth: 1 to 4 pick the n-th
/// matching weekday counted from the first of the month, and 5 the first match counted back from
/// the last day.
/// </summary>
public const byte MONTHLY_FIRST_DOW = (byte)1;
public const byte MONTHLY_SECOND_DOW = (byte)2;
public const byte MONTHLY_THIRD_DOW = (byte)3;
public const byte MONTHLY_FOURTH_DOW = (byte)4;
public const byte MONTHLY_LAST_DOW = (byte)5;
/// <summary>
/// Scales a day number to milliseconds. With MaxTime the result is the last millisecond of that day
/// instead of its first: date 2 gives 172,800,000 normally and 3 × 86,400,000 − 1 = 259,199,999
/// with MaxTime.
/// </summary>
public static long DateToTimeStamp(int Date, [Optional, DefaultParameterValue(false)] bool MaxTime/* in */)
{
    long Result = default;
    if (MaxTime)
    {
        // Start of the next day minus one millisecond; the widening to long happens before the
        // multiply, so large day numbers do not overflow int.
        Result = (((long)(Date + 1)) * ((long)(edbdatetime.MSECS_PER_DAY))) - 1L;
    }
    else
    {
        Result = (((long)Date) * ((long)(edbdatetime.MSECS_PER_DAY)));
    }
    return Result;
}

/// <summary>
/// Counts whole months since year 0 from the parsed year and month, ignoring the day: 2024-03-15
/// gives 2024 × 12 + 2 = 24,290. SubtractDateFromDateAsYearMonthInterval subtracts two of these, so
/// 31 January to 1 February counts as one month. A non-positive date parses to all zeros and gives
/// −1.
/// </summary>
public static int DateToMonths(int DateValue/* in */)
{
    int Result = default;
    /*struct*/TEDBParsedDate ParsedDate = default;
    ParsedDate = ParseDate(DateValue);
    Result = ParsedDate.Year * 12 + (ParsedDate.Month - 1);
    return Result;
}

/// <summary>
/// A time value is already milliseconds since midnight, which is exactly a timestamp on day 0, so
/// it is returned widened to long.
/// </summary>
public static long TimeToTimeStamp(int Time/* in */)
{
    long Result = default;
    Result = Time;
    return Result;
}

/// <summary>
/// Integer division by MSECS_PER_DAY, truncating toward zero; with TimeFromTimeStamp it inverts
/// DateToTimeStamp without MaxTime. Example: 172,800,500 gives date 2.
/// </summary>
public static int DateFromTimeStamp([In] long TimeStamp/* in */)
{
    int Result = (int)(((long)(TimeStamp / 86400000L)));
    return Result;
}

/// <summary>
/// Remainder of the same division, the milliseconds within the day; for 172,800,500 it is 500.
/// </summary>
public static int TimeFromTimeStamp([In] long TimeStamp/* in */)
{
    int Result = (int)(((long)(TimeStamp % 86400000L)));
    return Result;
}

/// <summary>
/// Gregorian rule: a year is leap when divisible by 4, except century years not divisible by 400.
/// 1900 fails through the second clause, while 2000 and 2024 pass.
/// </summary>
internal static bool IsLeapYear(int Year/* in */)
{
    bool Result = (Year % 4 != 0) || ((Year % 100 == 0) && (Year % 400 != 0)) ? false : true;
    return Result;
}

/// <summary>
/// Normalises a parsed date whose fields were pushed out of range by arithmetic, in three stages:
/// borrow days from preceding months while Day is below 1, wrap Month into 1..12 by moving whole
/// years, then deal with a Day beyond the month's length. With MonthAdjustment that day is clamped
/// to the month's last day, as year-month interval arithmetic uses it; otherwise the surplus
/// carries into following months. Year is not range-checked here; MakeDate does that.
/// </summary>
public static void AdjustParsedDate(ref TEDBParsedDate ParsedDate/* in out */, [Optional, DefaultParameterValue(false)] bool MonthAdjustment/* in */)
{
    // Local copy of the current year's row of MonthDays; it is reloaded each time Year changes so
    // February uses the right length.
    ushort[] TEDBDayTable = new ushort[12];
    Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
    // Borrowing: step back a month and add that month's length to Day. Example: 2024-03-00 becomes
    // February with Day 0 + 29 = 29. The inner loop handles stepping back from January into
    // December of the prior year.
    while (ParsedDate.Day < 1)
    {
        ParsedDate.Month -= 1;
        while (ParsedDate.Month < 1)
        {
            ParsedDate.Month += 12;
            ParsedDate.Year -= 1;
            Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
        }
        ParsedDate.Day = ParsedDate.Day + ((int)(TEDBDayTable[ParsedDate.Month - 1]));
    }
    // Month can be below 1 or above 12 here even when Day was fine, for example after adding −3
    // months to January: Month −2 becomes 10 of the prior year.
    while (ParsedDate.Month < 1)
    {
        ParsedDate.Month += 12;
        ParsedDate.Year -= 1;
        Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
    }
    while (ParsedDate.Month > 12)
    {
        ParsedDate.Month -= 12;
        ParsedDate.Year += 1;
        Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
    }
    // The loop condition re-reads the table for the current month, so a carry that lands in a
    // shorter month is checked again. Example without MonthAdjustment: 2023-01 with Day 61 goes to
    // February Day 30, then March Day 2.
    while (ParsedDate.Day > ((int)(TEDBDayTable[ParsedDate.Month - 1])))
    {
        if (MonthAdjustment)
        {
            // Clamp: 2023-01-31 plus one month arrives as February Day 31 and becomes February 28;
            // in 2024 it becomes 29. The loop then ends because Day equals the month length.
            ParsedDate.Day = ((int)(TEDBDayTable[ParsedDate.Month - 1]));
        }
        else
        {
            ParsedDate.Day = ParsedDate.Day - ((int)(TEDBDayTable[ParsedDate.Month - 1]));
            ParsedDate.Month += 1;
            while (ParsedDate.Month > 12)
            {
                ParsedDate.Month -= 12;
                ParsedDate.Year += 1;
                Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
            }
        }
    }
}

/// <summary>
/// Normalises time fields after interval arithmetic, first borrowing for negative milliseconds,
/// seconds and minutes, then carrying values at or above 1000, 60 and 60 upward. Each step only
/// reaches the next larger field, and Hour is never wrapped, so it can end below 0 or at 24 or
/// more. Example: 10:00:00.000 minus 1.5 seconds gives Second −1 and MSecond −500, which becomes
/// 09:59:58.500.
/// </summary>
public static void AdjustParsedTime(ref TEDBParsedTime ParsedTime/* in out */)
{
    // Negative milliseconds borrow one second per 1000; the nested loops pass a resulting negative
    // second or minute upward at once.
    while (ParsedTime.MSecond < 0)
    {
        ParsedTime.MSecond += (int)(((uint)edbdatetime.MSECS_PER_SEC));
        ParsedTime.Second -= 1;
        while (ParsedTime.Second < 0)
        {
            ParsedTime.Second += (int)(((uint)edbdatetime.SECS_PER_MIN));
            ParsedTime.Minute -= 1;
            while ((int)(ParsedTime.Minute) < 0)
            {
                ParsedTime.Minute += (int)(((uint)edbdatetime.MINS_PER_HOUR));
                ParsedTime.Hour -= 1;
            }
        }
    }
    // Covers a negative Second that came directly from the interval rather than from the
    // millisecond borrow.
    while (ParsedTime.Second < 0)
    {
        ParsedTime.Second += (int)(((uint)edbdatetime.SECS_PER_MIN));
        ParsedTime.Minute -= 1;
        while ((int)(ParsedTime.Minute) < 0)
        {
            ParsedTime.Minute += (int)(((uint)edbdatetime.MINS_PER_HOUR));
            ParsedTime.Hour -= 1;
        }
    }
    // Likewise for a Minute made negative by the interval itself; each borrow takes one hour.
    while (ParsedTime.Minute < 0)
    {
        ParsedTime.Minute += (int)(((uint)edbdatetime.MINS_PER_HOUR));
        ParsedTime.Hour -= 1;
    }
    // Carrying stage, run only after borrowing so every lower field is already non-negative; an
    // overflow in milliseconds can cascade up to Hour.
    while (ParsedTime.MSecond >= (int)(edbdatetime.MSECS_PER_SEC))
    {
        ParsedTime.MSecond = ParsedTime.MSecond - ((int)(((uint)edbdatetime.MSECS_PER_SEC)));
        ParsedTime.Second += 1;
        while (ParsedTime.Second >= (int)(edbdatetime.SECS_PER_MIN))
        {
            ParsedTime.Second = ParsedTime.Second - ((int)(((uint)edbdatetime.SECS_PER_MIN)));
            ParsedTime.Minute += 1;
            while (ParsedTime.Minute >= (int)(edbdatetime.MINS_PER_HOUR))
            {
                ParsedTime.Minute = ParsedTime.Minute - ((int)(((uint)edbdatetime.MINS_PER_HOUR)));
                ParsedTime.Hour += 1;
            }
        }
    }
    while (ParsedTime.Second >= (int)(edbdatetime.SECS_PER_MIN))
    {
        ParsedTime.Second = ParsedTime.Second - ((int)(((uint)edbdatetime.SECS_PER_MIN)));
        ParsedTime.Minute += 1;
        while (ParsedTime.Minute >= (int)(edbdatetime.MINS_PER_HOUR))
        {
            ParsedTime.Minute = ParsedTime.Minute - ((int)(((uint)edbdatetime.MINS_PER_HOUR)));
            ParsedTime.Hour += 1;
        }
    }
    // Last carry into Hour; the result is not reduced modulo 24.
    while (ParsedTime.Minute >= (int)(edbdatetime.MINS_PER_HOUR))
    {
        ParsedTime.Minute = ParsedTime.Minute - ((int)(((uint)edbdatetime.MINS_PER_HOUR)));
        ParsedTime.Hour += 1;
    }
}

/// <summary>
/// Timestamp version of the two adjusters, where Hour also wraps into the date. It borrows from
/// milliseconds up through days and months, fixes Day and Month below 1, carries milliseconds up
/// through hours into days and months, fixes Month above 12, and finally handles an oversized Day,
/// clamped when MonthAdjustment is set and carried otherwise. Day-time interval arithmetic passes
/// false so hours roll into following days; year-month arithmetic passes true.
/// </summary>
public static void AdjustParsedTimeStamp(ref TEDBParsedTimeStamp ParsedTimeStamp/* in out */, [Optional, DefaultParameterValue(false)] bool MonthAdjustment/* in */)
{
    // Unlike AdjustParsedDate this table starts as zeros; each borrow branch loads it before use,
    // and it is always loaded before the carry stage begins.
    ushort[] TEDBDayTable = new ushort[12];
    // Borrow chain from milliseconds down into the date. Example: 2024-03-01 00:00:00.000 minus 1
    // ms cascades to Hour −1, then Day 0, then 2024-02-29 23:59:59.999.
    while (ParsedTimeStamp.ParsedTime.MSecond < 0)
    {
        ParsedTimeStamp.ParsedTime.MSecond += (int)(((uint)edbdatetime.MSECS_PER_SEC));
        ParsedTimeStamp.ParsedTime.Second -= 1;
        while (ParsedTimeStamp.ParsedTime.Second < 0)
        {
            ParsedTimeStamp.ParsedTime.Second += (int)(((uint)edbdatetime.SECS_PER_MIN));
            ParsedTimeStamp.ParsedTime.Minute -= 1;
            while (ParsedTimeStamp.ParsedTime.Minute < 0)
            {
                ParsedTimeStamp.ParsedTime.Minute += (int)(((uint)edbdatetime.MINS_PER_HOUR));
                ParsedTimeStamp.ParsedTime.Hour -= 1;
                // An hour borrowed below 0 takes a whole day, and the day borrow then walks back
                // through months and years as in AdjustParsedDate.
                while (ParsedTimeStamp.ParsedTime.Hour < 0)
                {
                    ParsedTimeStamp.ParsedTime.Hour += (int)(((uint)edbdatetime.HOURS_PER_DAY));
                    ParsedTimeStamp.ParsedDate.Day -= 1;
                    Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
                    while (ParsedTimeStamp.ParsedDate.Day < 1)
                    {
                        ParsedTimeStamp.ParsedDate.Month -= 1;
                        while (ParsedTimeStamp.ParsedDate.Month < 1)
                        {
                            ParsedTimeStamp.ParsedDate.Month += 12;
                            ParsedTimeStamp.ParsedDate.Year -= 1;
                            Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
                        }
                        ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1]));
                    }
                }
            }
        }
    }
    // Same borrow chain starting at Second, for seconds made negative by the interval itself.
    while (ParsedTimeStamp.ParsedTime.Second < 0)
    {
        ParsedTimeStamp.ParsedTime.Second += (int)(((uint)edbdatetime.SECS_PER_MIN));
        ParsedTimeStamp.ParsedTime.Minute -= 1;
        while (ParsedTimeStamp.ParsedTime.Minute < 0)
        {
            ParsedTimeStamp.ParsedTime.Minute += (int)(((uint)edbdatetime.MINS_PER_HOUR));
            ParsedTimeStamp.ParsedTime.Hour -= 1;
            while (ParsedTimeStamp.ParsedTime.Hour < 0)
            {
                ParsedTimeStamp.ParsedTime.Hour += (int)(((uint)edbdatetime.HOURS_PER_DAY));
                ParsedTimeStamp.ParsedDate.Day -= 1;
                Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
                while (ParsedTimeStamp.ParsedDate.Day < 1)
                {
                    ParsedTimeStamp.ParsedDate.Month -= 1;
                    while (ParsedTimeStamp.ParsedDate.Month < 1)
                    {
                        ParsedTimeStamp.ParsedDate.Month += 12;
                        ParsedTimeStamp.ParsedDate.Year -= 1;
                        Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
                    }
                    ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1]));
                }
            }
        }
    }
    // Same chain starting at Minute.
    while (ParsedTimeStamp.ParsedTime.Minute < 0)
    {
        ParsedTimeStamp.ParsedTime.Minute += (int)(((uint)edbdatetime.MINS_PER_HOUR));
        ParsedTimeStamp.ParsedTime.Hour -= 1;
        while (ParsedTimeStamp.ParsedTime.Hour < 0)
        {
            ParsedTimeStamp.ParsedTime.Hour += (int)(((uint)edbdatetime.HOURS_PER_DAY));
            ParsedTimeStamp.ParsedDate.Day -= 1;
            Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
            while (ParsedTimeStamp.ParsedDate.Day < 1)
            {
                ParsedTimeStamp.ParsedDate.Month -= 1;
                while (ParsedTimeStamp.ParsedDate.Month < 1)
                {
                    ParsedTimeStamp.ParsedDate.Month += 12;
                    ParsedTimeStamp.ParsedDate.Year -= 1;
                    Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
                }
                ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1]));
            }
        }
    }
    // Hours subtracted by an interval borrow one day per 24 hours: 10 − 30 = −20 becomes 4 on the
    // previous day.
    while (ParsedTimeStamp.ParsedTime.Hour < 0)
    {
        ParsedTimeStamp.ParsedTime.Hour += (int)(((uint)edbdatetime.HOURS_PER_DAY));
        ParsedTimeStamp.ParsedDate.Day -= 1;
        Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
        while (ParsedTimeStamp.ParsedDate.Day < 1)
        {
            ParsedTimeStamp.ParsedDate.Month -= 1;
            while (ParsedTimeStamp.ParsedDate.Month < 1)
            {
                ParsedTimeStamp.ParsedDate.Month += 12;
                ParsedTimeStamp.ParsedDate.Year -= 1;
                Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
            }
            ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1]));
        }
    }
    // Reload for the year reached after borrowing, then fix a Day below 1 that came from the
    // interval's Days field, such as subtracting 40 days from day 10.
    Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
    while (ParsedTimeStamp.ParsedDate.Day < 1)
    {
        ParsedTimeStamp.ParsedDate.Month -= 1;
        while (ParsedTimeStamp.ParsedDate.Month < 1)
        {
            ParsedTimeStamp.ParsedDate.Month += 12;
            ParsedTimeStamp.ParsedDate.Year -= 1;
            Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
        }
        ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day + ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1]));
    }
    // A month below 1 can come from year-month subtraction; whole years are borrowed.
    while (ParsedTimeStamp.ParsedDate.Month < 1)
    {
        ParsedTimeStamp.ParsedDate.Month += 12;
        ParsedTimeStamp.ParsedDate.Year -= 1;
        Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
    }
    // Carry stage; the table loaded above stays valid until Year changes, where it is reloaded.
    // Example: 2023-12-31 23:30 plus one hour gives Hour 24, then Day 32, then 2024-01-01 00:30.
    while (ParsedTimeStamp.ParsedTime.MSecond >= (int)(edbdatetime.MSECS_PER_SEC))
    {
        ParsedTimeStamp.ParsedTime.MSecond = ParsedTimeStamp.ParsedTime.MSecond - ((int)(((uint)edbdatetime.MSECS_PER_SEC)));
        ParsedTimeStamp.ParsedTime.Second += 1;
        while (ParsedTimeStamp.ParsedTime.Second >= (int)(edbdatetime.SECS_PER_MIN))
        {
            ParsedTimeStamp.ParsedTime.Second = ParsedTimeStamp.ParsedTime.Second - ((int)(((uint)edbdatetime.SECS_PER_MIN)));
            ParsedTimeStamp.ParsedTime.Minute += 1;
            while (ParsedTimeStamp.ParsedTime.Minute >= (int)(edbdatetime.MINS_PER_HOUR))
            {
                ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute - ((int)(((uint)edbdatetime.MINS_PER_HOUR)));
                ParsedTimeStamp.ParsedTime.Hour += 1;
                while ((int)(ParsedTimeStamp.ParsedTime.Hour) >= 24)
                {
                    ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour - ((int)(((uint)edbdatetime.HOURS_PER_DAY)));
                    ParsedTimeStamp.ParsedDate.Day += 1;
                    while (ParsedTimeStamp.ParsedDate.Day > ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1])))
                    {
                        ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1]));
                        ParsedTimeStamp.ParsedDate.Month += 1;
                        while (ParsedTimeStamp.ParsedDate.Month > 12)
                        {
                            ParsedTimeStamp.ParsedDate.Month -= 12;
                            ParsedTimeStamp.ParsedDate.Year += 1;
                            Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
                        }
                    }
                }
            }
        }
    }
    // Same carry chain starting at Second.
    while (ParsedTimeStamp.ParsedTime.Second >= (int)(edbdatetime.SECS_PER_MIN))
    {
        ParsedTimeStamp.ParsedTime.Second = ParsedTimeStamp.ParsedTime.Second - ((int)(((uint)edbdatetime.SECS_PER_MIN)));
        ParsedTimeStamp.ParsedTime.Minute += 1;
        while (ParsedTimeStamp.ParsedTime.Minute >= (int)(edbdatetime.MINS_PER_HOUR))
        {
            ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute - ((int)(((uint)edbdatetime.MINS_PER_HOUR)));
            ParsedTimeStamp.ParsedTime.Hour += 1;
            while ((int)(ParsedTimeStamp.ParsedTime.Hour) >= 24)
            {
                ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour - ((int)(((uint)edbdatetime.HOURS_PER_DAY)));
                ParsedTimeStamp.ParsedDate.Day += 1;
                while (ParsedTimeStamp.ParsedDate.Day > ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1])))
                {
                    ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1]));
                    ParsedTimeStamp.ParsedDate.Month += 1;
                    while (ParsedTimeStamp.ParsedDate.Month > 12)
                    {
                        ParsedTimeStamp.ParsedDate.Month -= 12;
                        ParsedTimeStamp.ParsedDate.Year += 1;
                        Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
                    }
                }
            }
        }
    }
    // Same carry chain starting at Minute.
    while (ParsedTimeStamp.ParsedTime.Minute >= (int)(edbdatetime.MINS_PER_HOUR))
    {
        ParsedTimeStamp.ParsedTime.Minute = ParsedTimeStamp.ParsedTime.Minute - ((int)(((uint)edbdatetime.MINS_PER_HOUR)));
        ParsedTimeStamp.ParsedTime.Hour += 1;
        while (ParsedTimeStamp.ParsedTime.Hour >= (int)(edbdatetime.HOURS_PER_DAY))
        {
            ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour - ((int)(((uint)edbdatetime.HOURS_PER_DAY)));
            ParsedTimeStamp.ParsedDate.Day += 1;
            while (ParsedTimeStamp.ParsedDate.Day > ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1])))
            {
                ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1]));
                ParsedTimeStamp.ParsedDate.Month += 1;
                while (ParsedTimeStamp.ParsedDate.Month > 12)
                {
                    ParsedTimeStamp.ParsedDate.Month -= 12;
                    ParsedTimeStamp.ParsedDate.Year += 1;
                    Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
                }
            }
        }
    }
    // Hours added by a day-time interval: 30 hours on 22:00 make Hour 52, which carries two days
    // and leaves 4.
    while (ParsedTimeStamp.ParsedTime.Hour >= (int)(edbdatetime.HOURS_PER_DAY))
    {
        ParsedTimeStamp.ParsedTime.Hour = ParsedTimeStamp.ParsedTime.Hour - ((int)(((uint)edbdatetime.HOURS_PER_DAY)));
        ParsedTimeStamp.ParsedDate.Day += 1;
        while (ParsedTimeStamp.ParsedDate.Day > ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1])))
        {
            ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1]));
            ParsedTimeStamp.ParsedDate.Month += 1;
            while (ParsedTimeStamp.ParsedDate.Month > 12)
            {
                ParsedTimeStamp.ParsedDate.Month -= 12;
                ParsedTimeStamp.ParsedDate.Year += 1;
                Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
            }
        }
    }
    // Reload for the final year, then bring Month into 1..12 before the day check; the order
    // matters because the day check indexes the table by Month − 1.
    Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
    while (ParsedTimeStamp.ParsedDate.Month > 12)
    {
        ParsedTimeStamp.ParsedDate.Month -= 12;
        ParsedTimeStamp.ParsedDate.Year += 1;
        Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
    }
    // Final Day check. With MonthAdjustment a year-month add that lands on 2023-02-31 gives
    // 2023-02-28 with its time untouched; without it the surplus becomes days of the next month.
    while (ParsedTimeStamp.ParsedDate.Day > ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1])))
    {
        if (MonthAdjustment)
        {
            ParsedTimeStamp.ParsedDate.Day = ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1]));
        }
        else
        {
            ParsedTimeStamp.ParsedDate.Day = ParsedTimeStamp.ParsedDate.Day - ((int)(TEDBDayTable[ParsedTimeStamp.ParsedDate.Month - 1]));
            ParsedTimeStamp.ParsedDate.Month += 1;
            while (ParsedTimeStamp.ParsedDate.Month > 12)
            {
                ParsedTimeStamp.ParsedDate.Month -= 12;
                ParsedTimeStamp.ParsedDate.Year += 1;
                Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedTimeStamp.ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
            }
        }
    }
}

/// <summary>
/// Adds the interval's years and months to the parsed date, lets AdjustParsedDate wrap the month
/// and clamp the day, then packs it again. Example: 2024-01-31 plus interval 13 of type 6 (1 year,
/// 1 month) is 2025-02-31, clamped to 2025-02-28. The result is 0 when MakeDate rejects the
/// outcome, such as a year beyond MAX_YEARS.
/// </summary>
public static int AddYearMonthIntervalToDate(int Date/* in */, int YearMonthInterval/* in */, int YearMonthIntervalType/* in */)
{
    int Result = default;
    /*struct*/TEDBParsedDate DateTimeData = default;
    /*struct*/TEDBParsedYearMonthInterval IntervalData = default;
    DateTimeData = ParseDate(Date);
    IntervalData = ParseYearMonthInterval(YearMonthInterval, YearMonthIntervalType);
    DateTimeData.Year += IntervalData.Years;
    DateTimeData.Month += IntervalData.Months;
    AdjustParsedDate(ref DateTimeData, true);
    MakeDate(DateTimeData, ref Result, true);
    return Result;
}

/// <summary>
/// Same as AddYearMonthIntervalToDate for a timestamp; the time fields come from ParseTime already
/// in range, so only the date is wrapped and clamped.
/// </summary>
public static long AddYearMonthIntervalToTimeStamp([In] long TimeStamp/* in */, int YearMonthInterval/* in */, int YearMonthIntervalType/* in */)
{
    long Result = default;
    /*struct*/TEDBParsedTimeStamp DateTimeData = default;
    /*struct*/TEDBParsedYearMonthInterval IntervalData = default;
    DateTimeData = ParseTimeStamp(TimeStamp);
    IntervalData = ParseYearMonthInterval(YearMonthInterval, YearMonthIntervalType);
    DateTimeData.ParsedDate.Year += IntervalData.Years;
    DateTimeData.ParsedDate.Month += IntervalData.Months;
    AdjustParsedTimeStamp(ref DateTimeData, true);
    MakeTimeStamp(DateTimeData, ref Result, true);
    return Result;
}

/// <summary>
/// Adds the interval's hour, minute, second and millisecond parts to a time; the interval's Days
/// part is not applied to a time of day. AdjustParsedTime does the carrying, and MakeTime decides
/// whether the fields form a valid time.
/// </summary>
public static int AddDayTimeIntervalToTime(int Time/* in */, [In] long DayTimeInterval/* in */, int DayTimeIntervalType/* in */)
{
    int Result = default;
    /*struct*/TEDBParsedTime DateTimeData = default;
    /*struct*/TEDBParsedDayTimeInterval IntervalData = default;
    DateTimeData = ParseTime(Time);
    IntervalData = ParseDayTimeInterval(DayTimeInterval, DayTimeIntervalType);
    // The interval parts come from ParseDayTimeInterval and share its sign, so a negative interval
    // lowers each field and AdjustParsedTime borrows.
    DateTimeData.Hour += ((int)(IntervalData.Hours));
    DateTimeData.Minute += ((int)(IntervalData.Minutes));
    DateTimeData.Second += ((int)(IntervalData.Seconds));
    DateTimeData.MSecond += ((int)(IntervalData.MSeconds));
    AdjustParsedTime(ref DateTimeData);
    MakeTime(DateTimeData, ref Result);
    return Result;
}

/// <summary>
/// Adds every interval part, Days included, and normalises with MonthAdjustment off so overflowing
/// hours and days roll into later months. Example: 2024-02-28 12:00 plus 36 hours of type 64 is
/// Hour 48, which carries two days to 2024-03-01 00:00.
/// </summary>
public static long AddDayTimeIntervalToTimeStamp([In] long TimeStamp/* in */, [In] long DayTimeInterval/* in */, int DayTimeIntervalType/* in */)
{
    long Result = default;
    /*struct*/TEDBParsedTimeStamp DateTimeData = default;
    /*struct*/TEDBParsedDayTimeInterval IntervalData = default;
    DateTimeData = ParseTimeStamp(TimeStamp);
    IntervalData = ParseDayTimeInterval(DayTimeInterval, DayTimeIntervalType);
    DateTimeData.ParsedDate.Day += IntervalData.Days;
    DateTimeData.ParsedTime.Hour += ((int)(IntervalData.Hours));
    DateTimeData.ParsedTime.Minute += ((int)(IntervalData.Minutes));
    DateTimeData.ParsedTime.Second += ((int)(IntervalData.Seconds));
    DateTimeData.ParsedTime.MSecond += ((int)(IntervalData.MSeconds));
    AdjustParsedTimeStamp(ref DateTimeData, false);
    MakeTimeStamp(DateTimeData, ref Result, true);
    return Result;
}

/// <summary>
/// Day difference times MSECS_PER_DAY, then a parse/make round trip that keeps only the fields the
/// interval type holds. Example: dates 10 and 7 with type 64 (hour) give 3 × 86,400,000 ms, parsed
/// as 72 hours and packed back to 259,200,000. The subtraction is done in int before the product
/// widens to long.
/// </summary>
public static long SubtractDateFromDateAsDayTimeInterval(int FirstDate/* in */, int SecondDate/* in */, int DayTimeIntervalType/* in */)
{
    long Result = default;
    /*struct*/TEDBParsedDayTimeInterval TEDBParsedDayTimeInterval = default;
    TEDBParsedDayTimeInterval = ParseDayTimeInterval((FirstDate - SecondDate) * ((long)(edbdatetime.MSECS_PER_DAY)), DayTimeIntervalType);
    MakeDayTimeInterval(TEDBParsedDayTimeInterval, ref Result);
    return Result;
}

/// <summary>
/// Month difference from DateToMonths, so days are ignored; with type 4 (year) the parse keeps
/// whole years only, so 23 months packs back to 12.
/// </summary>
public static int SubtractDateFromDateAsYearMonthInterval(int FirstDate/* in */, int SecondDate/* in */, int YearMonthIntervalType/* in */)
{
    int Result = default;
    /*struct*/TEDBParsedYearMonthInterval TEDBParsedYearMonthInterval = default;
    TEDBParsedYearMonthInterval = ParseYearMonthInterval(DateToMonths(FirstDate) - DateToMonths(SecondDate), YearMonthIntervalType);
    MakeYearMonthInterval(TEDBParsedYearMonthInterval, ref Result);
    return Result;
}

/// <summary>
/// Both times are milliseconds since midnight, so their difference is already a day-time interval;
/// the round trip trims it to the type's precision, so 90,500 ms as type 16 (second) becomes
/// 90,000.
/// </summary>
public static long SubtractTimeFromTimeAsDayTimeInterval(int FirstTime/* in */, int SecondTime/* in */, int DayTimeIntervalType/* in */)
{
    long Result = default;
    /*struct*/TEDBParsedDayTimeInterval TEDBParsedDayTimeInterval = default;
    TEDBParsedDayTimeInterval = ParseDayTimeInterval(FirstTime - SecondTime, DayTimeIntervalType);
    MakeDayTimeInterval(TEDBParsedDayTimeInterval, ref Result);
    return Result;
}

/// <summary>
/// Timestamps are milliseconds too, so this mirrors SubtractTimeFromTimeAsDayTimeInterval across
/// any number of days; a negative difference yields negative parts and a negative result.
/// </summary>
public static long SubtractTimeStampFromTimeStampAsDayTimeInterval([In] long FirstTimeStamp/* in */, [In] long SecondTimeStamp/* in */, int DayTimeIntervalType/* in */)
{
    long Result = default;
    /*struct*/TEDBParsedDayTimeInterval TEDBParsedDayTimeInterval = default;
    TEDBParsedDayTimeInterval = ParseDayTimeInterval(FirstTimeStamp - SecondTimeStamp, DayTimeIntervalType);
    MakeDayTimeInterval(TEDBParsedDayTimeInterval, ref Result);
    return Result;
}

/// <summary>
/// Mirror of AddYearMonthIntervalToDate with the parts subtracted; a month pushed below 1 borrows a
/// year, and the day is clamped. Example: 2024-03-31 minus one month is 2024-02-31, clamped to
/// 2024-02-29.
/// </summary>
public static int SubtractYearMonthIntervalFromDate(int Date/* in */, int YearMonthInterval/* in */, int YearMonthIntervalType/* in */)
{
    int Result = default;
    /*struct*/TEDBParsedDate DateTimeData = default;
    /*struct*/TEDBParsedYearMonthInterval IntervalData = default;
    DateTimeData = ParseDate(Date);
    IntervalData = ParseYearMonthInterval(YearMonthInterval, YearMonthIntervalType);
    DateTimeData.Year -= IntervalData.Years;
    DateTimeData.Month -= IntervalData.Months;
    AdjustParsedDate(ref DateTimeData, true);
    MakeDate(DateTimeData, ref Result, true);
    return Result;
}

/// <summary>
/// Timestamp form of SubtractYearMonthIntervalFromDate; the time of day is kept.
/// </summary>
public static long SubtractYearMonthIntervalFromTimeStamp([In] long TimeStamp/* in */, int YearMonthInterval/* in */, int YearMonthIntervalType/* in */)
{
    long Result = default;
    /*struct*/TEDBParsedTimeStamp DateTimeData = default;
    /*struct*/TEDBParsedYearMonthInterval IntervalData = default;
    DateTimeData = ParseTimeStamp(TimeStamp);
    IntervalData = ParseYearMonthInterval(YearMonthInterval, YearMonthIntervalType);
    DateTimeData.ParsedDate.Year -= IntervalData.Years;
    DateTimeData.ParsedDate.Month -= IntervalData.Months;
    AdjustParsedTimeStamp(ref DateTimeData, true);
    MakeTimeStamp(DateTimeData, ref Result, true);
    return Result;
}

/// <summary>
/// Mirror of AddDayTimeIntervalToTime; the interval's Days part is not used, and Hour is not
/// wrapped by AdjustParsedTime.
/// </summary>
public static int SubtractDayTimeIntervalFromTime(int Time/* in */, [In] long DayTimeInterval/* in */, int DayTimeIntervalType/* in */)
{
    int Result = default;
    /*struct*/TEDBParsedTime DateTimeData = default;
    /*struct*/TEDBParsedDayTimeInterval IntervalData = default;
    DateTimeData = ParseTime(Time);
    IntervalData = ParseDayTimeInterval(DayTimeInterval, DayTimeIntervalType);
    DateTimeData.Hour -= ((int)(IntervalData.Hours));
    DateTimeData.Minute -= ((int)(IntervalData.Minutes));
    DateTimeData.Second -= ((int)(IntervalData.Seconds));
    DateTimeData.MSecond -= ((int)(IntervalData.MSeconds));
    AdjustParsedTime(ref DateTimeData);
    MakeTime(DateTimeData, ref Result);
    return Result;
}

/// <summary>
/// Mirror of AddDayTimeIntervalToTimeStamp; hours subtracted past midnight borrow days and months.
/// Example: 2024-01-01 01:00 minus 2 hours is Hour −1, giving 2023-12-31 23:00.
/// </summary>
public static long SubtractDayTimeIntervalFromTimeStamp([In] long TimeStamp/* in */, [In] long DayTimeInterval/* in */, int DayTimeIntervalType/* in */)
{
    long Result = default;
    /*struct*/TEDBParsedTimeStamp DateTimeData = default;
    /*struct*/TEDBParsedDayTimeInterval IntervalData = default;
    DateTimeData = ParseTimeStamp(TimeStamp);
    IntervalData = ParseDayTimeInterval(DayTimeInterval, DayTimeIntervalType);
    DateTimeData.ParsedDate.Day -= IntervalData.Days;
    DateTimeData.ParsedTime.Hour -= ((int)(IntervalData.Hours));
    DateTimeData.ParsedTime.Minute -= ((int)(IntervalData.Minutes));
    DateTimeData.ParsedTime.Second -= ((int)(IntervalData.Seconds));
    DateTimeData.ParsedTime.MSecond -= ((int)(IntervalData.MSeconds));
    AdjustParsedTimeStamp(ref DateTimeData, false);
    MakeTimeStamp(DateTimeData, ref Result, true);
    return Result;
}

/// <summary>
/// Scales the single field that a one-unit type uses: Months for type 2, Years for type 4. Types
/// without a case here leave the parsed fields as they are before packing. The product is computed
/// in long and narrowed to int by the cast. Example: 5 months × 3 as type 2 gives 15.
/// </summary>
public static int MultiplyYearMonthInterval(long Multiplier/* in */, int YearMonthInterval/* in */, int YearMonthIntervalType/* in */)
{
    int Result = default;
    /*struct*/TEDBParsedYearMonthInterval Interval = default;
    Interval = ParseYearMonthInterval(YearMonthInterval, YearMonthIntervalType);
    switch (YearMonthIntervalType)
    {
        case 2 /* interval month */:
            Interval.Months = ((int)((Interval.Months * Multiplier)));
            break;
        
        case 4 /* interval year */:
            Interval.Years = ((int)((Interval.Years * Multiplier)));
            break;
        
    }
    MakeYearMonthInterval(Interval, ref Result);
    return Result;
}

/// <summary>
/// Same pattern for day-time types: only the one field of a single-unit type is scaled. Example:
/// type 64 with 7,200,000 ms (2 hours) × 3 gives Hours 6, packed as 21,600,000.
/// </summary>
public static long MultiplyDayTimeInterval(long Multiplier/* in */, [In] long DayTimeInterval/* in */, int DayTimeIntervalType/* in */)
{
    long Result = default;
    /*struct*/TEDBParsedDayTimeInterval Interval = default;
    Interval = ParseDayTimeInterval(DayTimeInterval, DayTimeIntervalType);
    switch (DayTimeIntervalType)
    {
        case 8 /* interval millisecond */:
            Interval.MSeconds = Interval.MSeconds * Multiplier;
            break;
        
        case 16 /* interval second */:
            Interval.Seconds = Interval.Seconds * Multiplier;
            break;
        
        case 32 /* interval minute */:
            Interval.Minutes = Interval.Minutes * Multiplier;
            break;
        
        case 64 /* interval hour */:
            Interval.Hours = Interval.Hours * Multiplier;
            break;
        
        case 128 /* interval day */:
            Interval.Days = ((int)((Interval.Days * Multiplier)));
            break;
        
    }
    MakeDayTimeInterval(Interval, ref Result);
    return Result;
}

/// <summary>
/// Integer division truncating toward zero, so 7 months / 2 as type 2 gives 3; a Divisor of 0
/// raises DivideByZeroException for the cased types.
/// </summary>
public static int DivideYearMonthInterval(long Divisor/* in */, int YearMonthInterval/* in */, int YearMonthIntervalType/* in */)
{
    int Result = default;
    /*struct*/TEDBParsedYearMonthInterval Interval = default;
    Interval = ParseYearMonthInterval(YearMonthInterval, YearMonthIntervalType);
    switch (YearMonthIntervalType)
    {
        case 2 /* interval month */:
            Interval.Months = ((int)((Interval.Months / Divisor)));
            break;
        
        case 4 /* interval year */:
            Interval.Years = ((int)((Interval.Years / Divisor)));
            break;
        
    }
    MakeYearMonthInterval(Interval, ref Result);
    return Result;
}

/// <summary>
/// Divides only the one field of a single-unit type, dropping sub-unit remainders: type 16 with
/// 90,000 ms (90 seconds) divided by 4 gives 22 seconds, packed as 22,000.
/// </summary>
public static long DivideDayTimeInterval(long Divisor/* in */, [In] long DayTimeInterval/* in */, int DayTimeIntervalType/* in */)
{
    long Result = default;
    /*struct*/TEDBParsedDayTimeInterval Interval = default;
    Interval = ParseDayTimeInterval(DayTimeInterval, DayTimeIntervalType);
    switch (DayTimeIntervalType)
    {
        case 8 /* interval millisecond */:
            Interval.MSeconds = Interval.MSeconds / Divisor;
            break;
        
        case 16 /* interval second */:
            Interval.Seconds = Interval.Seconds / Divisor;
            break;
        
        case 32 /* interval minute */:
            Interval.Minutes = Interval.Minutes / Divisor;
            break;
        
        case 64 /* interval hour */:
            Interval.Hours = Interval.Hours / Divisor;
            break;
        
        case 128 /* interval day */:
            Interval.Days = ((int)((Interval.Days / Divisor)));
            break;
        
    }
    MakeDayTimeInterval(Interval, ref Result);
    return Result;
}

/// <summary>
/// Splits a day number into year, month and day by peeling whole 400-year cycles, then centuries,
/// four-year blocks and single years off the zero-based day count, and finally walking the months
/// of the resulting year. A value of 0 or less yields all-zero fields, which MakeDate rejects.
/// Example: 366 gives 0002-01-01, since 365 zero-based days fill year 1 exactly.
/// </summary>
public static TEDBParsedDate ParseDate(int DateToParse/* in */)
{
    TEDBParsedDate Result = default;
    int I;
    ushort[] TEDBDayTable = new ushort[12];
    Result.Year = 0;
    Result.Month = 0;
    Result.Day = 0;
    if (DateToParse > 0)
    {
        // Zero-based day count from 0001-01-01, while years are counted from 1.
        DateToParse = DateToParse - 1;
        Result.Year = 1;
        if (DateToParse >= ((int)(edbdatetime.DAYS_PER_400_YEARS)))
        {
            do
            {
                DateToParse -= ((int)(edbdatetime.DAYS_PER_400_YEARS));
                Result.Year = Result.Year + 400;
            } while (!(!(DateToParse >= ((int)(edbdatetime.DAYS_PER_400_YEARS)))));
        }
        I = DateToParse / ((int)(edbdatetime.DAYS_PER_100_YEARS));
        Result.Day = DateToParse % ((int)(edbdatetime.DAYS_PER_100_YEARS));
        // Quotient 4 only occurs on the last day of a 400-year cycle, because the fourth century
        // has one extra day; that day is kept in the third century as its day 36,524. Example: day
        // number 146,097 parses to 0400-12-31 through this branch and the matching one for years.
        if (I == 4)
        {
            I -= 1;
            Result.Day += (int)(((uint)edbdatetime.DAYS_PER_100_YEARS));
        }
        Result.Year = Result.Year + I * 100;
        // Four-year blocks; the shift by 2 multiplies the block count by 4.
        I = Result.Day / ((int)(edbdatetime.DAYS_PER_4_YEARS));
        Result.Day = Result.Day % ((int)(edbdatetime.DAYS_PER_4_YEARS));
        Result.Year = Result.Year + (I << 2);
        I = Result.Day / ((int)(edbdatetime.DAYS_PER_YEAR));
        Result.Day = Result.Day % ((int)(edbdatetime.DAYS_PER_YEAR));
        // Quotient 4 means day 1,460 of a block, the leap day at the block's end, so it stays in
        // the fourth year as zero-based day 365, the 366th day.
        if (I == 4)
        {
            I -= 1;
            Result.Day += (int)(((uint)edbdatetime.DAYS_PER_YEAR));
        }
        Result.Year = Result.Year + I;
        if (Result.Day < 0 || Result.Year < 0)
        {
            Result.Day = 0;
            Result.Month = 0;
            Result.Year = 0;
        }
        else
        {
            // Subtracts month lengths from the zero-based day of the year until it is smaller than
            // the current month, then converts to a 1-based day. Example: day 59 of 2024 passes
            // January (31), then 28 < 29, giving February 29.
            Result.Month = 1;
            Array.Copy(edbdatetime.MonthDays[IsLeapYear(Result.Year) ? 1 : 0], TEDBDayTable, 12);
            while (true)
            {
                I = ((int)(TEDBDayTable[Result.Month - 1]));
                if (Result.Day < I)
                {
                    break;
                }
                Result.Day -= I;
                Result.Month += 1;
            }
            Result.Day += 1;
        }
    }
    return Result;
}

/// <summary>
/// Splits milliseconds since midnight by first taking whole minutes, then hours and minutes from
/// those and seconds and milliseconds from the rest. Example: 3,723,004 gives 1 hour, 2 minutes, 3
/// seconds, 4 milliseconds. Hour is not capped, so 90,000,000 gives Hour 25.
/// </summary>
public static TEDBParsedTime ParseTime(int TimeToParse/* in */)
{
    TEDBParsedTime Result = default;
    int T;
    T = TimeToParse / ((int)(edbdatetime.MSECS_PER_MIN));
    TimeToParse %= (int)(((uint)edbdatetime.MSECS_PER_MIN));
    Result.Hour = T / ((int)(edbdatetime.MINS_PER_HOUR));
    Result.Minute = T % ((int)(edbdatetime.MINS_PER_HOUR));
    Result.Second = TimeToParse / ((int)(edbdatetime.MSECS_PER_SEC));
    Result.MSecond = TimeToParse % ((int)(edbdatetime.MSECS_PER_SEC));
    return Result;
}

/// <summary>
/// Splits the timestamp at the day boundary with DateFromTimeStamp and TimeFromTimeStamp and parses
/// each half; a timestamp below one day parses to a zero date.
/// </summary>
public static TEDBParsedTimeStamp ParseTimeStamp([In] long TimeStampToParse/* in */)
{
    TEDBParsedTimeStamp Result = default;
    Result.ParsedDate = ParseDate(DateFromTimeStamp(TimeStampToParse));
    Result.ParsedTime = ParseTime(TimeFromTimeStamp(TimeStampToParse));
    return Result;
}

/// <summary>
/// Spreads a month count over the fields named by the type: 4 keeps whole years only, 6 splits into
/// years and remaining months, 2 keeps all months, and any other type leaves both fields 0.
/// Example: 27 as type 6 is 2 years 3 months; as type 4 it is 2 years, the 3 months dropped.
/// Division truncates toward zero, so −27 as type 6 is −2 years −3 months.
/// </summary>
public static TEDBParsedYearMonthInterval ParseYearMonthInterval(int YearMonthIntervalToParse/* in */, int YearMonthIntervalType/* in */)
{
    TEDBParsedYearMonthInterval Result = default;
    switch (YearMonthIntervalType)
    {
        case 4 /* interval year */:
            Result.Years =      YearMonthIntervalToParse / ((int)(edbdatetime.MONTHS_PER_YEAR));
            Result.Months = 0;
            break;
        
        case 6 /* interval year_to_month */:
            Result.Years =      YearMonthIntervalToParse / ((int)(edbdatetime.MONTHS_PER_YEAR));
            Result.Months =      YearMonthIntervalToParse % ((int)(edbdatetime.MONTHS_PER_YEAR));
            break;
        
        case 2 /* interval month */:
            Result.Years = 0;
            Result.Months = YearMonthIntervalToParse;
            break;
        
    }
    return Result;
}

/// <summary>
/// Splits a millisecond count into the fields of the type, taking each larger field by division and
/// passing the remainder on. The codes are sums of unit values (128 day, 64 hour, 32 minute, 16
/// second, 8 millisecond), so 240 is day to second. Fields below the type's smallest unit are set
/// to 0, dropping finer time when packed again; an unknown type returns all zeros. Example:
/// 93,784,005 as 248 gives 1 day, 2 h, 3 min, 4 s, 5 ms.
/// </summary>
public static TEDBParsedDayTimeInterval ParseDayTimeInterval([In] long DayTimeIntervalToParse/* in */, int DayTimeIntervalType/* in */)
{
    TEDBParsedDayTimeInterval Result = default;
    switch (DayTimeIntervalType)
    {
        // MSeconds serves as scratch space for the remainder while the finer fields are derived,
        // and is reset at the end.
        case 192 /* interval day_to_hour */:
            Result.Days = ((int)((DayTimeIntervalToParse / edbdatetime.MSECS_PER_DAY)));
            Result.MSeconds = DayTimeIntervalToParse % edbdatetime.MSECS_PER_DAY;
            Result.Hours = Result.MSeconds / edbdatetime.MSECS_PER_HOUR;
            Result.Minutes = 0;
            Result.Seconds = 0;
            Result.MSeconds = 0;
            break;
        
        case 224 /* interval day_to_minute */:
            Result.Days = ((int)((DayTimeIntervalToParse / edbdatetime.MSECS_PER_DAY)));
            Result.MSeconds = DayTimeIntervalToParse % edbdatetime.MSECS_PER_DAY;
            Result.Hours = Result.MSeconds / edbdatetime.MSECS_PER_HOUR;
            Result.MSeconds = Result.MSeconds % edbdatetime.MSECS_PER_HOUR;
            Result.Minutes = Result.MSeconds / edbdatetime.MSECS_PER_MIN;
            Result.Seconds = 0;
            Result.MSeconds = 0;
            break;
        
        case 240 /* interval day_to_second */:
            Result.Days = ((int)((DayTimeIntervalToParse / edbdatetime.MSECS_PER_DAY)));
            Result.MSeconds = DayTimeIntervalToParse % edbdatetime.MSECS_PER_DAY;
            Result.Hours = Result.MSeconds / edbdatetime.MSECS_PER_HOUR;
            Result.MSeconds = Result.MSeconds % edbdatetime.MSECS_PER_HOUR;
            Result.Minutes = Result.MSeconds / edbdatetime.MSECS_PER_MIN;
            Result.MSeconds = Result.MSeconds % edbdatetime.MSECS_PER_MIN;
            Result.Seconds = Result.MSeconds / edbdatetime.MSECS_PER_SEC;
            Result.MSeconds = 0;
            break;
        
        case 248 /* interval day_to_millisecond */:
            Result.Days = ((int)((DayTimeIntervalToParse / edbdatetime.MSECS_PER_DAY)));
            Result.MSeconds = DayTimeIntervalToParse % edbdatetime.MSECS_PER_DAY;
            Result.Hours =      Result.MSeconds / edbdatetime.MSECS_PER_HOUR;
            Result.MSeconds =      Result.MSeconds % edbdatetime.MSECS_PER_HOUR;
            Result.Minutes =      Result.MSeconds / edbdatetime.MSECS_PER_MIN;
            Result.MSeconds =      Result.MSeconds % edbdatetime.MSECS_PER_MIN;
            Result.Seconds =      Result.MSeconds / edbdatetime.MSECS_PER_SEC;
            Result.MSeconds =      Result.MSeconds % edbdatetime.MSECS_PER_SEC;
            break;
        
        case 128 /* interval day */:
            Result.Days = ((int)((DayTimeIntervalToParse / ((long)(edbdatetime.MSECS_PER_DAY)))));
            Result.Hours = 0;
            Result.Minutes = 0;
            Result.Seconds = 0;
            Result.MSeconds = 0;
            break;
        
        // The leading field is not bounded by the next larger unit, so 30 hours stays Hours 30.
        case 64 /* interval hour */:
            Result.Days = 0;
            Result.Hours =      DayTimeIntervalToParse / ((long)(edbdatetime.MSECS_PER_HOUR));
            Result.Minutes = 0;
            Result.Seconds = 0;
            Result.MSeconds = 0;
            break;
        
        // C# division and remainder truncate toward zero, so a negative interval gives fields that
        // are zero or negative: −5,400,000 as type 96 is −1 hour and −30 minutes.
        case 96 /* interval hour_to_minute */:
            Result.Days = 0;
            Result.Hours =      DayTimeIntervalToParse / ((long)(edbdatetime.MSECS_PER_HOUR));
            Result.MSeconds =      DayTimeIntervalToParse % edbdatetime.MSECS_PER_HOUR;
            Result.Minutes =      Result.MSeconds / edbdatetime.MSECS_PER_MIN;
            Result.Seconds = 0;
            Result.MSeconds = 0;
            break;
        
        case 112 /* interval hour_to_second */:
            Result.Days = 0;
            Result.Hours =      DayTimeIntervalToParse / ((long)(edbdatetime.MSECS_PER_HOUR));
            Result.MSeconds = DayTimeIntervalToParse % edbdatetime.MSECS_PER_HOUR;
            Result.Minutes = Result.MSeconds / edbdatetime.MSECS_PER_MIN;
            Result.MSeconds = Result.MSeconds % edbdatetime.MSECS_PER_MIN;
            Result.Seconds = Result.MSeconds / edbdatetime.MSECS_PER_SEC;
            Result.MSeconds = 0;
            break;
        
        case 120 /* interval hour_to_millisecond */:
            Result.Days = 0;
            Result.Hours =      DayTimeIntervalToParse / ((long)(edbdatetime.MSECS_PER_HOUR));
            Result.MSeconds =      DayTimeIntervalToParse % edbdatetime.MSECS_PER_HOUR;
            Result.Minutes =      Result.MSeconds / edbdatetime.MSECS_PER_MIN;
            Result.MSeconds =      Result.MSeconds % edbdatetime.MSECS_PER_MIN;
            Result.Seconds =      Result.MSeconds / edbdatetime.MSECS_PER_SEC;
            Result.MSeconds =      Result.MSeconds % edbdatetime.MSECS_PER_SEC;
            break;
        
        case 32 /* interval minute */:
            Result.Days = 0;
            Result.Hours = 0;
            Result.Minutes =      DayTimeIntervalToParse / ((long)(edbdatetime.MSECS_PER_MIN));
            Result.Seconds = 0;
            Result.MSeconds = 0;
            break;
        
        case 48 /* interval minute_to_second */:
            Result.Days = 0;
            Result.Hours = 0;
            Result.Minutes =      DayTimeIntervalToParse / ((long)(edbdatetime.MSECS_PER_MIN));
            Result.MSeconds = DayTimeIntervalToParse % edbdatetime.MSECS_PER_MIN;
            Result.Seconds = Result.MSeconds / edbdatetime.MSECS_PER_SEC;
            Result.MSeconds = 0;
            break;
        
        case 56 /* interval minute_to_millisecond */:
            Result.Days = 0;
            Result.Hours = 0;
            Result.Minutes =      DayTimeIntervalToParse / ((long)(edbdatetime.MSECS_PER_MIN));
            Result.MSeconds =      DayTimeIntervalToParse % edbdatetime.MSECS_PER_MIN;
            Result.Seconds =      Result.MSeconds / edbdatetime.MSECS_PER_SEC;
            Result.MSeconds =      Result.MSeconds % edbdatetime.MSECS_PER_SEC;
            break;
        
        case 16 /* interval second */:
            Result.Days = 0;
            Result.Hours = 0;
            Result.Minutes = 0;
            Result.Seconds =      DayTimeIntervalToParse / ((long)(edbdatetime.MSECS_PER_SEC));
            Result.MSeconds = 0;
            break;
        
        case 24 /* interval second_to_millisecond */:
            Result.Days = 0;
            Result.Hours = 0;
            Result.Minutes = 0;
            Result.Seconds =      DayTimeIntervalToParse / ((long)(edbdatetime.MSECS_PER_SEC));
            Result.MSeconds =      DayTimeIntervalToParse % edbdatetime.MSECS_PER_SEC;
            break;
        
        case 8 /* interval millisecond */:
            Result.Days = 0;
            Result.Hours = 0;
            Result.Minutes = 0;
            Result.Seconds = 0;
            Result.MSeconds = DayTimeIntervalToParse;
            break;
        
    }
    return Result;
}

/// <summary>
/// Reads the clock once, in local time or UTC, and packs its calendar date with MakeDate; the time
/// of day is dropped.
/// </summary>
public static int CurrentDate([Optional, DefaultParameterValue(false)] bool UTC/* in */)
{
    int Result = default;
    System.DateTime CurrentDateTime;
    /*struct*/TEDBParsedDate TEDBParsedDate = default;
    CurrentDateTime = (UTC) ? System.DateTime.UtcNow : System.DateTime.Now;
    TEDBParsedDate.Year = CurrentDateTime.Year;
    TEDBParsedDate.Month = CurrentDateTime.Month;
    TEDBParsedDate.Day = CurrentDateTime.Day;
    MakeDate(TEDBParsedDate, ref Result, false);
    return Result;
}

/// <summary>
/// Packs the current time of day, to the millisecond, from a single clock read.
/// </summary>
public static int CurrentTime([Optional, DefaultParameterValue(false)] bool UTC/* in */)
{
    int Result = default;
    System.DateTime CurrentDateTime;
    /*struct*/TEDBParsedTime TEDBParsedTime = default;
    CurrentDateTime = (UTC) ? System.DateTime.UtcNow : System.DateTime.Now;
    TEDBParsedTime.Hour = CurrentDateTime.Hour;
    TEDBParsedTime.Minute = CurrentDateTime.Minute;
    TEDBParsedTime.Second = CurrentDateTime.Second;
    TEDBParsedTime.MSecond = CurrentDateTime.Millisecond;
    MakeTime(TEDBParsedTime, ref Result);
    return Result;
}

/// <summary>
/// Takes all date and time fields from one DateTime read, so both halves come from the same instant
/// even across midnight.
/// </summary>
public static long CurrentTimeStamp([Optional, DefaultParameterValue(false)] bool UTC/* in */)
{
    long Result = default;
    System.DateTime CurrentDateTime;
    /*struct*/TEDBParsedTimeStamp TEDBParsedTimeStamp = default;
    CurrentDateTime = (UTC) ? System.DateTime.UtcNow : System.DateTime.Now;
    TEDBParsedTimeStamp.ParsedDate.Year = CurrentDateTime.Year;
    TEDBParsedTimeStamp.ParsedDate.Month = CurrentDateTime.Month;
    TEDBParsedTimeStamp.ParsedDate.Day = CurrentDateTime.Day;
    TEDBParsedTimeStamp.ParsedTime.Hour = CurrentDateTime.Hour;
    TEDBParsedTimeStamp.ParsedTime.Minute = CurrentDateTime.Minute;
    TEDBParsedTimeStamp.ParsedTime.Second = CurrentDateTime.Second;
    TEDBParsedTimeStamp.ParsedTime.MSecond = CurrentDateTime.Millisecond;
    MakeTimeStamp(TEDBParsedTimeStamp, ref Result, false);
    return Result;
}

/// <summary>
/// Inverse of ParseDate: counts the days before the given year, adds the days of the earlier months
/// of that year and the day itself. DateValue is set to 0 first and stays 0 when the fields fail
/// the checks, and the return value tells which happened. With AdjustDay a day past the month's end
/// is clamped rather than rejected. Example: 0002-01-01 gives 1 × 365 + 0 − 0 + 0 + 1 = 366.
/// </summary>
public static bool MakeDate([In] TEDBParsedDate ParsedDate/* in */, ref int DateValue/* in out */, [Optional, DefaultParameterValue(false)] bool AdjustDay/* in */)
{
    bool Result = default;
    int I;
    ushort T;
    ushort[] TEDBDayTable = new ushort[12];
    DateValue = 0;
    Result = false;
    if (ParsedDate.Day > 0 && ParsedDate.Month > 0 && ParsedDate.Year >= 0)
    {
        Array.Copy(edbdatetime.MonthDays[IsLeapYear(ParsedDate.Year) ? 1 : 0], TEDBDayTable, 12);
        // Year 1..MAX_YEARS, Month 1..12, and Day from 1 to the month's length, or any positive
        // Day when AdjustDay is set; the && order makes sure Month is in range before
        // TEDBDayTable[Month − 1] is read.
        if ((ParsedDate.Year >= 1 && ParsedDate.Year <= ((int)(edbdatetime.MAX_YEARS))) && (ParsedDate.Month >= 1 && ParsedDate.Month <= ((int)(edbdatetime.MONTHS_PER_YEAR))) && (ParsedDate.Day >= 1 && (ParsedDate.Day <= ((int)(TEDBDayTable[ParsedDate.Month - 1])) || AdjustDay)))
        {
            // Clamp for AdjustDay: 2023-02-30 counts as day 28 of February.
            if (ParsedDate.Day > ((int)(TEDBDayTable[ParsedDate.Month - 1])))
            {
                T = ((ushort)(TEDBDayTable[ParsedDate.Month - 1]));
            }
            else
            { 
                T = (ushort)ParsedDate.Day;
            }
            // Adds the lengths of the months before Month; T is at most 366, which fits ushort.
            for (I = 0; I <= ParsedDate.Month - 2; I++)
            {
                T += ((ushort)(TEDBDayTable[I]));
            }
            I = ParsedDate.Year - 1;
            DateValue = I * ((int)(edbdatetime.DAYS_PER_YEAR)) + I / 4 - I / 100 + I / 400 + T;
            Result = true;
        }
    }
    return Result;
}

/// <summary>
/// Packs hour, minute, second and millisecond into milliseconds since midnight only when every
/// field is within its normal range, giving 0 to 86,399,999; otherwise TimeValue is 0 and the
/// result false. Example: 1:02:03.004 gives 3,723,004.
/// </summary>
public static bool MakeTime([In] TEDBParsedTime ParsedTime/* in */, ref int TimeValue/* in out */)
{
    TimeValue = 0;
    bool Result = false;
    if (ParsedTime.Hour >= 0 && ParsedTime.Hour < (int)(edbdatetime.HOURS_PER_DAY) && ParsedTime.Minute >= 0 && ParsedTime.Minute < (int)(((uint)edbdatetime.MINS_PER_HOUR)) && ParsedTime.Second >= 0 && ParsedTime.Second < (int)(((uint)edbdatetime.SECS_PER_MIN)) && ParsedTime.MSecond >= 0 && ParsedTime.MSecond < (int)(edbdatetime.MSECS_PER_SEC))
    {
        TimeValue = ParsedTime.Hour * ((int)(edbdatetime.MSECS_PER_HOUR)) + ParsedTime.Minute * ((int)(edbdatetime.MSECS_PER_MIN)) + ParsedTime.Second * ((int)(edbdatetime.MSECS_PER_SEC)) + ParsedTime.MSecond;
        Result = true;
    }
    return Result;
}

/// <summary>
/// Combines MakeDate and MakeTime; both must succeed, else TimeStampValue stays 0, and since
/// &amp;&amp; stops at the first failure a bad date skips MakeTime. Example: date 2 with time 500
/// gives 172,800,500.
/// </summary>
public static bool MakeTimeStamp([In] TEDBParsedTimeStamp ParsedTimeStamp/* in */, ref long TimeStampValue/* in out */, [Optional, DefaultParameterValue(false)] bool AdjustDay/* in */)
{
    TimeStampValue = 0;
    bool Result = false;
    /*struct*/int TEDBDateValue = default;
    /*struct*/int TEDBTimeValue = default;
    if (MakeDate(ParsedTimeStamp.ParsedDate, ref TEDBDateValue, AdjustDay) && MakeTime(ParsedTimeStamp.ParsedTime, ref TEDBTimeValue))
    {
        TimeStampValue = DateToTimeStamp(TEDBDateValue, false) + TEDBTimeValue;
        Result = true;
    }
    return Result;
}

/// <summary>
/// Folds years into months, so 2 years 3 months give 27; nothing is checked, and the returned flag
/// is always true.
/// </summary>
public static bool MakeYearMonthInterval([In] TEDBParsedYearMonthInterval ParsedYearMonthInterval/* in */, ref int YearMonthIntervalValue/* in out */)
{
    YearMonthIntervalValue = ParsedYearMonthInterval.Years * ((int)(edbdatetime.MONTHS_PER_YEAR)) + ParsedYearMonthInterval.Months;
    bool Result = true;
    return Result;
}

/// <summary>
/// Sums every field as milliseconds in long arithmetic and always returns true; fields of mixed
/// sign are summed as they are, so negative results of ParseDayTimeInterval pack back to the same
/// negative count.
/// </summary>
public static bool MakeDayTimeInterval([In] TEDBParsedDayTimeInterval ParsedDayTimeInterval/* in */, ref long DayTimeIntervalValue/* in out */)
{
    DayTimeIntervalValue = ParsedDayTimeInterval.Days * ((long)(edbdatetime.MSECS_PER_DAY)) + ParsedDayTimeInterval.Hours * ((long)(edbdatetime.MSECS_PER_HOUR)) + ParsedDayTimeInterval.Minutes * ((long)(edbdatetime.MSECS_PER_MIN)) + ParsedDayTimeInterval.Seconds * ((long)(edbdatetime.MSECS_PER_SEC)) + ParsedDayTimeInterval.MSeconds;
    bool Result = true;
    return Result;
}

/// <summary>
/// A date and time split in two: Date is the day number (1 is 0001-01-01) and Time the
/// milliseconds since midnight.
/// </summary>
public struct l
{
    public int Time;
    public int Date;
}

/// <summary>
/// Splits a TDateTime into day number and milliseconds. The day is the truncated TDateTime plus
/// 693,594, so TDateTime 0 maps to day number 693,594, matching TimeStampToDateTime. The time part
/// is scaled to milliseconds and rounded inside a checked block, so a value out of int range raises
/// OverflowException instead of wrapping.
/// </summary>
internal static /*struct*/l DateTimeToTimeStamp([In] TDateTime ADateTime/* in */)
{
    /*struct*/l Result = default;
    Result.Date =      (int)( (TDateTime.op_Trunc(ADateTime) + 693594L));
    checked
    {
        Result.Time = (int)(Math.Round((double)ADateTime.Time() * edbdatetime.MSECS_PER_DAY));
    }
    // A negative time is made positive, keeping Time a non-negative millisecond count;
    // TimeStampToDateTime reapplies the sign for dates below TDateTime 0.
    if (Result.Time < 0)
    {
        Result.Time = -Result.Time;
    }
    return Result;
}

/// <summary>
/// Rebuilds a TDateTime from the day offset against 693,594 plus the fraction Time / 86,400,000.
/// Below 0 the fraction is subtracted, pushing the value further from zero: Date 693,593 with Time
/// 43,200,000 gives −1 − 0.5 = −1.5.
/// </summary>
internal static TDateTime TimeStampToDateTime([In] /*struct*/l ATimeStamp/* in */)
{
    TDateTime Result = default;
    Result = (TDateTime)(ATimeStamp.Date - 693594);
    if (Result < ((TDateTime)(0)))
    {
        Result -= ATimeStamp.Time / (double)(edbdatetime.MSECS_PER_DAY);
    }
    else
    {
        Result += ATimeStamp.Time / (double)(edbdatetime.MSECS_PER_DAY);
    }
    return Result;
}

/// <summary>
/// Keeps only the day of the TDateTime, as the timestamp of that day's midnight.
/// </summary>
public static long NativeDateToTimeStamp([In] TDateTime Date/* in */)
{
    long Result = default;
    /*struct*/l TimeStamp = default;
    TimeStamp = DateTimeToTimeStamp(Date);
    Result = TimeStamp.Date * ((long)(edbdatetime.MSECS_PER_DAY));
    return Result;
}

/// <summary>
/// Keeps only the time part as milliseconds, which equals a timestamp on day 0.
/// </summary>
public static long NativeTimeToTimeStamp([In] TDateTime Time/* in */)
{
    long Result = default;
    /*struct*/l TimeStamp = default;
    TimeStamp = DateTimeToTimeStamp(Time);
    Result = TimeStamp.Time;
    return Result;
}

/// <summary>
/// Full conversion: day number times MSECS_PER_DAY plus the millisecond time.
/// </summary>
public static long NativeDateTimeToTimeStamp([In] TDateTime DateTime/* in */)
{
    long Result = default;
    /*struct*/l TimeStamp = default;
    TimeStamp = DateTimeToTimeStamp(DateTime);
    Result = TimeStamp.Date * ((long)(edbdatetime.MSECS_PER_DAY)) + TimeStamp.Time;
    return Result;
}

/// <summary>
/// Day number of the TDateTime; its time part is dropped.
/// </summary>
public static int NativeDateToDate([In] TDateTime Date/* in */)
{
    int Result = default;
    /*struct*/l TimeStamp = default;
    TimeStamp = DateTimeToTimeStamp(Date);
    Result = TimeStamp.Date;
    return Result;
}

/// <summary>
/// Milliseconds of the TDateTime's time part; its date is dropped.
/// </summary>
public static int NativeTimeToTime([In] TDateTime Time/* in */)
{
    int Result = default;
    /*struct*/l TimeStamp = default;
    TimeStamp = DateTimeToTimeStamp(Time);
    Result = TimeStamp.Time;
    return Result;
}

/// <summary>
/// Midnight of the timestamp's day as a TDateTime; the time part is ignored.
/// </summary>
public static TDateTime TimeStampToNativeDate([In] long TimeStamp/* in */)
{
    TDateTime Result = default;
    /*struct*/l _TimeStamp = default;
    _TimeStamp.Date = DateFromTimeStamp(TimeStamp);
    _TimeStamp.Time = 0;
    Result = TimeStampToDateTime(_TimeStamp);
    return Result;
}

/// <summary>
/// Uses day 693,594, which TimeStampToDateTime turns into 0, so the result holds only the fraction
/// of a day.
/// </summary>
public static TDateTime TimeStampToNativeTime([In] long TimeStamp/* in */)
{
    TDateTime Result = default;
    /*struct*/l _TimeStamp = default;
    _TimeStamp.Date = 693594;
    _TimeStamp.Time = TimeFromTimeStamp(TimeStamp);
    Result = TimeStampToDateTime(_TimeStamp);
    return Result;
}

/// <summary>
/// A timestamp with date 0 holds only a time; mapping that date to 693,594 makes the result the
/// bare time fraction rather than a value about 693,594 days before TDateTime 0.
/// </summary>
public static TDateTime TimeStampToNativeDateTime([In] long TimeStamp/* in */)
{
    TDateTime Result = default;
    /*struct*/l _TimeStamp = default;
    _TimeStamp.Date = DateFromTimeStamp(TimeStamp);
    if (_TimeStamp.Date == 0)
    {
        _TimeStamp.Date = 693594;
    }
    _TimeStamp.Time = TimeFromTimeStamp(TimeStamp);
    Result = TimeStampToDateTime(_TimeStamp);
    return Result;
}

/// <summary>
/// Day number to a TDateTime at midnight of that day.
/// </summary>
public static TDateTime DateToNativeDate(int Date/* in */)
{
    TDateTime Result = default;
    /*struct*/l TimeStamp = default;
    TimeStamp.Date = Date;
    TimeStamp.Time = 0;
    Result = TimeStampToDateTime(TimeStamp);
    return Result;
}

/// <summary>
/// Time fraction on TDateTime 0, built the same way as in TimeStampToNativeTime.
/// </summary>
public static TDateTime TimeToNativeTime(int Time/* in */)
{
    TDateTime Result = default;
    /*struct*/l TimeStamp = default;
    TimeStamp.Date = 693594;
    TimeStamp.Time = Time;
    Result = TimeStampToDateTime(TimeStamp);
    return Result;
}

/// <summary>
/// Replaces the millisecond field of a time value. MakeTime writes straight into Time, which it
/// sets to 0 when any field is out of range.
/// </summary>
public static void SetMilliSeconds(ref int Time/* in out */, int Value/* in */)
{
    /*struct*/TEDBParsedTime ParsedTime = default;
    ParsedTime = ParseTime(Time);
    ParsedTime.MSecond = Value;
    MakeTime(ParsedTime, ref Time);
}

/// <summary>
/// Signed difference Value2 − Value1 in milliseconds, positive when Value2 is later. The coarser
/// methods below divide it, truncating toward zero, so 90 minutes gives 1 hour and −90 minutes
/// gives −1.
/// </summary>
public static long GetMilliSecondsBetween([In] long Value1/* in */, [In] long Value2/* in */)
{
    long Result = Value2 - Value1;
    return Result;
}

public static long GetSecondsBetween([In] long Value1/* in */, [In] long Value2/* in */)
{
    long Result = (Value2 - Value1) / edbdatetime.MSECS_PER_SEC;
    return Result;
}

public static long GetMinutesBetween([In] long Value1/* in */, [In] long Value2/* in */)
{
    long Result = (Value2 - Value1) / edbdatetime.MSECS_PER_MIN;
    return Result;
}

public static long GetHoursBetween([In] long Value1/* in */, [In] long Value2/* in */)
{
    long Result = (Value2 - Value1) / edbdatetime.MSECS_PER_HOUR;
    return Result;
}

public static long GetDaysBetween([In] long Value1/* in */, [In] long Value2/* in */)
{
    long Result = (Value2 - Value1) / edbdatetime.MSECS_PER_DAY;
    return Result;
}

/// <summary>
/// A week is 604,800,000 ms, so a span of 13 days gives 1.
/// </summary>
public static long GetWeeksBetween([In] long Value1/* in */, [In] long Value2/* in */)
{
    long Result = (Value2 - Value1) / edbdatetime.MSECS_PER_WEEK;
    return Result;
}

/// <summary>
/// Renders a count of seconds as text by splitting it into 31-day months, weeks, days, hours,
/// minutes and seconds, largest first. Output starts at the first non-zero part and then includes
/// every smaller part, zeros too, each as count, space and unit name, pluralised unless the count
/// is exactly 1. Example: 90,061 gives "1 Day, 1 Hour, 1 Minute, 1 Second " with a trailing space;
/// 0 gives an empty string.
/// </summary>
public static string TextTimeInterval(long Interval/* in */)
{
    string Result = default;
    StringBuilder TimeAsText = default;
    ushort I;
    bool ShowThisAndForAndShorter;
    string S;
    long[] TEDBParts = new long[6];
    TimeAsText = new StringBuilder();
    try
    {
        // Each division takes whole units and the remainder feeds the next smaller unit, so every
        // part after the first is below its unit's size.
        TEDBParts[0] = Interval / edbdatetime.SECS_PER_MONTH;
        Interval %= edbdatetime.SECS_PER_MONTH;
        TEDBParts[1] = Interval / edbdatetime.SECS_PER_WEEK;
        Interval %= edbdatetime.SECS_PER_WEEK;
        TEDBParts[2] = Interval / edbdatetime.SECS_PER_DAY;
        Interval %= edbdatetime.SECS_PER_DAY;
        TEDBParts[3] = Interval / edbdatetime.SECS_PER_HOUR;
        Interval %= edbdatetime.SECS_PER_HOUR;
        TEDBParts[4] = Interval / edbdatetime.SECS_PER_MIN;
        Interval %= edbdatetime.SECS_PER_MIN;
        TEDBParts[5] = Interval;
        ShowThisAndForAndShorter = false;
        I = 1;
        do
        {
            if (TEDBParts[I - 1] != 1)
            {
                S = IntervalUnitNames[I - 1] + "s";
            }
            else
            {
                S = IntervalUnitNames[I - 1];
            }
            // Once a part is shown the flag stays set, so 86,401 seconds give "1 Day, 0 Hours, 0
            // Minutes, 1 Second ".
            if (ShowThisAndForAndShorter || TEDBParts[I - 1] != 0)
            {
                ShowThisAndForAndShorter = true;
                TimeAsText.Append(edbstring.IntToString(TEDBParts[I - 1]));
                TimeAsText.Append(' ');
                TimeAsText.Append(S);
                // Every part except the seconds gets a comma; each part is followed by a space.
                if (I < 6)
                {
                    TimeAsText.Append(',');
                }
                TimeAsText.Append(' ');
            }
            I++;
        } while (!((int)(I) >= 7));
        Result = TimeAsText.ToString();
    }
    finally
    {
        // The builder goes to edbcommon.FreeAndNil through an object-typed local that is read back
        // afterwards; being in the finally block, this runs even if formatting throws.
        object TEDBStringBuilder = TimeAsText;

        edbcommon.FreeAndNil(ref TEDBStringBuilder);
        TimeAsText = TEDBStringBuilder as StringBuilder;
    }
    return Result;
}

/// <summary>
/// Finds the last day of Value's month as the day number before the first of the next month,
/// leaving month lengths and leap years to MakeDate. December rolls into January of the following
/// year. Example: any date in 2024-02 gives the day number of 2024-02-29.
/// </summary>
public static int LastDayOfMonth(int Value/* in */)
{
    int Result = default;
    /*struct*/TEDBParsedDate ParsedDate = default;
    ParsedDate = ParseDate(Value);
    if (ParsedDate.Month == 12)
    {
        ParsedDate.Year += 1;
        ParsedDate.Month = 1;
        ParsedDate.Day = 1;
    }
    else
    {
        ParsedDate.Month += 1;
        ParsedDate.Day = 1;
    }
    MakeDate(ParsedDate, ref Result, false);
    Result -= 1;
    return Result;
}

/// <summary>
/// Scans the month containing Value for days whose ISODayOfWeek equals DayNumber. WeekNumber 1 to 4
/// scan forward from the first and return true at the WeekNumber-th match; 5 scans backward from
/// the last day and returns true at the first match; any other WeekNumber returns false. J counts
/// matches in the forward cases.
/// </summary>
public static bool IsDayofMonth(int Value/* in */, int WeekNumber/* in */, int DayNumber/* in */)
{
    bool Result = default;
    int I, J;
    int C;
    /*struct*/TEDBParsedDate ParsedDate = default;
    // Parsing the month's last day gives both the year and month reused for each probe date and
    // the month's length C.
    ParsedDate = ParseDate(LastDayOfMonth(Value));
    C = ParsedDate.Day;
    J = 0;
    Result = false;
    switch (WeekNumber)
    {
        case 1:
            for (I = 1; I <= C; I++)
            {
                ParsedDate.Day = I;
                int TEDBDate = default;
                MakeDate(ParsedDate, ref TEDBDate, false);
                if (ISODayOfWeek(TEDBDate) == DayNumber)
                {
                    Result = true;
                    break;
                }
            }
            break;
        
        case 2:
            for (I = 1; I <= C; I++)
            {
                ParsedDate.Day = I;
                int TEDBDate = default;
                MakeDate(ParsedDate, ref TEDBDate, false);
                if (ISODayOfWeek(TEDBDate) == DayNumber)
                {
                    J++;
                    if (J == 2)
                    {
                        Result = true;
                        break;
                    }
                }
            }
            break;
        
        case 3:
            for (I = 1; I <= C; I++)
            {
                ParsedDate.Day = I;
                int TEDBDate = default;
                MakeDate(ParsedDate, ref TEDBDate, false);
                if (ISODayOfWeek(TEDBDate) == DayNumber)
                {
                    J++;
                    if (J == 3)
                    {
                        Result = true;
                        break;
                    }
                }
            }
            break;
        
        case 4:
            for (I = 1; I <= C; I++)
            {
                ParsedDate.Day = I;
                int TEDBDate = default;
                MakeDate(ParsedDate, ref TEDBDate, false);
                if (ISODayOfWeek(TEDBDate) == DayNumber)
                {
                    J++;
                    if (J == 4)
                    {
                        Result = true;
                        break;
                    }
                }
            }
            break;
        
        case 5:
            for (I = C; I >= 1; I--)
            {
                ParsedDate.Day = I;
                int TEDBDate = default;
                MakeDate(ParsedDate, ref TEDBDate, false);
                if (ISODayOfWeek(TEDBDate) == DayNumber)
                {
                    Result = true;
                    break;
                }
            }
            break;
        
    }
    return Result;
}

/// <summary>
/// Day number 1, 0001-01-01, gives 1, and the values cycle through 1..7 every seven days; that day
/// is a Monday in the proleptic Gregorian calendar, so 1 is Monday and 7 is Sunday as in ISO 8601.
/// Example: day 8 gives 1 again.
/// </summary>
public static int ISODayOfWeek(int Value/* in */)
{
    int Result = (Value - 1) % ((int)(edbdatetime.DAYS_PER_WEEK)) + 1;
    return Result;
}

/// <summary>
/// Day of the year counted from 1, as the distance from January 1 of the same year: February 1
/// gives 32.
/// </summary>
public static int ISODayOfYear(int Value/* in */)
{
    int Result = default;
    /*struct*/TEDBParsedDate ParsedDate = default;
    int BeginOfYear;
    ParsedDate = ParseDate(Value);
    ParsedDate.Month = 1;
    ParsedDate.Day = 1;
    int TEDBDate = default;
    MakeDate(ParsedDate, ref TEDBDate, false);
    BeginOfYear = TEDBDate;
    Result = Value - BeginOfYear + 1;
    return Result;
}

/// <summary>
/// Takes a year, not a date, and returns the day number of the Monday that starts ISO week 1. It
/// moves forward from January 1 to the first weekday 1; if that lands after January 4, week 1 began
/// the week before, so it steps back seven days. Example: when January 1 is a Tuesday the search
/// reaches January 7, which is after January 4, so the result is the preceding December 31.
/// </summary>
public static int ISOBeginOfYear(int Value/* in */)
{
    int Result = default;
    /*struct*/TEDBParsedDate ParsedDate1 = default;
    /*struct*/TEDBParsedDate ParsedDate2 = default;
    int Day2;
    ParsedDate1.Year = Value;
    ParsedDate1.Month = 1;
    ParsedDate1.Day = 1;
    MakeDate(ParsedDate1, ref Result, false);
    ParsedDate2.Year = Value;
    ParsedDate2.Month = 1;
    ParsedDate2.Day = 4;
    int TEDBDate = default;
    MakeDate(ParsedDate2, ref TEDBDate, false);
    Day2 = TEDBDate;
    while (ISODayOfWeek(Result) != 1)
    {
        Result += 1;
    }
    if (Result > Day2)
    {
        Result = Result - 7;
    }
    return Result;
}

/// <summary>
/// Decides which ISO week-numbering year Value belongs to by comparing it with the week-1 starts of
/// the previous, current and next calendar years, then counts weeks from that start. A
/// late-December date on or after next year's start falls in week 1 of the next year; an
/// early-January date before this year's start counts from the previous year's start.
/// </summary>
public static int ISOWeekNumber(int Value/* in */)
{
    int Result = default;
    int I;
    /*struct*/TEDBParsedDate ParsedDate = default;
    int BeginOfPrevYear;
    int BeginOfThisYear;
    int BeginOfNextYear;
    ParsedDate = ParseDate(Value);
    BeginOfThisYear = ISOBeginOfYear(ParsedDate.Year);
    BeginOfPrevYear = ISOBeginOfYear(ParsedDate.Year - 1);
    BeginOfNextYear = ISOBeginOfYear(ParsedDate.Year + 1);
    if (Value >= BeginOfNextYear)
    {
        I = Value - BeginOfNextYear + 1;
    }
    else
    if (Value < BeginOfThisYear)
    {
        I = Value - BeginOfPrevYear + 1;
    }
    else
    {
        I = Value - BeginOfThisYear + 1;
    }
    if (I % ((int)(edbdatetime.DAYS_PER_WEEK)) == 0)
    {
        Result = I / ((int)(edbdatetime.DAYS_PER_WEEK));
    }
    else
    {
        Result = I / ((int)(edbdatetime.DAYS_PER_WEEK)) + 1;
    }
    return Result;
}

/// <summary>
/// Calendar year of the current local date, read through CurrentDate and ParseDate.
/// </summary>
public static int GetCurrentYear()
{
    int Result = default;
    /*struct*/TEDBParsedDate ParsedCurrentDate = default;
    ParsedCurrentDate = ParseDate(CurrentDate(false));
    Result = ParsedCurrentDate.Year;
    return Result;
}
}
}
