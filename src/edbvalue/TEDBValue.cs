/*
 * Holds one database value whose type is chosen at run time and converts it to and from every
 * public As* view. Subclasses own the storage and supply the abstract raw primitives. This class
 * adds the conversions: each As* getter switches on FDataType, reads the primitive that matches
 * the stored type and converts it. Each As* setter clears Null and converts the other way.
 * Failures go through ConversionError or RangeError. Assign copies between values, Compare tests
 * equality or ordering with NULL rules, and Save/Load stream a null flag followed by a payload.
 * DataType must be set before any value is read or written, because every path branches on it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Borland.Delphi;
using edbcommon;
using edberror;
using edbdatetime;

namespace edbvalue
{
	[Borland.Delphi.TUnitName("edbvalue")]
	public abstract class TEDBValue : IDisposable
	{
		/// <summary>
		/// Type codes held in FDataType. A code outside 1 to 14 falls to the default branch. In
		/// most As* getters and setters that branch raises ConversionError; GetAsVariant returns
		/// DBNull, and SetAsNull, Assign, Save and Load write nothing.
		/// </summary>
		private const int dtString = 1;
		private const int dtBytes = 2;
		/// <summary>
		/// A blob counts as text when FSubType equals stText and as binary otherwise. That is why
		/// most methods test the pair (dtBlob, stText) instead of dtBlob alone. Save, Load and the
		/// typed Assign treat both kinds of blob the same.
		/// </summary>
		private const int dtBlob = 3;
		private const int dtBoolean = 4;
		private const int dtSmallInt = 5;
		private const int dtInteger = 6;
		private const int dtLargeInt = 7;
		private const int dtDouble = 8;
		private const int dtDecimal = 9;
		private const int dtDate = 10;
		private const int dtTime = 11;
		private const int dtTimeStamp = 12;
		private const int dtYearMonthInterval = 13;
		private const int dtDayTimeInterval = 14;

		/// <summary>
		/// The FSubType value that marks a blob as text. The same field holds the qualifier flags
		/// for interval types.
		/// </summary>
		private const int stText = 150;

		/// <summary>
		/// Year-month qualifiers are bit flags: ymYearToMonth is 6, which is ymMonth 2 OR ymYear 4.
		/// They are compared with FSubType or a YearMonthIntervalType argument, never with
		/// FDataType.
		/// </summary>
		private const int ymMonth = 2;
		private const int ymYear = 4;
		private const int ymYearToMonth = 6;

		/// <summary>
		/// Day-time qualifiers are bit flags. dtDayToFraction is 248 = 8 + 16 + 32 + 64 + 128, so
		/// it covers all five fields. dtFraction has the same value 8 as dtDouble, but the two sets
		/// are never compared with the same field in this class: dtDouble is matched against
		/// FDataType, the qualifiers against DayTimeIntervalType or passed to the edbstring
		/// formatters.
		/// </summary>
		private const int dtFraction = 8;
		private const int dtSecond = 16;
		private const int dtMinute = 32;
		private const int dtHour = 64;
		private const int dtDay = 128;
		private const int dtDayToFraction = 248;

		/// <summary>
		/// Bounds checked before each narrowing cast. For example, converting 40000 to SmallInt
		/// fails the test against 32767 and raises RangeError instead of wrapping.
		/// </summary>
		private const int EDB_SMALL_INT_MIN = -32768;
		private const int EDB_SMALL_INT_MAX = 32767;
		private const int EDB_INT_MIN = int.MinValue;
		private const int EDB_INT_MAX = int.MaxValue;
		private const long EDB_LARGE_INT_MIN = long.MinValue;
		private const long EDB_LARGE_INT_MAX = long.MaxValue;

		/// <summary>
		/// Error code given to every EEDBException built by the three error helpers below.
		/// </summary>
		private const int EDB_INVALID = 1011;

		/// <summary>
		/// Variant type codes compared with the result of VarType in SetAsVariant. Each one selects
		/// the As* setter that receives the value, and that setter then converts it to the column
		/// type.
		/// </summary>
		private const int varSmallInt = 2;
		private const int varInteger = 3;
		private const int varSingle = 4;
		private const int varDouble = 5;
		private const int varCurrency = 6;
		private const int varDate = 7;
		private const int varOleStr = 8;
		private const int varBoolean = 11;
		private const int varDecimal = 14;
		private const int varShortInt = 17;
		private const int varLongWord = 18;
		private const int varLongInt = 19;
		private const int varInt64 = 20;
		private const int varUICDate = 23;

		/// <summary>
		/// One of the dt codes above. It drives every branch in this class and is written only
		/// through SetDataType, or directly by subclasses because it is internal.
		/// </summary>
		internal int FDataType;
		/// <summary>
		/// For blobs, stText or another value that marks binary. For interval columns, the
		/// qualifier flags: it is passed as the format to the interval to-string helpers and used
		/// in Compare as the qualifier when reading the other value.
		/// </summary>
		internal int FSubType;
		/// <summary>
		/// Number of decimal digits passed to RoundCurr whenever a decimal is stored from text,
		/// double, currency, a typed Assign or Load. Reads do not round.
		/// </summary>
		internal int FScale;
		/// <summary>
		/// Only stored here and copied by Assign when AssignDataType is true. Compare takes its
		/// collation from its own argument instead.
		/// </summary>
		internal int FCollation;
		/// <summary>
		/// Set to true by Dispose; nothing else in this class reads it.
		/// </summary>
		protected internal bool Disposed_;

		/// <summary>
		/// Raw primitives implemented by subclasses. They work in the storage's native form with no
		/// type check. The dtBytes branches in the conversion methods call the typed primitives,
		/// such as GetBoolean or SetInteger, directly on a bytes column, so the subclass decides
		/// how those bytes are read and written.
		/// </summary>
		protected internal abstract bool GetNull();
		protected internal abstract void SetNull(Boolean Value);
		protected internal abstract int GetSize();
		protected internal abstract void SetSize(int Value);
		protected internal abstract int GetLength();
		protected internal abstract void SetLength(int Value);
		/// <summary>
		/// Returns the blob's stream object. Assign, Compare and Save use its Size, Memory,
		/// LoadFromStream and SaveToStream.
		/// </summary>
		protected internal abstract edbcommon.TEDBMemoryStream GetBlob();
		/// <summary>
		/// String and byte results come back through ref parameters. Callers start them as default
		/// or empty and use whatever the subclass assigns.
		/// </summary>
		protected internal abstract void GetString(ref String Value);
		protected internal abstract void GetBytes(ref Byte[] Value);
		protected internal abstract bool GetBoolean();
		protected internal abstract short GetSmallInt();
		protected internal abstract int GetInteger();
		protected internal abstract long GetLargeInt();
		protected internal abstract Currency GetCurrency();
		protected internal abstract Double GetDouble();
		protected internal abstract void SetString([In] String Value);
		protected internal abstract void SetBytes([In] Byte[] Value);
		/// <summary>
		/// Count is the number of bytes to take from Value. Load passes the length prefix it has
		/// just read; SetAsBlob and the typed Assign leave it at 0.
		/// </summary>
		protected internal abstract void SetBlob(edbcommon.TEDBMemoryStream Value, int Count=0);
		protected internal abstract void SetBoolean(Boolean Value);
		protected internal abstract void SetSmallInt(Int16 Value);
		protected internal abstract void SetInteger(int Value);
		protected internal abstract void SetLargeInt(Int64 Value);
		protected internal abstract void SetCurrency(Currency Value);
		protected internal abstract void SetDouble(Double Value);

		/// <summary>
		/// Renders the stored value as SQL literal text. Text is returned as stored, binary goes
		/// through BinaryToSQLStr, and numbers and dates use the matching edbstring formatter; for
		/// example, dtSmallInt 5 becomes IntToString(5). Interval columns pass FSubType as the
		/// format, so the text follows the column's own qualifier.
		/// </summary>
		internal String GetAsString()
		{
			Byte[] Bytes = default;
			String Str = "";

			if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				GetString(ref Str);
			} else if (FDataType == dtBytes || (FDataType == dtBlob && FSubType != stText)) {
				GetBytes(ref Bytes);
				Str = edbstring.Units.edbstring.BinaryToSQLStr(Bytes);
			} else {
				switch (FDataType) {
					case dtBoolean:
						Str = edbstring.Units.edbstring.BooleanToSQLStr(GetBoolean());
						break;
					case dtSmallInt:
						Str = edbstring.Units.edbstring.IntToString((int)GetSmallInt());
						break;
					case dtInteger:
						Str = edbstring.Units.edbstring.IntToString(GetInteger());
						break;
					case dtLargeInt:
						Str = edbstring.Units.edbstring.IntToString(GetLargeInt());
						break;
					case dtDouble:
						Str = edbstring.Units.edbstring.FloatToSQLStr(GetDouble());
						break;
					case dtDecimal:
						Str = edbstring.Units.edbstring.DecimalToSQLStr(GetCurrency());
						break;
					case dtDate:
						Str = edbstring.Units.edbstring.DateToSQLStr(GetInteger());
						break;
					case dtTime:
						Str = edbstring.Units.edbstring.TimeToSQLStr(GetInteger(), true);
						break;
					case dtTimeStamp:
						Str = edbstring.Units.edbstring.TimeStampToSQLStr(GetLargeInt(), true);
						break;
					case dtYearMonthInterval:
						Str = edbstring.Units.edbstring.YearMonthIntervalToSQLStr(GetInteger(), FSubType);
						break;
					case dtDayTimeInterval:
						Str = edbstring.Units.edbstring.DayTimeIntervalToSQLStr(GetLargeInt(), FSubType);
						break;
					default:
						// The message is an empty string because the other error paths build their
						// message from AsString, and calling it here would re-enter this method.
						ConversionError("");
						break;
				}
			}
			return Str;
		}

		/// <summary>
		/// Produces the raw byte form. Text is encoded with EDBTextEncoding, and numbers are
		/// written by BitConverter in the machine's byte order. The widths are 1 byte for Boolean,
		/// 2 for SmallInt, 4 for Integer, Date, Time and year-month interval, 8 for LargeInt,
		/// TimeStamp and day-time interval, and Currency.ToBytes for decimal. SetAsBytes reads back
		/// the same widths.
		/// </summary>
		internal Byte[] GetAsBytes()
		{
			Byte[] Bytes = default;
			String Str = default;

			// Starts as an empty array rather than null.
			Bytes = new Byte[0];

			if (FDataType == dtBytes || (FDataType == dtBlob && FSubType != stText))
			{
				GetBytes(ref Bytes);
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				GetString(ref Str);
				Bytes = edbtype.Units.edbtype.EDBTextEncoding.GetBytes(Str);
			} else {
				switch (FDataType) {
					case dtBoolean:
						Bytes = BitConverter.GetBytes(GetBoolean());
						break;
					case dtSmallInt:
						Bytes = BitConverter.GetBytes(GetSmallInt());
						break;
					case dtInteger:
					case dtDate:
					case dtTime:
					case dtYearMonthInterval:
						Bytes = BitConverter.GetBytes(GetInteger());
						break;
					case dtLargeInt:
					case dtTimeStamp:
					case dtDayTimeInterval:
						Bytes = BitConverter.GetBytes(GetLargeInt());
						break;
					case dtDouble:
						Bytes = BitConverter.GetBytes(GetDouble());
						break;
					case dtDecimal:
						Bytes = Currency.ToBytes(GetCurrency());
						break;
					default:
						ConversionError(AsString);
						break;
				}
			}
			return Bytes;
		}

		/// <summary>
		/// Only a dtBlob column, text or binary, returns a stream: whatever GetBlob gives. Any
		/// other type goes to ConversionError, and in the base class that throws before the null
		/// Result is returned.
		/// </summary>
		internal TEDBMemoryStream GetAsBlob()
		{
			TEDBMemoryStream Result = default;
			Result = null;
			if (FDataType == dtBlob) {
				Result = GetBlob();
			} else {
				ConversionError(AsString);
			}
			return Result;
		}

		/// <summary>
		/// Numeric types map 0 to false and any other value to true; for example, dtDouble -0.5
		/// gives true. Text must be accepted by SQLStrToBoolean. A bytes column is read through
		/// GetBoolean. Date, time, timestamp and interval types have no case, so they raise
		/// ConversionError.
		/// </summary>
		internal Boolean GetAsBoolean()
		{
			String Str = default;
			Boolean Result = false;

			if (FDataType == dtBoolean) {
				Result = GetBoolean();
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				GetString(ref Str);
				// SQLStrToBoolean reports failure by its return value, and the rejected text
				// itself becomes the error message.
				if (!edbstring.Units.edbstring.SQLStrToBoolean(Str, ref Result)) {
					ConversionError(Str);
				}
			} else if (FDataType == dtBytes) {
				Result = GetBoolean();
			} else {
				switch (FDataType) {
					case dtSmallInt:
						Result = GetSmallInt() != 0;
						break;
					case dtInteger:
						Result = GetInteger() != 0;
						break;
					case dtLargeInt:
						Result = GetLargeInt() != 0;
						break;
					case dtDouble:
						Result = GetDouble() != 0;
						break;
					case dtDecimal:
						Result = GetCurrency() != (Currency)0;
						break;
					default:
						ConversionError(AsString);
						break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Text is parsed as a 64-bit integer first, so a number that is well formed but too large
		/// gives RangeError instead of a parse error. For example, "70000" parses to 70000, which
		/// is above 32767. Boolean becomes 1 or 0. Double goes through aib and decimal through
		/// Currency.op_Trunc, and both results are range-checked before the cast.
		/// </summary>
		internal Int16 GetAsSmallInt()
		{
			String Str = default;
			Int64 TempInt = default;
			Int16 Result = 0;

			if (FDataType == dtSmallInt) {
				Result = GetSmallInt();
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				GetString(ref Str);
				if (!edbstring.Units.edbstring.SQLStrToLargeInt(Str, ref TempInt)) {
					ConversionError(Str);
				}
				// In the base class ConversionError throws, so this range test runs only on a
				// successful parse, or when an override of ConversionError returns.
				if (TempInt < EDB_SMALL_INT_MIN) {
					RangeError(Str);
				} else if (TempInt > EDB_SMALL_INT_MAX) {
					RangeError(Str);
				} else {
					Result = (Int16)TempInt;
				}
			} else if (FDataType == dtBytes) {
				Result = GetSmallInt();
			} else {
				switch (FDataType) {
					case dtBoolean:
						if (GetBoolean()) {
							Result = 1;
						} else {
							Result = 0;
						}
						break;
					case dtInteger:
						if (GetInteger() < EDB_SMALL_INT_MIN) {
							RangeError(AsString);
						} else if (GetInteger() > EDB_SMALL_INT_MAX) {
							RangeError(AsString);
						} else {
							Result = (Int16)GetInteger();
						}
						break;
					case dtLargeInt:
						if (GetLargeInt() < EDB_SMALL_INT_MIN) {
							RangeError(AsString);
						} else if (GetLargeInt() > EDB_SMALL_INT_MAX) {
							RangeError(AsString);
						} else {
							Result = (Int16)GetLargeInt();
						}
						break;
					case dtDouble:
						// The double is turned into an Int64 by aib before the bounds are checked,
						// so the check applies to that integer result and not to the raw double.
						TempInt = Borland.Delphi.Units.System.aib(GetDouble());
						if (TempInt < EDB_SMALL_INT_MIN) {
							RangeError(AsString);
						} else if (TempInt > EDB_SMALL_INT_MAX) {
							RangeError(AsString);
						} else {
							Result = (Int16)TempInt;
						}
						break;
					case dtDecimal:
						TempInt = Currency.op_Trunc(GetCurrency());
						if (TempInt < EDB_SMALL_INT_MIN) {
							RangeError(AsString);
						} else if (TempInt > EDB_SMALL_INT_MAX) {
							RangeError(AsString);
						} else {
							Result = (Int16)TempInt;
						}
						break;
					default:
						ConversionError(AsString);
						break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Integer, Date and Time all return the stored integer as is, so AsInteger on a date gives
		/// its internal day number unchanged. Other sources are converted as in GetAsSmallInt, with
		/// Int32 bounds; for example, a LargeInt of 3000000000 exceeds 2147483647 and raises
		/// RangeError.
		/// </summary>
		internal int GetAsInteger()
		{
			String Str = default;
			Int64 TempInt = default;
			int Result = 0;

			switch (FDataType)
			{
				case dtInteger:
				case dtDate:
				case dtTime:
					Result = GetInteger();
					break;
				default:
				{
					if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText))
					{
						GetString(ref Str);
						if (!edbstring.Units.edbstring.SQLStrToLargeInt(Str, ref TempInt))
						{
							ConversionError(Str);
						}
						if (TempInt < EDB_INT_MIN)
						{
							RangeError(Str);
						} else if (TempInt > EDB_INT_MAX) {
							RangeError(Str);
						} else {
							Result = (int)TempInt;
						}
					} else if (FDataType == dtBytes) {
						Result = GetInteger();
					} else {
						switch (FDataType) {
							case dtBoolean:
								if (GetBoolean()) {
									Result = 1;
								} else {
									Result = 0;
								}
								break;
							case dtSmallInt:
								// SmallInt always fits in Int32, so it widens without a check.
								Result = GetSmallInt();
								break;
							case dtLargeInt:
								if (GetLargeInt() < EDB_INT_MIN) {
									RangeError(AsString);
								} else if (GetLargeInt() > EDB_INT_MAX) {
									RangeError(AsString);
								} else {
									Result = (int)GetLargeInt();
								}
								break;
							case dtDouble:
								TempInt = Borland.Delphi.Units.System.aib(GetDouble());
								if (TempInt < EDB_INT_MIN) {
									RangeError(AsString);
								} else if (TempInt > EDB_INT_MAX) {
									RangeError(AsString);
								} else {
									Result = (int)TempInt;
								}
								break;
							case dtDecimal:
								TempInt = Currency.op_Trunc(GetCurrency());
								if (TempInt < EDB_INT_MIN) {
									RangeError(AsString);
								} else if (TempInt > EDB_INT_MAX) {
									RangeError(AsString);
								} else {
									Result = (int)TempInt;
								}
								break;
							default:
								ConversionError(AsString);
								break;
						}
					}
				} break;
			}
			return Result;
		}

		/// <summary>
		/// LargeInt and TimeStamp return the stored Int64. Every other numeric source fits in Int64
		/// or is reduced by aib or op_Trunc, so this method makes no range checks. Text is parsed
		/// straight into Result.
		/// </summary>
		internal long GetAsLargeInt()
		{
			String Str = default;
			Int64 Result = 0L;

			switch (FDataType)
			{
				case dtLargeInt:
				case dtTimeStamp:
					Result = GetLargeInt();
					break;
				default:
				{
					if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText))
					{
						GetString(ref Str);
						if (!edbstring.Units.edbstring.SQLStrToLargeInt(Str, ref Result))
						{
							ConversionError(Str);
						}
					} else if (FDataType == dtBytes) {
						Result = GetLargeInt();
					} else {
						switch (FDataType) {
							case dtBoolean:
								if (GetBoolean()) {
									Result = 1L;
								} else {
									Result = 0L;
								}
								break;
							case dtSmallInt:
								Result = GetSmallInt();
								break;
							case dtInteger:
								Result = GetInteger();
								break;
							case dtDouble:
								Result = Borland.Delphi.Units.System.aib(GetDouble());
								break;
							case dtDecimal:
								Result = Currency.op_Trunc(GetCurrency());
								break;
							default:
								ConversionError(AsString);
								break;
						}
					}
				} break;
			}
			return Result;
		}

		/// <summary>
		/// Decimal returns the stored Currency without rounding it to FScale. Text is parsed by
		/// SQLStrToDecimal, and integer and double sources are cast to Currency. Date, time and
		/// interval types raise ConversionError.
		/// </summary>
		internal Currency GetAsCurrency()
		{
			String Str = default;
			Currency Result = (Currency)0;

			if (FDataType == dtDecimal) {
				Result = GetCurrency();
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				GetString(ref Str);
				if (!edbstring.Units.edbstring.SQLStrToDecimal(Str, ref Result)) {
					ConversionError(Str);
				}
			} else if (FDataType == dtBytes) {
				Result = GetCurrency();
			} else {
				switch (FDataType) {
					case dtBoolean:
						if (GetBoolean()) {
							Result = (Currency)1;
						} else {
							Result = (Currency)0;
						}
						break;
					case dtSmallInt:
						Result = (Currency)(int)GetSmallInt();
						break;
					case dtInteger:
						Result = (Currency)GetInteger();
						break;
					case dtLargeInt:
						Result = (Currency)GetLargeInt();
						break;
					case dtDouble:
						Result = (Currency)GetDouble();
						break;
					default:
						ConversionError(AsString);
						break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Integer sources widen implicitly to double; an Int64 above 2^53 in magnitude may not
		/// convert exactly. Decimal is cast from Currency.
		/// </summary>
		internal Double GetAsDouble()
		{
			String Str = default;
			Double Result = 0.0;

			if (FDataType == dtDouble) {
				Result = GetDouble();
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				GetString(ref Str);
				if (!edbstring.Units.edbstring.SQLStrToFloat(Str, ref Result)) {
					ConversionError(Str);
				}
			} else if (FDataType == dtBytes) {
				Result = GetDouble();
			} else {
				switch (FDataType) {
					case dtBoolean:
						if (GetBoolean()) {
							Result = 1.0;
						} else {
							Result = 0.0;
						}
						break;
					case dtSmallInt:
						Result = GetSmallInt();
						break;
					case dtInteger:
						Result = GetInteger();
						break;
					case dtLargeInt:
						Result = GetLargeInt();
						break;
					case dtDecimal:
						Result = (Double)GetCurrency();
						break;
					default:
						ConversionError(AsString);
						break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Accepts a date, text parsed by SQLStrToDate, a bytes column read as an Int32, or a
		/// timestamp reduced by DateFromTimeStamp. A time column or a number raises
		/// ConversionError.
		/// </summary>
		internal int GetAsDate()
		{
			int Result = 0;
			String Str = default;

			if (FDataType == dtDate) {
				Result = GetInteger();
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				GetString(ref Str);
				if (!edbstring.Units.edbstring.SQLStrToDate(Str, ref Result)) {
					ConversionError(Str);
				}
			} else if (FDataType == dtBytes) {
				Result = GetInteger();
			} else {
				switch (FDataType) {
					case dtTimeStamp:
						Result = edbdatetime.Units.edbdatetime.DateFromTimeStamp(GetLargeInt());
						break;
					default:
						ConversionError(AsString);
						break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Counterpart of GetAsDate for time: a timestamp source is reduced by TimeFromTimeStamp,
		/// and text must satisfy SQLStrToTime.
		/// </summary>
		internal int GetAsTime()
		{
			int Result = 0;
			String Str = default;

			if (FDataType == dtTime) {
				Result = GetInteger();
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				GetString(ref Str);
				if (!edbstring.Units.edbstring.SQLStrToTime(Str, ref Result)) {
					ConversionError(Str);
				}
			} else if (FDataType == dtBytes) {
				Result = GetInteger();
			} else {
				switch (FDataType) {
					case dtTimeStamp:
						Result = edbdatetime.Units.edbdatetime.TimeFromTimeStamp(GetLargeInt());
						break;
					default:
						ConversionError(AsString);
						break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Returns the internal Int64 timestamp form. A date is widened by DateToTimeStamp, and
		/// text must be a full SQL timestamp accepted by SQLStrToTimeStamp.
		/// </summary>
		internal Int64 GetAsTimeStamp()
		{
			String Str = default;
			Int64 Result = 0L;

			if (FDataType == dtTimeStamp) {
				Result = GetLargeInt();
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				GetString(ref Str);
				if (!edbstring.Units.edbstring.SQLStrToTimeStamp(Str, ref Result)) {
					ConversionError(Str);
				}
			} else if (FDataType == dtBytes) {
				Result = GetLargeInt();
			} else {
				switch (FDataType) {
					case dtDate:
						Result = edbdatetime.Units.edbdatetime.DateToTimeStamp(GetInteger());
						break;
					case dtTime:
						Result = GetInteger();
						break;
					default:
						ConversionError(AsString);
						break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Converts to the native TDateTime through the edbdatetime helpers:
		/// TimeStampToNativeDateTime, DateToNativeDate and TimeToNativeTime. Text is parsed with
		/// SQLStrToTimeStamp, not with the date or time parsers, and then converted. A bytes column
		/// casts the raw Int64 straight to TDateTime. GetAsVariant relies on this for Date, Time
		/// and TimeStamp alike.
		/// </summary>
		internal TDateTime GetAsDateTime()
		{
			String Str = default;
			Int64 TimeStamp = default;
			TDateTime Result = (TDateTime)0;

			if (FDataType == dtTimeStamp) {
				Result = edbdatetime.Units.edbdatetime.TimeStampToNativeDateTime(GetLargeInt());
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				GetString(ref Str);
				if (!edbstring.Units.edbstring.SQLStrToTimeStamp(Str, ref TimeStamp)) {
					ConversionError(Str);
				}
				Result = edbdatetime.Units.edbdatetime.TimeStampToNativeDateTime(TimeStamp);
			} else if (FDataType == dtBytes) {
				Result = (TDateTime)GetLargeInt();
			} else {
				switch (FDataType) {
					case dtDate:
						Result = edbdatetime.Units.edbdatetime.DateToNativeDate(GetInteger());
						break;
					case dtTime:
						Result = edbdatetime.Units.edbdatetime.TimeToNativeTime(GetInteger());
						break;
					default:
						ConversionError(AsString);
						break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Text is parsed with the full ymYearToMonth qualifier (6), whatever FSubType says. A
		/// numeric source is read through AsInteger and treated as a count of months. For example,
		/// 14 builds Years 0, Months 14 and passes it to MakeYearMonthInterval. Because AsInteger
		/// is used, its Int32 range checks apply, so a double of 1e10 raises RangeError.
		/// </summary>
		internal int GetAsYearMonthInterval()
		{
			int Result = 0;
			String Str = default;

			if (FDataType == dtYearMonthInterval) {
				Result = GetInteger();
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				GetString(ref Str);
				if (!edbstring.Units.edbstring.SQLStrToYearMonthInterval(Str, ymYearToMonth, ref Result)) {
					ConversionError(Str);
				}
			} else if (FDataType == dtBytes) {
				Result = GetInteger();
			} else {
				TEDBParsedYearMonthInterval TempYMI;
				switch (FDataType) {
					case dtSmallInt:
					case dtInteger:
					case dtLargeInt:
					case dtDouble:
					case dtDecimal:
						TempYMI.Years = 0;
						TempYMI.Months = AsInteger;
						edbdatetime.Units.edbdatetime.MakeYearMonthInterval(TempYMI, ref Result);
						break;
					default:
						ConversionError(AsString);
						break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Text is parsed with dtDayToFraction (248), all five fields. A numeric source is read
		/// through AsInteger as a whole number of days, with the other four fields set to zero,
		/// before MakeDayTimeInterval encodes the result.
		/// </summary>
		internal Int64 GetAsDayTimeInterval()
		{
			Int64 Result = 0L;
			String Str = default;

			if (FDataType == dtDayTimeInterval) {
				Result = GetLargeInt();
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				GetString(ref Str);
				if (!edbstring.Units.edbstring.SQLStrToDayTimeInterval(Str, dtDayToFraction, ref Result)) {
					ConversionError(Str);
				}
			} else if (FDataType == dtBytes) {
				Result = GetLargeInt();
			} else {
				TEDBParsedDayTimeInterval TempDTI;
				switch (FDataType) {
					case dtSmallInt:
					case dtInteger:
					case dtLargeInt:
					case dtDouble:
					case dtDecimal:
						TempDTI.Days = AsInteger;
						TempDTI.Hours = 0L;
						TempDTI.Minutes = 0L;
						TempDTI.Seconds = 0L;
						TempDTI.MSeconds = 0L;
						edbdatetime.Units.edbdatetime.MakeDayTimeInterval(TempDTI, ref Result);
						break;
					default:
						ConversionError(AsString);
						break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Boxes the value for callers that use object. NULL becomes DBNull. Each type goes through
		/// its own As* getter, so the boxed type is string, byte[], bool, short, int, long, double,
		/// Currency, DateTime (for Date, Time and TimeStamp), int for year-month intervals or long
		/// for day-time intervals. An unknown type code also gives DBNull rather than an error.
		/// </summary>
		internal Object GetAsVariant()
		{
			Object Result = default;

			if (Null) {
				Result = Convert.DBNull;
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				Result = AsString;
			} else if (FDataType == dtBytes || (FDataType == dtBlob && FSubType != stText)) {
				Result = AsBytes;
			} else {
				switch (FDataType) {
					case dtBoolean:
						Result = AsBoolean;
						break;
					case dtSmallInt:
						Result = AsSmallInt;
						break;
					case dtInteger:
						Result = AsInteger;
						break;
					case dtLargeInt:
						Result = AsLargeInt;
						break;
					case dtDouble:
						Result = AsDouble;
						break;
					case dtDecimal:
						Result = AsCurrency;
						break;
					case dtDate:
					case dtTime:
					case dtTimeStamp:
						Result = (DateTime)AsDateTime;
						break;
					case dtYearMonthInterval:
						Result = AsYearMonthInterval;
						break;
					case dtDayTimeInterval:
						Result = AsDayTimeInterval;
						break;
					default:
						Result = Convert.DBNull;
						break;
				}
			}
			return Result;
		}


		/// <summary>
		/// Acts only when the requested state differs from the current one. When a value becomes
		/// NULL, a zero or empty value of the column type is written first, so the storage holds a
		/// known content while it is flagged NULL. Clearing NULL writes nothing and only flips the
		/// flag, so a setter must supply the value afterwards. An unknown type code gets no
		/// placeholder but is still flagged.
		/// </summary>
		internal void SetAsNull(Boolean Value)
		{
			Byte[] Bytes = default;

			if (Value != Null) {
				if (Value) {
					if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
						SetString("");
					} else if (FDataType == dtBytes || (FDataType == dtBlob && FSubType != stText)) {
						Bytes = new Byte[0];
						SetBytes(Bytes);
					} else {
						switch (FDataType) {
							case dtBoolean:
								SetBoolean(false);
								break;
							case dtSmallInt:
								SetSmallInt(0);
								break;
							case dtInteger:
								SetInteger(0);
								break;
							case dtLargeInt:
								SetLargeInt(0);
								break;
							case dtDouble:
								SetDouble(0.0);
								break;
							case dtDecimal:
								SetCurrency((Currency)0);
								break;
							case dtDate:
								SetInteger(0);
								break;
							case dtTime:
								SetInteger(0);
								break;
							case dtTimeStamp:
								SetLargeInt(0);
								break;
							case dtYearMonthInterval:
								SetInteger(0);
								break;
							case dtDayTimeInterval:
								SetLargeInt(0);
								break;
						}
					}
				}
				SetNull(Value);
			}
		}

		/// <summary>
		/// Parses SQL text into the column type. Each parser reports failure by its return value,
		/// and the text goes to ConversionError with Assignment true. SmallInt and Integer are
		/// parsed as Int64 and range-checked, so "40000" into SmallInt raises RangeError. Interval
		/// columns parse with FSubType as the qualifier, unlike GetAsYearMonthInterval and
		/// GetAsDayTimeInterval, which use the full qualifiers.
		/// </summary>
		internal void SetAsString([In] String Value)
		{
			Byte[] Bytes = default;
			Boolean Bool = default;
			Int64 TempInt = default;
			double TempDouble = default;
			Currency TempCurr = default;
			int TempDate = default;
			int TempTime = default;
			Int64 TempTimeStamp = default;
			int TempYMI = default;
			Int64 TempDTI = default;

			{
				// This goes through SetAsNull(false), which only clears the flag; the branch below
				// writes the actual value.
				Null = false;
				if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
					SetString(Value);
				} else if (FDataType == dtBytes || (FDataType == dtBlob && FSubType != stText)) {
					if (!edbstring.Units.edbstring.SQLStrToBinary(Value, ref Bytes)) {
						ConversionError(Value, true);
					}
					SetBytes(Bytes);
				} else {
					switch (FDataType) {
						case dtBoolean:
							if (!edbstring.Units.edbstring.SQLStrToBoolean(Value, ref Bool)) {
								ConversionError(Value, true);
							}
							SetBoolean(Bool);
							break;
						case dtSmallInt:
							if (!edbstring.Units.edbstring.SQLStrToLargeInt(Value, ref TempInt)) {
								ConversionError(Value, true);
							}
							if (TempInt < EDB_SMALL_INT_MIN) {
								RangeError(AsString);
							} else if (TempInt > EDB_SMALL_INT_MAX) {
								RangeError(AsString);
							} else {
								SetSmallInt((Int16)TempInt);
							}
							break;
						case dtInteger:
							if (!edbstring.Units.edbstring.SQLStrToLargeInt(Value, ref TempInt)) {
								ConversionError(Value, true);
							}
							if (TempInt < EDB_INT_MIN) {
								RangeError(AsString);
							} else if (TempInt > EDB_INT_MAX) {
								RangeError(AsString);
							} else {
								SetInteger((int)TempInt);
							}
							break;
						case dtLargeInt:
							if (!edbstring.Units.edbstring.SQLStrToLargeInt(Value, ref TempInt)) {
								ConversionError(Value, true);
							}
							SetLargeInt(TempInt);
							break;
						case dtDouble:
							if (!edbstring.Units.edbstring.SQLStrToFloat(Value, ref TempDouble)) {
								ConversionError(Value, true);
							}
							SetDouble(TempDouble);
							break;
						case dtDecimal:
							if (!edbstring.Units.edbstring.SQLStrToDecimal(Value, ref TempCurr)) {
								ConversionError(Value, true);
							}
							// The parsed decimal is rounded to FScale digits by RoundCurr before
							// it is stored, so the stored scale follows the column and not the
							// text.
							SetCurrency(edbmath.Units.edbmath.RoundCurr(TempCurr, FScale));
							break;
						case dtDate:
							if (!edbstring.Units.edbstring.SQLStrToDate(Value, ref TempDate)) {
								ConversionError(Value, true);
							}
							SetInteger(TempDate);
							break;
						case dtTime:
							if (!edbstring.Units.edbstring.SQLStrToTime(Value, ref TempTime)) {
								ConversionError(Value, true);
							}
							SetInteger(TempTime);
							break;
						case dtTimeStamp:
							if (!edbstring.Units.edbstring.SQLStrToTimeStamp(Value, ref TempTimeStamp)) {
								ConversionError(Value, true);
							}
							SetLargeInt(TempTimeStamp);
							break;
						case dtYearMonthInterval:
							if (!edbstring.Units.edbstring.SQLStrToYearMonthInterval(Value, FSubType, ref TempYMI)) {
								ConversionError(Value, true);
							}
							SetInteger(TempYMI);
							break;
						case dtDayTimeInterval:
							if (!edbstring.Units.edbstring.SQLStrToDayTimeInterval(Value, FSubType, ref TempDTI)) {
								ConversionError(Value, true);
							}
							SetLargeInt(TempDTI);
							break;
						default:
							ConversionError(Value, true);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Binary columns store the array as given, and text columns decode it with
		/// EDBTextEncoding. Typed columns read from offset 0 with BitConverter at the widths
		/// GetAsBytes writes, and decimal uses Currency.FromBytes. BitConverter throws
		/// ArgumentException when the array is shorter than the width read, for example 2 bytes for
		/// a Date, and ArgumentNullException when it is null. Extra trailing bytes are ignored.
		/// </summary>
		internal void SetAsBytes([In] Byte[] Value)
		{
			Null = false;
			if (FDataType == dtBytes || (FDataType == dtBlob && FSubType != stText)) {
				SetBytes(Value);
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				String Str = edbtype.Units.edbtype.EDBTextEncoding.GetString(Value);
				SetString(Str);
			} else {
				Boolean TempBool = default;
				Int16 TempInt16 = default;
				int TempInt32 = default;
				Int64 TempInt64 = default;
				double TempDouble = default;
				Currency TempCurr = default;

				switch (FDataType) {
					case dtBoolean:
						TempBool = BitConverter.ToBoolean(Value, 0);
						SetBoolean(TempBool);
						break;
					case dtSmallInt:
						TempInt16 = BitConverter.ToInt16(Value, 0);
						SetSmallInt(TempInt16);
						break;
					case dtInteger:
					case dtDate:
					case dtTime:
					case dtYearMonthInterval:
						TempInt32 = BitConverter.ToInt32(Value, 0);
						SetInteger(TempInt32);
						break;
					case dtLargeInt:
					case dtTimeStamp:
					case dtDayTimeInterval:
						TempInt64 = BitConverter.ToInt64(Value, 0);
						SetLargeInt(TempInt64);
						break;
					case dtDouble:
						TempDouble = BitConverter.ToDouble(Value, 0);
						SetDouble(TempDouble);
						break;
					case dtDecimal:
						TempCurr = Currency.FromBytes(Value);
						SetCurrency(TempCurr);
						break;
					default:
						ConversionError(edbstring.Units.edbstring.BinaryToSQLStr(Value), true);
						break;
				}
			}
		}

		/// <summary>
		/// Does no type check: any column passes the stream to SetBlob, with Count left at 0.
		/// </summary>
		internal void SetAsBlob(TEDBMemoryStream Value)
		{
			Null = false;
			SetBlob(Value);
		}

		/// <summary>
		/// Numeric columns store 1 or 0, and text columns store BooleanToSQLStr(Value). Date, time
		/// and interval columns raise ConversionError using that same text as the message.
		/// </summary>
		internal void SetAsBoolean(Boolean Value)
		{
			Null = false;
			if (FDataType == dtBoolean) {
				SetBoolean(Value);
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				SetString(edbstring.Units.edbstring.BooleanToSQLStr(Value));
			} else if (FDataType == dtBytes) {
				SetBoolean(Value);
			} else {
				switch (FDataType) {
					case dtSmallInt:
						if (Value) {
							SetSmallInt(1);
						} else {
							SetSmallInt(0);
						}
						break;
					case dtInteger:
						if (Value) {
							SetInteger(1);
						} else {
							SetInteger(0);
						}
						break;
					case dtLargeInt:
						if (Value) {
							SetLargeInt(1);
						} else {
							SetLargeInt(0);
						}
						break;
					case dtDouble:
						if (Value) {
							SetDouble(1.0);
						} else {
							SetDouble(0.0);
						}
						break;
					case dtDecimal:
						if (Value) {
							SetCurrency((Currency)1);
						} else {
							SetCurrency((Currency)0);
						}
						break;
					default:
						ConversionError(edbstring.Units.edbstring.BooleanToSQLStr(Value), true);
						break;
				}
			}
		}

		/// <summary>
		/// Every numeric target is at least as wide as Int16, so no range checks are needed. The
		/// only special case is Boolean, which becomes true for any non-zero value.
		/// </summary>
		internal void SetAsSmallInt(short Value)
		{
			Null = false;
			if (FDataType == dtSmallInt) {
				SetSmallInt(Value);
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				SetString(edbstring.Units.edbstring.IntToString((int)Value));
			} else if (FDataType == dtBytes) {
				SetSmallInt(Value);
			} else {
				switch (FDataType) {
					case dtBoolean:
						if (Value != 0) {
							SetBoolean(true);
						} else {
							SetBoolean(false);
						}
						break;
					case dtInteger:
						SetInteger(Value);
						break;
					case dtLargeInt:
						SetLargeInt(Value);
						break;
					case dtDouble:
						SetDouble(Value);
						break;
					case dtDecimal:
						SetCurrency((Currency)(int)Value);
						break;
					default:
						ConversionError(edbstring.Units.edbstring.IntToString((int)Value), true);
						break;
				}
			}
		}

		/// <summary>
		/// Integer, Date and Time store the int as is, so an integer written to a date column
		/// becomes its internal day number. Only a SmallInt target narrows; for example, 40000
		/// raises RangeError("40000", true).
		/// </summary>
		internal void SetAsInteger(int Value)
		{
			Null = false;

			switch (FDataType)
			{
				case dtInteger:
				case dtDate:
				case dtTime:
					SetInteger(Value);
					break;
				default:
				{
					if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText))
					{
						SetString(edbstring.Units.edbstring.IntToString(Value));
					} else if (FDataType == dtBytes) {
						SetInteger(Value);
					} else {
						switch (FDataType) {
							case dtBoolean:
								if (Value != 0) {
									SetBoolean(true);
								} else {
									SetBoolean(false);
								}
								break;
							case dtSmallInt:
								if (Value < EDB_SMALL_INT_MIN) {
									RangeError(edbstring.Units.edbstring.IntToString(Value), true);
								} else if (Value > EDB_SMALL_INT_MAX) {
									RangeError(edbstring.Units.edbstring.IntToString(Value), true);
								} else {
									SetSmallInt((Int16)Value);
								}
								break;
							case dtLargeInt:
								SetLargeInt(Value);
								break;
							case dtDouble:
								SetDouble(Value);
								break;
							case dtDecimal:
								SetCurrency((Currency)Value);
								break;
							default:
								ConversionError(edbstring.Units.edbstring.IntToString(Value), true);
								break;
						}
					}
				} break;
			}
		}

		/// <summary>
		/// LargeInt and TimeStamp store the Int64 as is. SmallInt and Integer targets are
		/// range-checked before the cast. A double target gets an implicit conversion, and values
		/// above 2^53 in magnitude may not convert exactly.
		/// </summary>
		internal void SetAsLargeInt(Int64 Value)
		{
			Null = false;

			switch (FDataType)
			{
				case dtLargeInt:
				case dtTimeStamp:
					SetLargeInt(Value);
					break;
				default:
				{
					if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText))
					{
						SetString(edbstring.Units.edbstring.IntToString(Value));
					} else if (FDataType == dtBytes) {
						SetLargeInt(Value);
					} else {
						switch (FDataType) {
							case dtBoolean:
								if (Value != 0) {
									SetBoolean(true);
								} else {
									SetBoolean(false);
								}
								break;
							case dtSmallInt:
								if (Value < EDB_SMALL_INT_MIN) {
									RangeError(edbstring.Units.edbstring.IntToString(Value), true);
								} else if (Value > EDB_SMALL_INT_MAX) {
									RangeError(edbstring.Units.edbstring.IntToString(Value), true);
								} else {
									SetSmallInt((Int16)Value);
								}
								break;
							case dtInteger:
								if (Value < EDB_INT_MIN) {
									RangeError(edbstring.Units.edbstring.IntToString(Value), true);
								} else if (Value > EDB_INT_MAX) {
									RangeError(edbstring.Units.edbstring.IntToString(Value), true);
								} else {
									SetInteger((int)Value);
								}
								break;
							case dtDouble:
								SetDouble(Value);
								break;
							case dtDecimal:
								SetCurrency((Currency)Value);
								break;
							default:
								ConversionError(edbstring.Units.edbstring.IntToString(Value), true);
								break;
						}
					}
				} break;
			}
		}

		/// <summary>
		/// A decimal column rounds to FScale, but a bytes column receives the unrounded Currency.
		/// Integer targets are truncated by Currency.op_Trunc and then range-checked; for example,
		/// 40000.75 into SmallInt truncates to 40000, which is above 32767, and raises RangeError.
		/// </summary>
		internal void SetAsCurrency(Currency Value)
		{
			Null = false;
			if (FDataType == dtDecimal) {
				SetCurrency(edbmath.Units.edbmath.RoundCurr(Value, FScale));
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				SetString(edbstring.Units.edbstring.DecimalToSQLStr(Value));
			} else if (FDataType == dtBytes) {
				SetCurrency(Value);
			} else {
				Int64 TempInt = default;
				switch (FDataType) {
					case dtBoolean:
						if (Value != (Currency)0) {
							SetBoolean(true);
						} else {
							SetBoolean(false);
						}
						break;
					case dtSmallInt:
						TempInt = Currency.op_Trunc(Value);
						if (TempInt < EDB_SMALL_INT_MIN) {
							RangeError(edbstring.Units.edbstring.IntToString(TempInt), true);
						} else if (TempInt > EDB_SMALL_INT_MAX) {
							RangeError(edbstring.Units.edbstring.IntToString(TempInt), true);
						} else {
							SetSmallInt((Int16)TempInt);
						}
						break;
					case dtInteger:
						TempInt = Currency.op_Trunc(Value);
						if (TempInt < EDB_INT_MIN) {
							RangeError(edbstring.Units.edbstring.IntToString(TempInt), true);
						} else if (TempInt > EDB_INT_MAX) {
							RangeError(edbstring.Units.edbstring.IntToString(TempInt), true);
						} else {
							SetInteger((int)TempInt);
						}
						break;
					case dtLargeInt:
						TempInt = Currency.op_Trunc(Value);
						if (TempInt < EDB_LARGE_INT_MIN) {
							RangeError(edbstring.Units.edbstring.IntToString(TempInt), true);
						} else if (TempInt > EDB_LARGE_INT_MAX) {
							RangeError(edbstring.Units.edbstring.IntToString(TempInt), true);
						} else {
							SetLargeInt(TempInt);
						}
						break;
					case dtDouble:
						SetDouble((double)Value);
						break;
					default:
						ConversionError(edbstring.Units.edbstring.DecimalToSQLStr(Value), true);
						break;
				}
			}
		}

		/// <summary>
		/// Integer targets are reduced by aib and then range-checked. A decimal target is cast to
		/// Currency and then rounded to FScale. Boolean becomes true for any value other than 0.0.
		/// </summary>
		internal void SetAsDouble(Double Value)
		{
			Null = false;
			if (FDataType == dtDouble) {
				SetDouble(Value);
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				SetString(edbstring.Units.edbstring.FloatToSQLStr(Value));
			} else if (FDataType == dtBytes) {
				SetDouble(Value);
			} else {
				Int64 TempInt64 = default;
				switch (FDataType) {
					case dtBoolean:
						if (Value != 0.0) {
							SetBoolean(true);
						} else {
							SetBoolean(false);
						}
						break;
					case dtSmallInt:
						TempInt64 = Borland.Delphi.Units.System.aib(Value);
						if (TempInt64 < EDB_SMALL_INT_MIN) {
							RangeError(edbstring.Units.edbstring.IntToString(TempInt64), true);
						} else if (TempInt64 > EDB_SMALL_INT_MAX) {
							RangeError(edbstring.Units.edbstring.IntToString(TempInt64), true);
						} else {
							SetSmallInt((Int16)TempInt64);
						}
						break;
					case dtInteger:
						TempInt64 = Borland.Delphi.Units.System.aib(Value);
						if (TempInt64 < EDB_INT_MIN) {
							RangeError(edbstring.Units.edbstring.IntToString(TempInt64), true);
						} else if (TempInt64 > EDB_INT_MAX) {
							RangeError(edbstring.Units.edbstring.IntToString(TempInt64), true);
						} else {
							SetInteger((int)TempInt64);
						}
						break;
					case dtLargeInt:
						TempInt64 = Borland.Delphi.Units.System.aib(Value);
						if (TempInt64 < EDB_LARGE_INT_MIN) {
							RangeError(edbstring.Units.edbstring.IntToString(TempInt64), true);
						} else if (TempInt64 > EDB_LARGE_INT_MAX) {
							RangeError(edbstring.Units.edbstring.IntToString(TempInt64), true);
						} else {
							SetLargeInt(TempInt64);
						}
						break;
					case dtDecimal:
						SetCurrency(edbmath.Units.edbmath.RoundCurr((Currency)Value, FScale));
						break;
					default:
						ConversionError(edbstring.Units.edbstring.FloatToSQLStr(Value), true);
						break;
				}
			}
		}

		/// <summary>
		/// A timestamp column receives DateToTimeStamp(Value). Time and interval columns raise
		/// ConversionError.
		/// </summary>
		internal void SetAsDate(int Value)
		{
			Null = false;
			if (FDataType == dtDate) {
				SetInteger(Value);
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				SetString(edbstring.Units.edbstring.DateToSQLStr(Value));
			} else if (FDataType == dtBytes) {
				SetInteger(Value);
			} else {
				switch (FDataType) {
					case dtTimeStamp:
						SetLargeInt(edbdatetime.Units.edbdatetime.DateToTimeStamp(Value));
						break;
					default:
						ConversionError(edbstring.Units.edbstring.DateToSQLStr(Value), true);
						break;
				}
			}
		}

		/// <summary>
		/// A timestamp column receives today's date from CurrentDate(false), converted by
		/// DateToTimeStamp, plus TimeToTimeStamp(Value). The stored result therefore depends on the
		/// day the call runs.
		/// </summary>
		internal void SetAsTime(int Value)
		{
			Null = false;
			if (FDataType == dtTime) {
				SetInteger(Value);
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				SetString(edbstring.Units.edbstring.TimeToSQLStr(Value, true));
			} else if (FDataType == dtBytes) {
				SetInteger(Value);
			} else {
				switch (FDataType) {
					case dtTimeStamp:
						SetLargeInt(edbdatetime.Units.edbdatetime.DateToTimeStamp(edbdatetime.Units.edbdatetime.CurrentDate(false)) + edbdatetime.Units.edbdatetime.TimeToTimeStamp(Value));
						break;
					default:
						ConversionError(edbstring.Units.edbstring.TimeToSQLStr(Value, true), true);
						break;
				}
			}
		}

		/// <summary>
		/// Date and time columns keep only the matching part, taken by DateFromTimeStamp or
		/// TimeFromTimeStamp. Text is formatted by TimeStampToSQLStr.
		/// </summary>
		internal void SetAsTimeStamp(Int64 Value)
		{
			Null = false;
			if (FDataType == dtTimeStamp) {
				SetLargeInt(Value);
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				SetString(edbstring.Units.edbstring.TimeStampToSQLStr(Value, true));
			} else if (FDataType == dtBytes) {
				SetLargeInt(Value);
			} else {
				switch (FDataType) {
					case dtDate:
						SetInteger(edbdatetime.Units.edbdatetime.DateFromTimeStamp(Value));
						break;
					case dtTime:
						SetInteger(edbdatetime.Units.edbdatetime.TimeFromTimeStamp(Value));
						break;
					default:
						ConversionError(edbstring.Units.edbstring.TimeStampToSQLStr(Value, true), true);
						break;
				}
			}
		}

		/// <summary>
		/// For timestamp, text and bytes columns, the native TDateTime is first turned into the
		/// internal timestamp by NativeDateTimeToTimeStamp. Date and time columns convert directly
		/// with NativeDateToDate or NativeTimeToTime.
		/// </summary>
		internal void SetAsDateTime(TDateTime Value)
		{
			Null = false;
			if (FDataType == dtTimeStamp) {
				SetLargeInt(edbdatetime.Units.edbdatetime.NativeDateTimeToTimeStamp(Value));
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				SetString(edbstring.Units.edbstring.TimeStampToSQLStr(edbdatetime.Units.edbdatetime.NativeDateTimeToTimeStamp(Value), true));
			} else if (FDataType == dtBytes) {
				SetLargeInt(edbdatetime.Units.edbdatetime.NativeDateTimeToTimeStamp(Value));
			} else {
				switch (FDataType) {
					case dtDate:
						SetInteger(edbdatetime.Units.edbdatetime.NativeDateToDate(Value));
						break;
					case dtTime:
						SetInteger(edbdatetime.Units.edbdatetime.NativeTimeToTime(Value));
						break;
					default:
						ConversionError(edbstring.Units.edbstring.TimeStampToSQLStr(edbdatetime.Units.edbdatetime.NativeDateTimeToTimeStamp(Value), true), true);
						break;
				}
			}
		}

		/// <summary>
		/// Text is written with the ymYearToMonth qualifier, not FSubType. Only interval, text and
		/// bytes columns are accepted; a numeric column needs SetYearMonthInterval with an explicit
		/// single-field qualifier.
		/// </summary>
		internal void SetAsYearMonthInterval(int Value)
		{
			Null = false;
			if (FDataType == dtYearMonthInterval) {
				SetInteger(Value);
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				SetString(edbstring.Units.edbstring.YearMonthIntervalToSQLStr(Value, ymYearToMonth));
			} else if (FDataType == dtBytes) {
				SetInteger(Value);
			} else {
				ConversionError(edbstring.Units.edbstring.YearMonthIntervalToSQLStr(Value, ymYearToMonth), true);
			}
		}

		/// <summary>
		/// Same rules as SetAsYearMonthInterval, using the full dtDayToFraction qualifier for text;
		/// a numeric column needs SetDayTimeInterval.
		/// </summary>
		internal void SetAsDayTimeInterval(Int64 Value)
		{
			Null = false;
			if (FDataType == dtDayTimeInterval) {
				SetLargeInt(Value);
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				SetString(edbstring.Units.edbstring.DayTimeIntervalToSQLStr(Value, dtDayToFraction));
			} else if (FDataType == dtBytes) {
				SetLargeInt(Value);
			} else {
				ConversionError(edbstring.Units.edbstring.DayTimeIntervalToSQLStr(Value, dtDayToFraction), true);
			}
		}

		/// <summary>
		/// An empty or null variant sets NULL and writes nothing else. A byte array is accepted
		/// only by a binary column. Any other value is sent, by its VarType, to the As* setter of
		/// that kind, which then converts it to the column type. Each cast below unboxes, and C#
		/// unboxing needs the boxed runtime type to match the target type exactly.
		/// </summary>
		internal void SetAsVariant(Object Value)
		{
			if (edbvalue.Units.edbvalue.VarIsEmpty(Value) || edbvalue.Units.edbvalue.VarIsNull(Value)) {
				Null = true;
			} else {
				Null = false;
			}
			if (!Null) {
				if (edbvalue.Units.edbvalue.VarIsByteArray(Value)) {
					if (FDataType == dtBytes || (FDataType == dtBlob && FSubType != stText)) {
						AsBytes = (Byte[])Value;
					} else {
						ConversionError(edbstring.Units.edbstring.BinaryToSQLStr((Byte[])Value));
					}
				} else {
					switch (edbvalue.Units.edbvalue.VarType(Value)) {
						case varSmallInt:
						case varShortInt:
							AsSmallInt = (short)Value;
							break;
						case varLongWord:
							// The unsigned value is widened to long before storing, so the whole
							// uint range fits; for example, 4000000000 would not fit in an int.
							AsLargeInt = (uint)Value;
							break;
						case varInteger:
							AsInteger = (int)Value;
							break;
						case varLongInt:
							AsInteger = (int)Value;
							break;
						case varInt64:
							AsLargeInt = (long)Value;
							break;
						case varCurrency:
							AsCurrency = (Currency)Value;
							break;
						case varDecimal:
							AsCurrency = (Currency)Value;
							break;
						case varDouble:
						case varSingle:
							AsDouble = Convert.ToDouble(Value);
							break;
						case varDate:
							AsDateTime = (TDateTime)Value;
							break;
						case varUICDate:
							AsDateTime = (TDateTime)Value;
							break;
						case varBoolean:
							AsBoolean = (Boolean)Value;
							break;
						case varOleStr:
							// String variants sent to a binary column are encoded with
							// EDBTextEncoding, the same encoding GetAsBytes uses for text.
							if (FDataType == dtBytes || (FDataType == dtBlob && FSubType != stText)) {
								String Str = (String)Value;
								Byte[] Bytes = edbtype.Units.edbtype.EDBTextEncoding.GetBytes(Str);
								AsBytes = Bytes;
							} else {
								AsString = (String)Value;
							}
							break;
						default:
							ConversionError("", true);
							break;
					}
				}
			}
		}

		/// <summary>
		/// The three error helpers are virtual. In this class each one always throws EEDBException
		/// with code EDB_INVALID and a message built from ErrorValue and a reason, and this class
		/// never reads Assignment. Setters pass Assignment true; getters leave it false.
		/// </summary>
		protected internal virtual void TruncationError([In] String ErrorValue, Boolean Assignment=false)
		{
			throw new EEDBException(EDB_INVALID, edbstring.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new String[] { "value", ErrorValue, "The value was truncated" }));
		}

		protected internal virtual void RangeError([In] String ErrorValue, Boolean Assignment=false)
		{
			// The reason text names the column's type through DataTypeToString(FDataType,
			// FSubType).
			throw new EEDBException(EDB_INVALID, edbstring.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new String[] { "value", ErrorValue, edbstring.Units.edbstring.FormatString("The value is out of the range of permissible values for the %s type", new String[] { edbtypefunc.Units.edbtypefunc.DataTypeToString(FDataType, FSubType) }) }));
		}

		protected internal virtual void ConversionError([In] String ErrorValue, Boolean Assignment=false)
		{
			throw new EEDBException(EDB_INVALID, edbstring.Units.edbstring.FormatString("An error occurred with the %s %s (%s)", new String[] { "value", ErrorValue, "A conversion error occurred" }));
		}

		/// <summary>
		/// In this class, changing the type only stores the code; it does not convert the value
		/// already held.
		/// </summary>
		protected internal virtual void SetDataType(int Value)
		{
			FDataType = Value;
		}

		protected internal virtual void SetSubType(int Value)
		{
			FSubType = Value;
		}

		protected internal virtual void SetScale(int Value)
		{
			FScale = Value;
		}

		protected internal virtual void SetCollation(int Value)
		{
			FCollation = Value;
		}

		/// <summary>
		/// Every field starts at 0, and FDataType 0 matches no type code until DataType is set.
		/// </summary>
		public TEDBValue()
		{
		}

		/// <summary>
		/// Only sets Disposed_; it frees no storage in this class, and calling it again has no
		/// further effect.
		/// </summary>
		public virtual  void Dispose()
		{
			if (!Disposed_)
			{
				Disposed_ = true;
			}
		}


		[Browsable(false)]
		public String AsString
		{
			get
			{
				return GetAsString();
			}
			set
			{
				SetAsString(value);
			}
		}

		[Browsable(false)]
		public Byte[] AsBytes
		{
			get
			{
				return GetAsBytes();
			}
			set
			{
				SetAsBytes(value);
			}
		}

		[Browsable(false)]
		public TEDBMemoryStream AsBlob
		{
			get
			{
				return GetAsBlob();
			}
			set
			{
				SetAsBlob(value);
			}
		}

		[Browsable(false)]
		public Boolean AsBoolean
		{
			get
			{
				return GetAsBoolean();
			}
			set
			{
				SetAsBoolean(value);
			}
		}

		[Browsable(false)]
		public Int16 AsSmallInt
		{
			get
			{
				return GetAsSmallInt();
			}
			set
			{
				SetAsSmallInt(value);
			}
		}

		[Browsable(false)]
		public int AsInteger
		{
			get
			{
				return GetAsInteger();
			}
			set
			{
				SetAsInteger(value);
			}
		}

		[Browsable(false)]
		public Int64 AsLargeInt
		{
			get
			{
				return GetAsLargeInt();
			}
			set
			{
				SetAsLargeInt(value);
			}
		}

		[Browsable(false)]
		public Currency AsCurrency
		{
			get
			{
				return GetAsCurrency();
			}
			set
			{
				SetAsCurrency(value);
			}
		}

		[Browsable(false)]
		public Double AsDouble
		{
			get
			{
				return GetAsDouble();
			}
			set
			{
				SetAsDouble(value);
			}
		}

		[Browsable(false)]
		public int AsDate
		{
			get
			{
				return GetAsDate();
			}
			set
			{
				SetAsDate(value);
			}
		}

		[Browsable(false)]
		public int AsTime
		{
			get
			{
				return GetAsTime();
			}
			set
			{
				SetAsTime(value);
			}
		}

		[Browsable(false)]
		public Int64 AsTimeStamp
		{
			get
			{
				return GetAsTimeStamp();
			}
			set
			{
				SetAsTimeStamp(value);
			}
		}

		[Browsable(false)]
		public TDateTime AsDateTime
		{
			get
			{
				return GetAsDateTime();
			}
			set
			{
				SetAsDateTime(value);
			}
		}

		[Browsable(false)]
		public int AsYearMonthInterval
		{
			get
			{
				return GetAsYearMonthInterval();
			}
			set
			{
				SetAsYearMonthInterval(value);
			}
		}

		[Browsable(false)]
		public Int64 AsDayTimeInterval
		{
			get
			{
				return GetAsDayTimeInterval();
			}
			set
			{
				SetAsDayTimeInterval(value);
			}
		}

		[Browsable(false)]
		public Object AsVariant
		{
			get
			{
				return GetAsVariant();
			}
			set
			{
				SetAsVariant(value);
			}
		}

		/// <summary>
		/// Reading returns the raw flag from the subclass. Writing goes through SetAsNull, which
		/// writes the placeholder value.
		/// </summary>
		[Browsable(false)]
		public Boolean Null
		{
			get
			{
				return GetNull();
			}
			set
			{
				SetAsNull(value);
			}
		}

		/// <summary>
		/// DataType, SubType, Scale and Collation read the fields directly but write through the
		/// virtual Set* methods.
		/// </summary>
		[Browsable(false)]
		public int DataType
		{
			get
			{
				return FDataType;
			}
			set
			{
				SetDataType(value);
			}
		}

		[Browsable(false)]
		public int SubType
		{
			get
			{
				return FSubType;
			}
			set
			{
				SetSubType(value);
			}
		}

		/// <summary>
		/// Length and Size go straight to the subclass primitives.
		/// </summary>
		[Browsable(false)]
		public int Length
		{
			get
			{
				return GetLength();
			}
			set
			{
				SetLength(value);
			}
		}

		[Browsable(false)]
		public int Size
		{
			get
			{
				return GetSize();
			}
			set
			{
				SetSize(value);
			}
		}

		[Browsable(false)]
		public int Scale
		{
			get
			{
				return FScale;
			}
			set
			{
				SetScale(value);
			}
		}

		[Browsable(false)]
		public int Collation
		{
			get
			{
				return FCollation;
			}
			set
			{
				SetCollation(value);
			}
		}

		/// <summary>
		/// Re-expresses the value as a year-month interval under the given qualifier. An interval
		/// column is parsed with that qualifier and rebuilt. A bytes column returns the raw
		/// integer. A numeric source becomes months for ymMonth or years for ymYear; for example, 3
		/// with ymYear gives Years 3, Months 0. Any other qualifier, ymYearToMonth included, raises
		/// ConversionError for numeric sources. Compare calls this with its own FSubType.
		/// </summary>
		public int GetYearMonthInterval(int YearMonthIntervalType)
		{
			String Str = default;
			int Result = 0;

			TEDBParsedYearMonthInterval TempYMI;
			if (FDataType == dtYearMonthInterval) {
				TempYMI = edbdatetime.Units.edbdatetime.ParseYearMonthInterval(GetInteger(), YearMonthIntervalType);
				edbdatetime.Units.edbdatetime.MakeYearMonthInterval(TempYMI, ref Result);
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				GetString(ref Str);
				if (!edbstring.Units.edbstring.SQLStrToYearMonthInterval(Str, YearMonthIntervalType, ref Result)) {
					ConversionError(Str);
				}
			} else if (FDataType == dtBytes) {
				Result = GetInteger();
			} else {
				switch (FDataType) {
					case dtSmallInt:
					case dtInteger:
					case dtLargeInt:
					case dtDouble:
					case dtDecimal:
						if (YearMonthIntervalType == ymMonth) {
							TempYMI.Years = 0;
							TempYMI.Months = AsInteger;
							edbdatetime.Units.edbdatetime.MakeYearMonthInterval(TempYMI, ref Result);
						} else if (YearMonthIntervalType == ymYear) {
							TempYMI.Years = AsInteger;
							TempYMI.Months = 0;
							edbdatetime.Units.edbdatetime.MakeYearMonthInterval(TempYMI, ref Result);
						} else {
							ConversionError(AsString);
						}
						break;
					default:
						ConversionError(AsString);
						break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Works like GetYearMonthInterval for day-time qualifiers. A numeric source fills exactly
		/// one field: days through AsInteger, and hours, minutes, seconds or fractions through
		/// AsLargeInt. For example, 90 with dtMinute gives Minutes 90 and zero for the rest.
		/// Combined qualifiers such as dtDayToFraction raise ConversionError for numeric sources.
		/// </summary>
		public Int64 GetDayTimeInterval(int DayTimeIntervalType)
		{
			String Str = default;
			Int64 Result = 0L;

			TEDBParsedDayTimeInterval TempDTI;
			if (FDataType == dtDayTimeInterval) {
				TempDTI = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(GetLargeInt(), DayTimeIntervalType);
				edbdatetime.Units.edbdatetime.MakeDayTimeInterval(TempDTI, ref Result);
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				GetString(ref Str);
				if (!edbstring.Units.edbstring.SQLStrToDayTimeInterval(Str, DayTimeIntervalType, ref Result)) {
					ConversionError(Str);
				}
			} else if (FDataType == dtBytes) {
				Result = GetLargeInt();
			} else {
				switch (FDataType) {
					case dtSmallInt:
					case dtInteger:
					case dtLargeInt:
					case dtDouble:
					case dtDecimal:
						if (DayTimeIntervalType == dtDay)
						{
							TempDTI.Days = AsInteger;
							TempDTI.Hours = 0L;
							TempDTI.Minutes = 0L;
							TempDTI.Seconds = 0L;
							TempDTI.MSeconds = 0L;
							edbdatetime.Units.edbdatetime.MakeDayTimeInterval(TempDTI, ref Result);
						} else if (DayTimeIntervalType == dtHour) {
							TempDTI.Days = 0;
							TempDTI.Hours = AsLargeInt;
							TempDTI.Minutes = 0L;
							TempDTI.Seconds = 0L;
							TempDTI.MSeconds = 0L;
							edbdatetime.Units.edbdatetime.MakeDayTimeInterval(TempDTI, ref Result);
						} else if (DayTimeIntervalType == dtMinute) {
							TempDTI.Days = 0;
							TempDTI.Hours = 0L;
							TempDTI.Minutes = AsLargeInt;
							TempDTI.Seconds = 0L;
							TempDTI.MSeconds = 0L;
							edbdatetime.Units.edbdatetime.MakeDayTimeInterval(TempDTI, ref Result);
						} else if (DayTimeIntervalType == dtSecond) {
							TempDTI.Days = 0;
							TempDTI.Hours = 0L;
							TempDTI.Minutes = 0L;
							TempDTI.Seconds = AsLargeInt;
							TempDTI.MSeconds = 0L;
							edbdatetime.Units.edbdatetime.MakeDayTimeInterval(TempDTI, ref Result);
						} else if (DayTimeIntervalType == dtFraction) {
							TempDTI.Days = 0;
							TempDTI.Hours = 0L;
							TempDTI.Minutes = 0L;
							TempDTI.Seconds = 0L;
							TempDTI.MSeconds = AsLargeInt;
							edbdatetime.Units.edbdatetime.MakeDayTimeInterval(TempDTI, ref Result);
						} else {
							ConversionError(AsString);
						}
						break;
					default:
						ConversionError(AsString);
						break;
				}
			}
			return Result;
		}

		/// <summary>
		/// Interval and bytes columns store Value unchanged, and text is formatted with the given
		/// qualifier. A numeric column receives one field taken out by ParseYearMonthInterval,
		/// months or years, and stored through AsInteger, so the usual narrowing checks apply.
		/// </summary>
		public void SetYearMonthInterval(int Value, int YearMonthIntervalType)
		{
			Null = false;
			if (FDataType == dtYearMonthInterval) {
				SetInteger(Value);
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				SetString(edbstring.Units.edbstring.YearMonthIntervalToSQLStr(Value, YearMonthIntervalType));
			} else if (FDataType == dtBytes) {
				SetInteger(Value);
			} else {
				TEDBParsedYearMonthInterval TempYMI;
				switch (FDataType) {
					case dtSmallInt:
					case dtInteger:
					case dtLargeInt:
					case dtDouble:
					case dtDecimal:
						if (YearMonthIntervalType == ymMonth) {
							TempYMI = edbdatetime.Units.edbdatetime.ParseYearMonthInterval(Value, YearMonthIntervalType);
							AsInteger = TempYMI.Months;
						} else if (YearMonthIntervalType == ymYear) {
							TempYMI = edbdatetime.Units.edbdatetime.ParseYearMonthInterval(Value, YearMonthIntervalType);
							AsInteger = TempYMI.Years;
						} else {
							ConversionError(edbstring.Units.edbstring.YearMonthIntervalToSQLStr(Value, YearMonthIntervalType), true);
						}
						break;
					default:
						ConversionError(edbstring.Units.edbstring.YearMonthIntervalToSQLStr(Value, YearMonthIntervalType), true);
						break;
				}
			}
		}

		/// <summary>
		/// Counterpart of SetYearMonthInterval: a numeric column receives the single field chosen
		/// by the qualifier, days through AsInteger and the others through AsLargeInt.
		/// </summary>
		public void SetDayTimeInterval(Int64 Value, int DayTimeIntervalType)
		{
			Null = false;
			if (FDataType == dtDayTimeInterval) {
				SetLargeInt(Value);
			} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
				SetString(edbstring.Units.edbstring.DayTimeIntervalToSQLStr(Value, DayTimeIntervalType));
			} else if (FDataType == dtBytes) {
				SetLargeInt(Value);
			} else {
				TEDBParsedDayTimeInterval TempDTI;
				switch (FDataType) {
					case dtSmallInt:
					case dtInteger:
					case dtLargeInt:
					case dtDouble:
					case dtDecimal:
						if (DayTimeIntervalType == dtDay)
						{
							TempDTI = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
							AsInteger = TempDTI.Days;
						} else if (DayTimeIntervalType == dtHour) {
							TempDTI = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
							AsLargeInt = TempDTI.Hours;
						} else if (DayTimeIntervalType == dtMinute) {
							TempDTI = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
							AsLargeInt = TempDTI.Minutes;
						} else if (DayTimeIntervalType == dtSecond) {
							TempDTI = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
							AsLargeInt = TempDTI.Seconds;
						} else if (DayTimeIntervalType == dtFraction) {
							TempDTI = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
							AsLargeInt = TempDTI.MSeconds;
						} else {
							ConversionError(edbstring.Units.edbstring.DayTimeIntervalToSQLStr(Value, DayTimeIntervalType), true);
						}
						break;
					default:
						ConversionError(edbstring.Units.edbstring.DayTimeIntervalToSQLStr(Value, DayTimeIntervalType), true);
						break;
				}
			}
		}

		/// <summary>
		/// Copies a value into this one's existing type. It reads the source's raw primitive for
		/// the source type and passes it through this value's As* setter, which does the
		/// conversion. A binary blob source is copied by emptying this value's own GetBlob stream
		/// and loading the source stream into it, so the target must have blob storage. Interval
		/// sources use the source SubType as the qualifier. An unknown source type writes nothing.
		/// </summary>
		public virtual  void Assign(TEDBValue FromValue)
		{
			String Str = default;
			Byte[] Bytes = default;

			if (FromValue.Null) {
				Null = true;
			} else if (FromValue.DataType == dtString || (FromValue.DataType == dtBlob && FromValue.SubType == stText)) {
				FromValue.GetString(ref Str);
				AsString = Str;
			} else if (FromValue.DataType == dtBytes) {
				FromValue.GetBytes(ref Bytes);
				AsBytes = Bytes;
			} else if (FromValue.DataType == dtBlob && FromValue.SubType != stText) {
				Null = false;
				GetBlob().Size = 0;
				GetBlob().LoadFromStream(FromValue.GetBlob(), 0);
			} else {
				switch (FromValue.DataType) {
					case dtBoolean:
						AsBoolean = FromValue.GetBoolean();
						break;
					case dtSmallInt:
						AsSmallInt = FromValue.GetSmallInt();
						break;
					case dtInteger:
						AsInteger = FromValue.GetInteger();
						break;
					case dtLargeInt:
						AsLargeInt = FromValue.GetLargeInt();
						break;
					case dtDouble:
						AsDouble = FromValue.GetDouble();
						break;
					case dtDecimal:
						AsCurrency = FromValue.GetCurrency();
						break;
					case dtDate:
						AsDate = FromValue.GetInteger();
						break;
					case dtTime:
						AsTime = FromValue.GetInteger();
						break;
					case dtTimeStamp:
						AsTimeStamp = FromValue.GetLargeInt();
						break;
					case dtYearMonthInterval:
						SetYearMonthInterval(FromValue.GetInteger(), FromValue.SubType);
						break;
					case dtDayTimeInterval:
						SetDayTimeInterval(FromValue.GetLargeInt(), FromValue.SubType);
						break;
				}
			}
		}

		/// <summary>
		/// With AssignDataType true, the type metadata is copied first and the value is then copied
		/// raw, because both sides now share a type. Decimals are rounded again to the copied
		/// scale, and a blob hands the source's stream object to SetBlob with Count 0. With false,
		/// this is the plain Assign.
		/// </summary>
		public virtual  void Assign(TEDBValue FromValue, Boolean AssignDataType)
		{
			String Str = default;
			Byte[] Bytes = default;

			if (AssignDataType) {
				// The metadata must be set before Null and the value, because SetAsNull and the
				// branch below both switch on FDataType.
				DataType = FromValue.FDataType;
				SubType = FromValue.FSubType;
				Scale = FromValue.FScale;
				Collation = FromValue.FCollation;
				if (FromValue.Null) {
					Null = true;
				} else {
					Null = false;
					if (FDataType == dtString) {
						FromValue.GetString(ref Str);
						SetString(Str);
					} else if (FDataType == dtBytes) {
						FromValue.GetBytes(ref Bytes);
						SetBytes(Bytes);
					} else if (FDataType == dtBlob) {
						SetBlob(FromValue.GetBlob());
					} else {
						switch (FDataType) {
							case dtBoolean:
								SetBoolean(FromValue.GetBoolean());
								break;
							case dtSmallInt:
								SetSmallInt(FromValue.GetSmallInt());
								break;
							case dtInteger:
							case dtDate:
							case dtTime:
							case dtYearMonthInterval:
								SetInteger(FromValue.GetInteger());
								break;
							case dtLargeInt:
							case dtTimeStamp:
							case dtDayTimeInterval:
								SetLargeInt(FromValue.GetLargeInt());
								break;
							case dtDouble:
								SetDouble(FromValue.GetDouble());
								break;
							case dtDecimal:
								SetCurrency(edbmath.Units.edbmath.RoundCurr(FromValue.GetCurrency(), FScale));
								break;
						}
					}
				}
			} else {
				Assign(FromValue);
			}
		}

		/// <summary>
		/// Equality with NULL rules: both NULL are equal, one NULL is unequal. With the same type
		/// the raw primitives are compared. Otherwise the other value is converted to this value's
		/// type through its As* getters, which may throw. SmallInt and Integer are compared against
		/// AsLargeInt, so this SmallInt 5 against a LargeInt of 100000 gives false instead of
		/// RangeError.
		/// </summary>
		public Boolean Compare(TEDBValue ValueToCompare)
		{
			String Str1 = default, Str2 = default;
			Byte[] Bytes1 = default, Bytes2 = default;
			Boolean Result = default;

			Boolean NullThis = Null;
			Boolean NullValue = ValueToCompare.Null;

			if (NullThis && NullValue) {
				Result = true;
			} else if (!NullThis && NullValue) {
				Result = false;
			} else if (NullThis && !NullValue) {
				Result = false;
			} else {
				// Starts true; each branch below can only clear it.
				Result = true;
				if (FDataType == ValueToCompare.DataType) {
					if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
						GetString(ref Str1);
						ValueToCompare.GetString(ref Str2);
						Result = edbstring.Units.edbstring.CompareString(Str1, Str2) == 0;
					} else if (FDataType == dtBytes) {
						GetBytes(ref Bytes1);
						ValueToCompare.GetBytes(ref Bytes2);
						Result = edbcommon.Units.edbcommon.CompareBytes(Bytes1, Bytes2) == 0;
					} else if (FDataType == dtBlob && FSubType != stText) {
						// Binary blobs compare their streams' Memory byte by byte through
						// CompareBytes.
						Result = edbcommon.Units.edbcommon.CompareBytes(GetBlob().Memory, ValueToCompare.GetBlob().Memory) == 0;
					} else {
						int switchVariable = FDataType;
						switch (switchVariable) {
							case dtBoolean:
								if (GetBoolean() != ValueToCompare.GetBoolean()) {
									Result = false;
								}
								break;
							case dtSmallInt:
								if (GetSmallInt() != ValueToCompare.GetSmallInt()) {
									Result = false;
								}
								break;
							case dtInteger:
							case dtDate:
							case dtTime:
							case dtYearMonthInterval:
								if (GetInteger() != ValueToCompare.GetInteger()) {
									Result = false;
								}
								break;
							case dtLargeInt:
							case dtTimeStamp:
							case dtDayTimeInterval:
								if (GetLargeInt() != ValueToCompare.GetLargeInt()) {
									Result = false;
								}
								break;
							case dtDouble:
								if (GetDouble() != ValueToCompare.GetDouble()) {
									Result = false;
								}
								break;
							case dtDecimal:
								if (GetCurrency() != ValueToCompare.GetCurrency()) {
									Result = false;
								}
								break;
						}
					}
				} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
					GetString(ref Str1);
					Str2 = ValueToCompare.AsString;
					Result = edbstring.Units.edbstring.CompareString(Str1, Str2) == 0;
				} else if (FDataType == dtBytes) {
					GetBytes(ref Bytes1);
					Bytes2 = ValueToCompare.AsBytes;
					Result = edbcommon.Units.edbcommon.CompareBytes(Bytes1, Bytes2) == 0;
				} else if (FDataType == dtBlob && FSubType != stText) {
					Bytes2 = ValueToCompare.AsBytes;
					Result = edbcommon.Units.edbcommon.CompareBytes(GetBlob().Memory, Bytes2) == 0;
				} else {
					switch (FDataType) {
						case dtBoolean:
							if (GetBoolean() != ValueToCompare.AsBoolean) {
								Result = false;
							}
							break;
						case dtSmallInt:
							if (GetSmallInt() != ValueToCompare.AsLargeInt) {
								Result = false;
							}
							break;
						case dtInteger:
							if (GetInteger() != ValueToCompare.AsLargeInt) {
								Result = false;
							}
							break;
						case dtLargeInt:
							if (GetLargeInt() != ValueToCompare.AsLargeInt) {
								Result = false;
							}
							break;
						case dtDouble:
							if (GetDouble() != ValueToCompare.AsDouble) {
								Result = false;
							}
							break;
						case dtDecimal:
							if (GetCurrency() != ValueToCompare.AsCurrency) {
								Result = false;
							}
							break;
						case dtDate:
							if (GetInteger() != ValueToCompare.AsDate) {
								Result = false;
							}
							break;
						case dtTime:
							if (GetInteger() != ValueToCompare.AsTime) {
								Result = false;
							}
							break;
						case dtTimeStamp:
							if (GetLargeInt() != ValueToCompare.AsTimeStamp) {
								Result = false;
							}
							break;
						case dtYearMonthInterval:
							if (GetInteger() != ValueToCompare.GetYearMonthInterval(FSubType)) {
								Result = false;
							}
							break;
						case dtDayTimeInterval:
							if (GetLargeInt() != ValueToCompare.GetDayTimeInterval(FSubType)) {
								Result = false;
							}
							break;
					}
				}
			}
			return Result;
		}

		/// <summary>
		/// Ordering that returns -1, 0 or 1. A NULL value sorts before any non-NULL value, and two
		/// NULLs are equal. Collation, PartialLength and CaseInsensitive affect only the string
		/// paths, through CompareStrings. Boolean orders false before true. Values of different
		/// types are converted as in the equality Compare, and intervals are read with this value's
		/// FSubType.
		/// </summary>
		public int Compare(TEDBValue ValueToCompare, int PartialLength, Boolean CaseInsensitive, int CompareCollation)
		{
			String Str1 = default, Str2 = default;
			Byte[] Bytes1 = default, Bytes2 = default;
			int Result = default;

			Boolean NullThis = Null;
			Boolean NullValue = ValueToCompare.Null;

			if (NullThis && NullValue) {
				Result = 0;
			} else if (!NullThis && NullValue) {
				Result = 1;
			} else if (NullThis && !NullValue) {
				Result = -1;
			} else {
				Result = 0;
				if (FDataType == ValueToCompare.DataType) {
					if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
						GetString(ref Str1);
						ValueToCompare.GetString(ref Str2);
						Result = edbstring.Units.edbstring.CompareStrings(CompareCollation, Str1, Str2, PartialLength, CaseInsensitive);
					} else if (FDataType == dtBytes) {
						GetBytes(ref Bytes1);
						ValueToCompare.GetBytes(ref Bytes2);
						Result = edbcommon.Units.edbcommon.CompareBytes(Bytes1, Bytes2);
					} else if (FDataType == dtBlob && FSubType != stText) {
						Result = edbcommon.Units.edbcommon.CompareBytes(GetBlob().Memory, ValueToCompare.GetBlob().Memory);
					} else {
						int switchVariable = FDataType;
						switch (switchVariable) {
							case dtBoolean:
								if (GetBoolean() == ValueToCompare.GetBoolean()) {
									Result = 0;
								} else if (!GetBoolean() && ValueToCompare.GetBoolean()) {
									Result = -1;
								} else {
									Result = 1;
								}
								break;
							case dtSmallInt:
								if (GetSmallInt() == ValueToCompare.GetSmallInt()) {
									Result = 0;
								} else if (GetSmallInt() < ValueToCompare.GetSmallInt()) {
									Result = -1;
								} else {
									Result = 1;
								}
								break;
							case dtInteger:
							case dtDate:
							case dtTime:
							case dtYearMonthInterval:
								if (GetInteger() == ValueToCompare.GetInteger()) {
									Result = 0;
								} else if (GetInteger() < ValueToCompare.GetInteger()) {
									Result = -1;
								} else {
									Result = 1;
								}
								break;
							case dtLargeInt:
							case dtTimeStamp:
							case dtDayTimeInterval:
								if (GetLargeInt() == ValueToCompare.GetLargeInt()) {
									Result = 0;
								} else if (GetLargeInt() < ValueToCompare.GetLargeInt()) {
									Result = -1;
								} else {
									Result = 1;
								}
								break;
							case dtDouble:
								if (GetDouble() == ValueToCompare.GetDouble()) {
									Result = 0;
								} else if (GetDouble() < ValueToCompare.GetDouble()) {
									Result = -1;
								} else {
									Result = 1;
								}
								break;
							case dtDecimal:
								if (GetCurrency() == ValueToCompare.GetCurrency()) {
									Result = 0;
								} else if (GetCurrency() < ValueToCompare.GetCurrency()) {
									Result = -1;
								} else {
									Result = 1;
								}
								break;
						}
					}
				} else if (FDataType == dtString || (FDataType == dtBlob && FSubType == stText)) {
					GetString(ref Str1);
					Str2 = ValueToCompare.AsString;
					Result = edbstring.Units.edbstring.CompareStrings(CompareCollation, Str1, Str2, PartialLength, CaseInsensitive);
				} else if (FDataType == dtBytes) {
					GetBytes(ref Bytes1);
					Bytes2 = ValueToCompare.AsBytes;
					Result = edbcommon.Units.edbcommon.CompareBytes(Bytes1, Bytes2);
				} else if (FDataType == dtBlob && FSubType != stText) {
					Bytes2 = ValueToCompare.AsBytes;
					Result = edbcommon.Units.edbcommon.CompareBytes(GetBlob().Memory, Bytes2);
				} else {
					switch (FDataType) {
						case dtBoolean:
							if (GetBoolean() == ValueToCompare.AsBoolean) {
								Result = 0;
							} else if (!GetBoolean() && ValueToCompare.AsBoolean) {
								Result = -1;
							} else {
								Result = 1;
							}
							break;
						case dtSmallInt:
							if (GetSmallInt() == ValueToCompare.AsLargeInt) {
								Result = 0;
							} else if (GetSmallInt() < ValueToCompare.AsLargeInt) {
								Result = -1;
							} else {
								Result = 1;
							}
							break;
						case dtInteger:
							if (GetInteger() == ValueToCompare.AsLargeInt) {
								Result = 0;
							} else if (GetInteger() < ValueToCompare.AsLargeInt) {
								Result = -1;
							} else {
								Result = 1;
							}
							break;
						case dtLargeInt:
							if (GetLargeInt() == ValueToCompare.AsLargeInt) {
								Result = 0;
							} else if (GetLargeInt() < ValueToCompare.AsLargeInt) {
								Result = -1;
							} else {
								Result = 1;
							}
							break;
						case dtDouble:
							if (GetDouble() == ValueToCompare.AsDouble) {
								Result = 0;
							} else if (GetDouble() < ValueToCompare.AsDouble) {
								Result = -1;
							} else {
								Result = 1;
							}
							break;
						case dtDecimal:
							if (GetCurrency() == ValueToCompare.AsCurrency) {
								Result = 0;
							} else if (GetCurrency() < ValueToCompare.AsCurrency) {
								Result = -1;
							} else {
								Result = 1;
							}
							break;
						case dtDate:
							if (GetInteger() == ValueToCompare.AsDate) {
								Result = 0;
							} else if (GetInteger() < ValueToCompare.AsDate) {
								Result = -1;
							} else {
								Result = 1;
							}
							break;
						case dtTime:
							if (GetInteger() == ValueToCompare.AsTime) {
								Result = 0;
							} else if (GetInteger() < ValueToCompare.AsTime) {
								Result = -1;
							} else {
								Result = 1;
							}
							break;
						case dtTimeStamp:
							if (GetLargeInt() == ValueToCompare.AsTimeStamp) {
								Result = 0;
							} else if (GetLargeInt() < ValueToCompare.AsTimeStamp) {
								Result = -1;
							} else {
								Result = 1;
							}
							break;
						case dtYearMonthInterval:
							if (GetInteger() == ValueToCompare.GetYearMonthInterval(FSubType)) {
								Result = 0;
							} else if (GetInteger() < ValueToCompare.GetYearMonthInterval(FSubType)) {
								Result = -1;
							} else {
								Result = 1;
							}
							break;
						case dtDayTimeInterval:
							if (GetLargeInt() == ValueToCompare.GetDayTimeInterval(FSubType)) {
								Result = 0;
							} else if (GetLargeInt() < ValueToCompare.GetDayTimeInterval(FSubType)) {
								Result = -1;
							} else {
								Result = 1;
							}
							break;
					}
				}
			}
			return Result;
		}

		/// <summary>
		/// Writes the null flag and then, only when the value is not NULL, a payload in the column
		/// type's fixed form. The type itself is not written, so the value given to Load must have
		/// the same DataType set. Text blobs take the blob path here rather than the string one.
		/// </summary>
		public virtual  void Save(TEDBMemoryStream Stream)
		{
			String Str = default;
			Byte[] Bytes = default;

			Stream.WriteBoolean(Null);
			if (!Null) {
				if (FDataType == dtString) {
					GetString(ref Str);
					Stream.WriteString(Str, 0, false);
				} else if (FDataType == dtBytes) {
					GetBytes(ref Bytes);
					Stream.WriteBytes(Bytes, 0, false);
				} else if (FDataType == dtBlob) {
					// The blob size is written as an Int32 prefix, so Load can hand SetBlob the
					// exact byte count that follows.
					Stream.WriteInteger((int)GetBlob().Size);
					GetBlob().SaveToStream(Stream, 0);
				} else {
					switch (FDataType) {
						case dtBoolean:
							Stream.WriteBoolean(GetBoolean());
							break;
						case dtSmallInt:
							Stream.WriteSmallInt(GetSmallInt());
							break;
						case dtInteger:
						case dtDate:
						case dtTime:
						case dtYearMonthInterval:
							Stream.WriteInteger(GetInteger());
							break;
						case dtLargeInt:
						case dtTimeStamp:
						case dtDayTimeInterval:
							Stream.WriteLargeInt(GetLargeInt());
							break;
						case dtDouble:
							Stream.WriteDouble(GetDouble());
							break;
						case dtDecimal:
							Stream.WriteCurrency(GetCurrency());
							break;
					}
				}
			}
		}

		/// <summary>
		/// Mirrors Save in the same order. The flag is assigned through the Null property, so a
		/// NULL read also writes the type's placeholder value. A blob reads its Int32 length and
		/// then passes the stream, positioned after the prefix, to SetBlob with that count.
		/// Decimals are rounded to FScale again.
		/// </summary>
		public virtual  void Load(TEDBMemoryStream Stream)
		{
			int TempInt = default;
			String Str = default;
			Byte[] Bytes = default;

			Null = Stream.ReadBoolean();
			if (!Null)
			{
				if (FDataType == dtString) {
					Stream.ReadString(ref Str, false);
					SetString(Str);
				} else if (FDataType == dtBytes) {
					Stream.ReadBytes(ref Bytes, false);
					SetBytes(Bytes);
				} else if (FDataType == dtBlob) {
					TempInt = Stream.ReadInteger();
					SetBlob(Stream, TempInt);
				} else {
					switch (FDataType) {
						case dtBoolean:
							SetBoolean(Stream.ReadBoolean());
							break;
						case dtSmallInt:
							SetSmallInt(Stream.ReadSmallInt());
							break;
						case dtInteger:
						case dtDate:
						case dtTime:
						case dtYearMonthInterval:
							SetInteger(Stream.ReadInteger());
							break;
						case dtLargeInt:
						case dtTimeStamp:
						case dtDayTimeInterval:
							SetLargeInt(Stream.ReadLargeInt());
							break;
						case dtDouble:
							SetDouble(Stream.ReadDouble());
							break;
						case dtDecimal:
							SetCurrency(edbmath.Units.edbmath.RoundCurr(Stream.ReadCurrency(), FScale));
							break;
					}
				}
			}
			else
			{
				Null = true;
			}
		}
	}
}
