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
	/// constants rather than an enum. They are the same numbers as edbtype's TYPE_ constants.
	/// </summary>
	public static class TEDBFieldType {
		public const int ftString = 1;
		public const int ftByteArray = 2;
		public const int ftMemo = 3;
		public const int ftBoolean = 4;
		public const int ftSmallInt = 5;
		public const int ftInteger = 6;
		public const int ftLargeInt = 7;
		public const int ftFloat = 8;
		public const int ftBCD = 9;
		public const int ftDate = 10;
		public const int ftTime = 11;
		public const int ftDateTime = 12;
		public const int ftYearMonthInterval = 13;
		public const int ftDayTimeInterval = 14;
	}
	/// <summary>
	/// Subtypes of ftString. Variable length is 0, the default of an unassigned SubType.
	/// </summary>
	public enum TEDBStringTypes {
		stVariable = 0,
		stFixed = 130,
		stGUID = 140
	}
	/// <summary>
	/// Subtypes of ftByteArray, with the same numbers as the string subtypes.
	/// </summary>
	public enum TEDBByteArrayTypes {
		baVariable = 0,
		baFixed = 130
	}
	/// <summary>
	/// Subtypes of ftMemo: a plain BLOB keeps subtype 0, a character large object is 150.
	/// </summary>
	public enum TEDBMemoTypes {
		mtClob = 150
	}
	/// <summary>
	/// Year-month interval subtypes are bit sets of their fields: year 4, month 2.
	/// </summary>
	public enum TEDBYearMonthIntervalTypes {
		yiMonth = 2,
		yiYear = 4,
		yiYearToMonth = 6
	}
	/// <summary>
	/// Day-time interval subtypes are bit sets of their fields: day 128, hour 64, minute 32,
	/// second 16, millisecond 8. A range sets every field from its first to its last, so DAY TO
	/// MINUTE is 128 + 64 + 32 = 224.
	/// </summary>
	public enum TEDBDayTimeIntervalTypes {
		diMSecond = 8,
		diSecond = 16,
		diSecondToMSecond = 24,
		diMinute = 32,
		diMinuteToSecond = 48,
		diMinuteToMSecond = 56,
		diHour = 64,
		diHourToMinute = 96,
		diHourToSecond = 112,
		diHourToMSecond = 120,
		diDay = 128,
		diDayToHour = 192,
		diDayToMinute = 224,
		diDayToSecond = 240,
		diDayToMSecond = 248
	}
} // end of namespace Evberel.TelriTia.Data.Engine
