/*
 * Plain value structs hold the numeric parts of parsed dates, times, timestamps, intervals and a
 * packed timestamp. Each static constructor forces edbdatetime's class constructor, so that unit
 * is initialized before any of these structs is first touched. Auto layout lets the runtime
 * reorder fields, so these structs cannot be marshalled to unmanaged code by field position.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	[StructLayout(LayoutKind.Auto)]
	public struct TEDBParsedDate
	{
		public int Year;
		public int Month;
		public int Day;

		static TEDBParsedDate()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbdatetime).TypeHandle);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	public struct TEDBParsedTime
	{
		public int Hour;
		public int Minute;
		public int Second;
		public int MSecond;

		static TEDBParsedTime()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbdatetime).TypeHandle);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	public struct TEDBParsedTimeStamp
	{
		/// <summary>
		/// Both parts are held by value, so copying a timestamp copies its date and time parts too.
		/// </summary>
		public TEDBParsedDate ParsedDate;
		public TEDBParsedTime ParsedTime;

		static TEDBParsedTimeStamp()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbdatetime).TypeHandle);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	public struct TEDBParsedYearMonthInterval
	{
		public int Years;
		public int Months;

		static TEDBParsedYearMonthInterval()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbdatetime).TypeHandle);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	public struct TEDBParsedDayTimeInterval
	{
		public int Days;
		/// <summary>
		/// Hours through milliseconds are 64-bit while Days is 32-bit, so large totals fit in the
		/// smaller units.
		/// </summary>
		public long Hours;
		public long Minutes;
		public long Seconds;
		public long MSeconds;

		static TEDBParsedDayTimeInterval()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbdatetime).TypeHandle);
		}
	}

	[StructLayout(LayoutKind.Auto)]
	internal struct TEDBTimeStampParts
	{
		/// <summary>
		/// Two 32-bit parts of a timestamp kept side by side; the struct is internal to the
		/// assembly.
		/// </summary>
		public int Time;
		public int Date;

		static TEDBTimeStampParts()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbdatetime).TypeHandle);
		}
	}
}
