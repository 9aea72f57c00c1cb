namespace Evberel.TelriTia.Data.Engine {
	public enum TEDBOptimizeType : byte {
		otRowScan = 0,
		otRowIndexScan,
		otIndexScan
	}
	/// <summary>
	/// Parses one function call; the parser's function table is indexed by operator ordinal
	/// minus toABORTED.
	/// </summary>
	public delegate TEDBExprToken TEDBFunctionParser(TEDBParseOptions ParseOptions);
	/// <summary>
	/// Parses one control statement. LabelName is the label written before it, or empty.
	/// </summary>
	public delegate TEDBExprToken TEDBControlParser(TEDBParseOptions ParseOptions, string LabelName);
	/// <summary>
	/// Validates a function token in place, setting its data type; returns nothing, like
	/// TEDBStatementValidater.
	/// </summary>
	public delegate void TEDBFunctionValidater(TEDBExprToken Token);
	public delegate void TEDBControlValidater(TEDBExprToken Token);
	/// <summary>
	/// Data type codes as the parser writes them into a token's DataType, which is an int; hence
	/// constants rather than an enum. They are edbtype's TYPE_ constants under the parser's names,
	/// as the subtype enums below are edbtype's SUBTYPE_ constants.
	/// </summary>
	public static class TEDBFieldType {
		public const int ftString = Units.edbtype.TYPE_CHAR;
		public const int ftByteArray = Units.edbtype.TYPE_BYTE;
		public const int ftMemo = Units.edbtype.TYPE_BLOB;
		public const int ftBoolean = Units.edbtype.TYPE_BOOL;
		public const int ftSmallInt = Units.edbtype.TYPE_INT16;
		public const int ftInteger = Units.edbtype.TYPE_INT32;
		public const int ftLargeInt = Units.edbtype.TYPE_INT64;
		public const int ftFloat = Units.edbtype.TYPE_FLOAT;
		public const int ftBCD = Units.edbtype.TYPE_DECIMAL;
		public const int ftDate = Units.edbtype.TYPE_DATE;
		public const int ftTime = Units.edbtype.TYPE_TIME;
		public const int ftDateTime = Units.edbtype.TYPE_TIMESTAMP;
		public const int ftYearMonthInterval = Units.edbtype.TYPE_YEARMONTHINTERVAL;
		public const int ftDayTimeInterval = Units.edbtype.TYPE_DAYTIMEINTERVAL;
	}
	/// <summary>
	/// Subtypes of ftString. Variable length is 0, the default of an unassigned SubType.
	/// </summary>
	public enum TEDBStringTypes {
		stVariable = Units.edbtype.SUBTYPE_UNKNOWN,
		stFixed = Units.edbtype.SUBTYPE_FIXED,
		stGUID = Units.edbtype.SUBTYPE_GUID
	}
	/// <summary>
	/// Subtypes of ftByteArray, with the same numbers as the string subtypes.
	/// </summary>
	public enum TEDBByteArrayTypes {
		baVariable = Units.edbtype.SUBTYPE_UNKNOWN,
		baFixed = Units.edbtype.SUBTYPE_FIXED
	}
	/// <summary>
	/// Subtypes of ftMemo: a plain BLOB keeps subtype 0, a character large object is 150.
	/// </summary>
	public enum TEDBMemoTypes {
		mtClob = Units.edbtype.SUBTYPE_CLOB
	}
	/// <summary>
	/// Year-month interval subtypes are bit sets of their fields: year 4, month 2.
	/// </summary>
	public enum TEDBYearMonthIntervalTypes {
		yiMonth = Units.edbtype.SUBTYPE_MONTH,
		yiYear = Units.edbtype.SUBTYPE_YEAR,
		yiYearToMonth = Units.edbtype.SUBTYPE_YEARMONTH
	}
	/// <summary>
	/// Day-time interval subtypes are bit sets of their fields: day 128, hour 64, minute 32,
	/// second 16, millisecond 8. A range sets every field from its first to its last, so DAY TO
	/// MINUTE is 128 + 64 + 32 = 224.
	/// </summary>
	public enum TEDBDayTimeIntervalTypes {
		diMSecond = Units.edbtype.SUBTYPE_MSEC,
		diSecond = Units.edbtype.SUBTYPE_SEC,
		diSecondToMSecond = Units.edbtype.SUBTYPE_SECMSEC,
		diMinute = Units.edbtype.SUBTYPE_MIN,
		diMinuteToSecond = Units.edbtype.SUBTYPE_MINSEC,
		diMinuteToMSecond = Units.edbtype.SUBTYPE_MINMSEC,
		diHour = Units.edbtype.SUBTYPE_HOUR,
		diHourToMinute = Units.edbtype.SUBTYPE_HOURMIN,
		diHourToSecond = Units.edbtype.SUBTYPE_HOURSEC,
		diHourToMSecond = Units.edbtype.SUBTYPE_HOURMSEC,
		diDay = Units.edbtype.SUBTYPE_DAY,
		diDayToHour = Units.edbtype.SUBTYPE_DAYHOUR,
		diDayToMinute = Units.edbtype.SUBTYPE_DAYMIN,
		diDayToSecond = Units.edbtype.SUBTYPE_DAYSEC,
		diDayToMSecond = Units.edbtype.SUBTYPE_DAYMSEC
	}
} // end of namespace Evberel.TelriTia.Data.Engine
