using Borland.Delphi;
using System;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
[global::Borland.Delphi.TUnitNameAttribute("Evberel.TelriTia.Data.Engine.edbvalue")]
public abstract class TEDBValue : IDisposable
{
  /// <summary>
  /// Set once by the constructor and exposed read-only through CharacterSet; no conversion in this
  /// class reads it.
  /// </summary>
  internal int FCharacterSet;
  /// <summary>
  /// Selector for every switch in the class. Codes 1 to 14 pick the storage primitive and
  /// conversion path. 0 is treated as holding nothing: Save and Assign write nothing, Clear leaves
  /// it, Compare returns 0 and GetAsVariant yields DBNull. Most getters raise ConversionError for
  /// any code they do not list.
  /// </summary>
  internal int FDataType;
  /// <summary>
  /// Refines FDataType. For type 3, 150 makes the value behave as text, and any other subtype as
  /// bytes. For type 2, 130 lets the raw bytes be read as a fixed-width number when Length matches.
  /// For types 1 and 2, 140 makes GetAsVariant return a Guid. For types 13 and 14 it names the
  /// interval field that the ordinal helpers read or write.
  /// </summary>
  internal int FSubType;
  /// <summary>
  /// Number of decimal places that currency values are rounded to through edbmath.RoundCurr or
  /// RoundFloat on the typed currency store paths, including Assign and Load.
  /// </summary>
  internal int FScale;
  /// <summary>
  /// Stored as given; SetCollation derives FCodePage from a copy of it with the locale flags
  /// cleared.
  /// </summary>
  internal int FCollation;
  /// <summary>
  /// Code page used by Save and Load to encode and decode type 1 strings.
  /// </summary>
  internal int FCodePage;
  /// <summary>
  /// Scratch buffers shared by the conversion methods, which fill them with GetString or GetBytes
  /// before parsing or comparing. Their contents after a call are not part of the value.
  /// </summary>
  internal string FString1;
  internal string FString2;
  internal byte[] FBytes1;
  internal byte[] FBytes2;
  /// <summary>
  /// Set by Dispose and read by nothing else here.
  /// </summary>
  protected internal bool Disposed_;
  /// <summary>
  /// Raw storage primitives that each subclass implements. They do no type checks or conversion, so
  /// each caller in this class chooses the primitive that fits FDataType (for example GetInteger
  /// for types 6, 10, 11 and 13, GetLargeInt for 7, 12 and 14).
  /// </summary>
  protected internal abstract bool GetNull();
  protected internal abstract void SetNull(bool Value);
  protected internal abstract int GetSize();
  protected internal abstract void SetSize(int Value);
  protected internal abstract int GetLength();
  protected internal abstract void SetLength(int Value);
  protected internal abstract TEDBMemoryStream GetBlob();
  /// <summary>
  /// Fills the caller's reference instead of returning, so most callers here pass a shared scratch
  /// field.
  /// </summary>
  protected internal abstract void GetString(ref string Value);
  protected internal abstract void GetBytes(ref byte[] Value);
  protected internal abstract bool GetBoolean();
  protected internal abstract short GetSmallInt();
  protected internal abstract int GetInteger();
  protected internal abstract long GetLargeInt();
  protected internal abstract Currency GetCurrency();
  protected internal abstract double GetDouble();
  protected internal abstract void SetString([global::System.Runtime.InteropServices.InAttribute] string Value);
  protected internal abstract void SetBytes([global::System.Runtime.InteropServices.InAttribute] byte[] Value);
  /// <summary>
  /// Load calls this with the source stream and a positive byte count, or with null when the stored
  /// length is zero or less; SetAsBlob passes a Count of 0.
  /// </summary>
  protected internal abstract void SetBlob(TEDBMemoryStream Value, [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(0)] int Count);
  protected internal abstract void SetBoolean(bool Value);
  protected internal abstract void SetSmallInt(short Value);
  protected internal abstract void SetInteger(int Value);
  protected internal abstract void SetLargeInt([global::System.Runtime.InteropServices.InAttribute] long Value);
  protected internal abstract void SetCurrency([global::System.Runtime.InteropServices.InAttribute] Currency Value);
  protected internal abstract void SetDouble([global::System.Runtime.InteropServices.InAttribute] double Value);

/// <summary>
///   <para>GetAsString calculates a textual representation of the value and passes it as a string.</para>
/// </summary>
  internal string GetAsString()
{
// Builds SQL-style text for the stored value with the edbstring formatters, choosing the formatter
// by FDataType.
string ustrcvalue;
ustrcvalue = "";

  switch (FDataType)
  {
    case 1:
      // Text types are returned as stored, without quoting or other formatting.
      GetString(ref ustrcvalue);
      break;
    case 2:
      // Binary content is read into the shared FBytes1 buffer and rendered with BinaryToSQLStr.
      GetBytes(ref FBytes1);
      ustrcvalue = edbstring.BinaryToSQLStr(FBytes1);
      break;
    case 3:
      // Type 3 with subtype 150 is read as text; every other subtype is rendered as binary.
      if (FSubType == 150)
      {
        GetString(ref ustrcvalue);
      }
      else
      {
        GetBytes(ref FBytes1);
        ustrcvalue = edbstring.BinaryToSQLStr(FBytes1);
      };
      break;
    case 4:
      ustrcvalue = edbstring.BooleanToSQLStr(GetBoolean());
      break;
    case 5:
      ustrcvalue = edbstring.IntToString((int)GetSmallInt());
      break;
    case 6:
      ustrcvalue = edbstring.IntToString(GetInteger());
      break;
    case 7:
      ustrcvalue = edbstring.IntToString(GetLargeInt());
      break;
    case 8:
      ustrcvalue = edbstring.FloatToSQLStr(GetDouble());
      break;
    case 9:
      ustrcvalue = edbstring.DecimalToSQLStr(GetCurrency(), 0);
      break;
    case 10:
      // Dates, times and timestamps are stored as integers and are only turned into text here.
      ustrcvalue = edbstring.DateToSQLStr(GetInteger());
      break;
    case 11:
      ustrcvalue = edbstring.TimeToSQLStr(GetInteger(), true);
      break;
    case 12:
      ustrcvalue = edbstring.TimeStampToSQLStr(GetLargeInt(), true);
      break;
    case 13:
      // Interval text depends on FSubType, which tells the formatter which interval fields to
      // show.
      ustrcvalue = edbstring.YearMonthIntervalToSQLStr(GetInteger(), FSubType);
      break;
    case 14:
      ustrcvalue = edbstring.DayTimeIntervalToSQLStr(GetLargeInt(), FSubType);
      break;
    default:
      // The error value is an empty string rather than AsString, because AsString calls this
      // method and would loop back into this same branch.
      ConversionError("", false);
      break;
  }

  return ustrcvalue;
}

/// <summary>
///   <para>GetAsBytes calculates a binary representation of the value and passes it as a byte[].</para>
/// </summary>
  internal byte[] GetAsBytes()
{
// Produces raw bytes. Types 1 to 3 return their stored bytes, and scalar types return their
// BitConverter image, which SetAsBytes reads back from index 0.
byte[] ubytescvalue;
ubytescvalue = new byte[0];

  switch (FDataType)
  {
    case 1:
    case 2:
    case 3:
      // Text, binary and blob types all return their stored bytes through GetBytes, with no text
      // encoding step here.
      GetBytes(ref ubytescvalue);
      break;
    case 4:
      // BitConverter uses the machine's byte order, so the bytes match what SetAsBytes expects on
      // the same platform. A boolean gives a 1-byte array.
      ubytescvalue = global::System.BitConverter.GetBytes(GetBoolean());
      break;
    case 5:
      ubytescvalue = global::System.BitConverter.GetBytes(GetSmallInt());
      break;
    case 6:
    case 10:
    case 11:
    case 13:
      // Integers, dates, times and year-month intervals share the 4-byte Int32 image.
      ubytescvalue = global::System.BitConverter.GetBytes(GetInteger());
      break;
    case 7:
    case 12:
    case 14:
      // Large integers, timestamps and day-time intervals share the 8-byte Int64 image.
      ubytescvalue = global::System.BitConverter.GetBytes(GetLargeInt());
      break;
    case 8:
      ubytescvalue = global::System.BitConverter.GetBytes(GetDouble());
      break;
    case 9:
      // Currency uses its own byte layout from Currency.ToBytes, which Currency.FromBytes in
      // SetAsBytes reverses.
      ubytescvalue = Currency.ToBytes(GetCurrency());
      break;
    default:
      // For a type code outside 1 to 14, AsString itself throws first through GetAsString's
      // default branch, so the error carries an empty value.
      ConversionError(AsString, false);
      break;
  }

  return ubytescvalue;
}

/// <summary>
///   <para>GetAsBlob calculates a blob representation of the value and passes it as a TEDBMemoryStream.</para>
/// </summary>
  internal TEDBMemoryStream GetAsBlob()
{
// Only type 3 exposes a stream; the text subtype 150 returns the same blob stream here.
TEDBMemoryStream ublobcvalue;
ublobcvalue = null;

  if (FDataType == 3)
  {
    // Returns the stream the subclass gives from GetBlob, not a copy, so AssignAndConvert can
    // resize and load into it.
    ublobcvalue = GetBlob();
  }
  else
  {
    ConversionError(AsString, false);
  };

  return ublobcvalue;
}

/// <summary>
///   <para>GetAsBoolean calculates a boolean representation of the value and passes it as a boolean.</para>
/// </summary>
  internal bool GetAsBoolean()
{
// Derives a boolean: numbers are true when non-zero, text is parsed with SQLStrToBoolean, and raw
// bytes are accepted only in one exact layout.
bool ubooleancvalue;
ubooleancvalue = false;

  switch (FDataType)
  {
    case 4:
      ubooleancvalue = GetBoolean();
      break;
    case 2:
      // Raw bytes are reinterpreted only when they were stored under subtype 130 and are exactly
      // one byte long, the size of the boolean image from GetAsBytes.
      if (FSubType == 130 
       && Length == 1)
      {
        ubooleancvalue = GetBoolean();
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 1:
      GetString(ref FString1);
      // SQLStrToBoolean reports failure by returning false, and then the unparsed text becomes the
      // error value.
      if (!edbstring.SQLStrToBoolean(FString1, ref ubooleancvalue))
      {
        ConversionError(FString1, false);
      };
      break;
    case 3:
      if (FSubType == 150)
      {
        GetString(ref FString1);
        if (!edbstring.SQLStrToBoolean(FString1, ref ubooleancvalue))
        {
          ConversionError(FString1, false);
        };
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 5:
      // Any non-zero number is true, so -5 gives true and 0 gives false.
      ubooleancvalue = GetSmallInt() != 0;
      break;
    case 6:
      ubooleancvalue = GetInteger() != 0;
      break;
    case 7:
      ubooleancvalue = GetLargeInt() != 0;
      break;
    case 8:
      // Compared with 0.0, so negative zero also gives false.
      ubooleancvalue = GetDouble() != 0.0;
      break;
    case 9:
      ubooleancvalue = GetCurrency() != (Currency)0;
      break;
    default:
      ConversionError(AsString, false);
      break;
  }

  return ubooleancvalue;
}

  /// <summary>
  /// Reads a single field from the stored year-month interval, chosen by FSubType: 2 gives the
  /// months part and 4 gives the years part. The integer getters use this to turn a single-field
  /// interval into a plain number.
  /// </summary>
  internal int GetOrdinalYearMonthInterval()
{
int ugetordinalyearmonthintervalresult;
int uordinal;
TEDBParsedYearMonthInterval uparts;
uordinal = 0;

    switch (FSubType)      
  {
    case 2:
      // The stored Int32 ordinal is split into parts using the value's own subtype.
      uparts = edbdatetime.ParseYearMonthInterval(GetInteger(), FSubType);
      uordinal = uparts.Months;
      break;
    case 4:
      uparts = edbdatetime.ParseYearMonthInterval(GetInteger(), FSubType);
      uordinal = uparts.Years;
      break;
    default:
      // Any other subtype raises ConversionError.
      ConversionError(AsString, false);
      break;
  }

  ugetordinalyearmonthintervalresult = uordinal;
  return ugetordinalyearmonthintervalresult;
}

  /// <summary>
  /// Same idea for day-time intervals: FSubType 128, 64, 32, 16 or 8 selects days, hours, minutes,
  /// seconds or milliseconds from the stored Int64 ordinal.
  /// </summary>
  internal long GetOrdinalDayTimeInterval()
{
long ugetordinaldaytimeintervalresult;
long uordinal;
TEDBParsedDayTimeInterval uparts;
uordinal = 0;

  switch (FSubType)      
  {
    case 128:
      uparts = edbdatetime.ParseDayTimeInterval(GetLargeInt(), FSubType);
      uordinal = uparts.Days;
      break;
    case 64:
      uparts = edbdatetime.ParseDayTimeInterval(GetLargeInt(), FSubType);
      uordinal = uparts.Hours;
      break;
    case 32:
      uparts = edbdatetime.ParseDayTimeInterval(GetLargeInt(), FSubType);
      uordinal = uparts.Minutes;
      break;
    case 16:
      uparts = edbdatetime.ParseDayTimeInterval(GetLargeInt(), FSubType);
      uordinal = uparts.Seconds;
      break;
    case 8:
      uparts = edbdatetime.ParseDayTimeInterval(GetLargeInt(), FSubType);
      // Any subtype outside these five raises ConversionError.
      uordinal = uparts.MSeconds;
      break;
    default:
      ConversionError(AsString, false);
      break;
  }

  ugetordinaldaytimeintervalresult = uordinal;
  return ugetordinaldaytimeintervalresult;
}

/// <summary>
///   <para>GetAsSmallInt calculates a small integer representation of the value and passes it as a short.</para>
/// </summary>
  internal short GetAsSmallInt()
{
// Each source is first widened to Int64 where needed and then checked against -32768..32767 before
// narrowing, so an out-of-range value raises RangeError instead of wrapping.
short usmallintcvalue;
long ulargeint;
usmallintcvalue = 0;
ulargeint = 0;

  switch (FDataType)
  {
    case 5:
      usmallintcvalue = GetSmallInt();
      break;
    case 2:
      if (FSubType == 130 
       && Length == 2)
      {
        usmallintcvalue = GetSmallInt();
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 1:
      GetString(ref FString1);
      // Text is parsed as Int64 first so that "40000" parses and then fails the range check with
      // RangeError, rather than failing as a conversion.
      if (!edbstring.SQLStrToLargeInt(FString1, ref ulargeint))
      {
        ConversionError(FString1, false);
      };
      // ConversionError throws, so the range check only ever sees a successfully parsed number.
      if (ulargeint < -32768)
      {
        RangeError(FString1, false);
      }
      else if (ulargeint > 32767)
      {
        RangeError(FString1, false);
      }
      else
      {
        usmallintcvalue = (short)(ulargeint);
      };
      break;
    case 3:
      if (FSubType == 150)
      {
        GetString(ref FString1);
        if (!edbstring.SQLStrToLargeInt(FString1, ref ulargeint))
        {
          ConversionError(FString1, false);
        };
        if (ulargeint < -32768)
        {
          RangeError(FString1, false);
        }
        else if (ulargeint > 32767)
        {
          RangeError(FString1, false);
        }
        else
        {
          usmallintcvalue = (short)(ulargeint);
        };
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 4:
      // A boolean maps to 1 or 0.
      if (GetBoolean())
      {
        usmallintcvalue = 1;
      }
      else
      {
        usmallintcvalue = 0;
      };
      break;
    case 6:
      // GetInteger is read again for each comparison and for the cast, so the subclass primitive
      // runs up to three times.
      if (GetInteger() < -32768)
      {
        RangeError(AsString, false);
      }
      else if (GetInteger() > 32767)
      {
        RangeError(AsString, false);
      }
      else
      {
        usmallintcvalue = (short)(GetInteger());
      };
      break;
    case 7:
      if (GetLargeInt() < -32768)
      {
        RangeError(AsString, false);
      }
      else if (GetLargeInt() > 32767)
      {
        RangeError(AsString, false);
      }
      else
      {
        usmallintcvalue = (short)(GetLargeInt());
      };
      break;
    case 8:
      // The double becomes an Int64 through System.apv before the range check.
      ulargeint = global::Borland.Delphi.Units.System.apv(GetDouble());
      if (ulargeint < -32768)
      {
        RangeError(AsString, false);
      }
      else if (ulargeint > 32767)
      {
        RangeError(AsString, false);
      }
      else
      {
        usmallintcvalue = (short)(ulargeint);
      };
      break;
    case 9:
      // Currency is truncated to a whole number first, so 12.75 is checked and stored as 12.
      ulargeint = Currency.op_Trunc(GetCurrency());
      if (ulargeint < -32768)
      {
        RangeError(AsString, false);
      }
      else if (ulargeint > 32767)
      {
        RangeError(AsString, false);
      }
      else
      {
        usmallintcvalue = (short)(ulargeint);
      };
      break;
    case 13:
      // A year-month interval contributes only the single field its subtype selects, through
      // GetOrdinalYearMonthInterval.
      ulargeint = GetOrdinalYearMonthInterval();
      if (ulargeint < -32768)
      {
        RangeError(AsString, false);
      }
      else if (ulargeint > 32767)
      {
        RangeError(AsString, false);
      }
      else
      {
        usmallintcvalue = (short)(ulargeint);
      };
      break;
    case 14:
      // A day-time interval contributes the single field its subtype selects;
      // GetOrdinalDayTimeInterval returns Int64, so the same range check applies.
      ulargeint = GetOrdinalDayTimeInterval();
      if (ulargeint < -32768)
      {
        RangeError(AsString, false);
      }
      else if (ulargeint > 32767)
      {
        RangeError(AsString, false);
      }
      else
      {
        usmallintcvalue = (short)(ulargeint);
      };
      break;
    default:
      ConversionError(AsString, false);
      break;
  }

  return usmallintcvalue;
}

/// <summary>
///   <para>GetAsInteger calculates an integer representation of the value and passes it as an int.</para>
/// </summary>
  internal int GetAsInteger()
{
// Same pattern as GetAsSmallInt with the Int32 range -2147483648..2147483647.
int uintegercvalue;
long ulargeint;
uintegercvalue = 0;
ulargeint = 0;

  switch (FDataType)
  {
    case 6:
    case 10:
    case 11:
      // Dates and times are stored as Int32 and come back unchanged as their ordinal numbers.
      uintegercvalue = GetInteger();
      break;
    case 2:
      if (FSubType == 130 
       && Length == 4)
      {
        uintegercvalue = GetInteger();
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 1:
      GetString(ref FString1);
      if (!edbstring.SQLStrToLargeInt(FString1, ref ulargeint))
      {
        ConversionError(FString1, false);
      };
      // Parsed as Int64 so a value such as "3000000000" is a RangeError rather than a parse
      // failure.
      if (ulargeint < -2147483648L)
      {
        RangeError(FString1, false);
      }
      else if (ulargeint > 2147483647L)
      {
        RangeError(FString1, false);
      }
      else
      {
        uintegercvalue = (int)(ulargeint);
      };
      break;
    case 3:
      if (FSubType == 150)
      {
        GetString(ref FString1);
        if (!edbstring.SQLStrToLargeInt(FString1, ref ulargeint))
        {
          ConversionError(FString1, false);
        };
        if (ulargeint < -2147483648L)
        {
          RangeError(FString1, false);
        }
        else if (ulargeint > 2147483647L)
        {
          RangeError(FString1, false);
        }
        else
        {
          uintegercvalue = (int)(ulargeint);
        };
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 4:
      if (GetBoolean())
      {
        uintegercvalue = 1;
      }
      else
      {
        uintegercvalue = 0;
      };
      break;
    case 5:
      // A small integer always fits, so no range check is needed.
      uintegercvalue = GetSmallInt();
      break;
    case 7:
      if (GetLargeInt() < -2147483648L)
      {
        RangeError(AsString, false);
      }
      else if (GetLargeInt() > 2147483647L)
      {
        RangeError(AsString, false);
      }
      else
      {
        uintegercvalue = (int)(GetLargeInt());
      };
      break;
    case 8:
      ulargeint = global::Borland.Delphi.Units.System.apv(GetDouble());
      if (ulargeint < -2147483648L)
      {
        RangeError(AsString, false);
      }
      else if (ulargeint > 2147483647L)
      {
        RangeError(AsString, false);
      }
      else
      {
        uintegercvalue = (int)(ulargeint);
      };
      break;
    case 9:
      ulargeint = Currency.op_Trunc(GetCurrency());
      if (ulargeint < -2147483648L)
      {
        RangeError(AsString, false);
      }
      else if (ulargeint > 2147483647L)
      {
        RangeError(AsString, false);
      }
      else
      {
        uintegercvalue = (int)(ulargeint);
      };
      break;
    case 13:
      // The year-month ordinal helper already returns an int, so no range check is done here.
      uintegercvalue = GetOrdinalYearMonthInterval();
      break;
    case 14:
      ulargeint = GetOrdinalDayTimeInterval();
      if (ulargeint < -2147483648L)
      {
        RangeError(AsString, false);
      }
      else if (ulargeint > 2147483647L)
      {
        RangeError(AsString, false);
      }
      else
      {
        uintegercvalue = (int)(ulargeint);
      };
      break;
    default:
      ConversionError(AsString, false);
      break;
  }

  return uintegercvalue;
}

/// <summary>
///   <para>GetAsLargeInt calculates a large integer representation of the value and passes it as a Int64.</para>
/// </summary>
  internal long GetAsLargeInt()
{
// Int64 is the widest integer form, so apart from the parsing paths no range checks are needed.
long ulargeintcvalue;
ulargeintcvalue = 0;

  switch (FDataType)
  {
    case 7:
    case 12:
      // Large integers and timestamps are stored as Int64 and returned as is; a timestamp comes
      // back as its ordinal.
      ulargeintcvalue = GetLargeInt();
      break;
    case 2:
      if (FSubType == 130 
       && Length == 8)
      {
        ulargeintcvalue = GetLargeInt();
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 1:
      GetString(ref FString1);
      if (!edbstring.SQLStrToLargeInt(FString1, ref ulargeintcvalue))
      {
        ConversionError(FString1, false);
      };
      break;
    case 3:
      if (FSubType == 150)
      {
        GetString(ref FString1);
        if (!edbstring.SQLStrToLargeInt(FString1, ref ulargeintcvalue))
        {
          ConversionError(FString1, false);
        };
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 4:
      if (GetBoolean())
      {
        ulargeintcvalue = 1;
      }
      else
      {
        ulargeintcvalue = 0;
      };
      break;
    case 5:
      ulargeintcvalue = GetSmallInt();
      break;
    case 6:
      ulargeintcvalue = GetInteger();
      break;
    case 8:
      // The double becomes an Int64 through System.apv with no range check here.
      ulargeintcvalue = global::Borland.Delphi.Units.System.apv(GetDouble());
      break;
    case 9:
      // Currency is truncated to its whole part.
      ulargeintcvalue = Currency.op_Trunc(GetCurrency());
      break;
    case 13:
      ulargeintcvalue = GetOrdinalYearMonthInterval();
      break;
    case 14:
      ulargeintcvalue = GetOrdinalDayTimeInterval();
      break;
    default:
      ConversionError(AsString, false);
      break;
  }

  return ulargeintcvalue;
}

/// <summary>
///   <para>GetAsCurrency calculates a currency representation of the value and passes it as a Currency structure.</para>
/// </summary>
  internal Currency GetAsCurrency()
{
// Builds a Currency from numeric, boolean or text sources. Dates, times and intervals are not
// converted and raise ConversionError.
Currency ucurrencycvalue;
ucurrencycvalue = (Currency)0;

  switch (FDataType)
  {
    case 9:
      ucurrencycvalue = GetCurrency();
      break;
    case 2:
      if (FSubType == 130 
       && Length == global::System.Runtime.InteropServices.Marshal.SizeOf(typeof(Currency)))
      {
        ucurrencycvalue = GetCurrency();
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 1:
      GetString(ref FString1);
      // Text is parsed with SQLStrToDecimal. No rounding to FScale happens on read; that is done
      // only when a value is stored.
      if (!edbstring.SQLStrToDecimal(FString1, ref ucurrencycvalue))
      {
        ConversionError(FString1, false);
      };
      break;
    case 3:
      if (FSubType == 150)
      {
        GetString(ref FString1);
        if (!edbstring.SQLStrToDecimal(FString1, ref ucurrencycvalue))
        {
          ConversionError(FString1, false);
        };
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 4:
      if (GetBoolean())
      {
        ucurrencycvalue = (Currency)1;
      }
      else
      {
        ucurrencycvalue = (Currency)0;
      };
      break;
    case 5:
      // The Int16 is widened to int first and then converted to Currency.
      ucurrencycvalue = (Currency)(int)GetSmallInt();
      break;
    case 6:
      ucurrencycvalue = (Currency)GetInteger();
      break;
    case 7:
      ucurrencycvalue = (Currency)GetLargeInt();
      break;
    case 8:
      ucurrencycvalue = (Currency)GetDouble();
      break;
    default:
      ConversionError(AsString, false);
      break;
  }

  return ucurrencycvalue;
}

/// <summary>
///   <para>GetAsDouble calculates a double representation of the value and passes it as a double.</para>
/// </summary>
  internal double GetAsDouble()
{
// Builds a double from numeric, boolean or text sources; date, time and interval types raise
// ConversionError.
double udoublecvalue;
long ulargeint;
Currency ucurrency;
udoublecvalue = 0;
switch (FDataType)
  {
    case 1:
      GetString(ref FString1);
      if (!edbstring.SQLStrToFloat(FString1, ref udoublecvalue))
      {
        ConversionError(FString1, false);
      };
      break;
    case 2:
      if (FSubType == 130 
       && Length == 8)
      {
        udoublecvalue = GetDouble();
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 3:
      if (FSubType == 150)
      {
        GetString(ref FString1);
        if (!edbstring.SQLStrToFloat(FString1, ref udoublecvalue))
        {
          ConversionError(FString1, false);
        };
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 4:
      if (GetBoolean())
      {
        udoublecvalue = 1;
      }
      else
      {
        udoublecvalue = 0;
      };
      break;
    case 5:
      udoublecvalue = GetSmallInt();
      break;
    case 6:
      udoublecvalue = GetInteger();
      break;
    case 7:
      // The Int64 is read into a local and assigned to the double in the guard below.
      ulargeint = GetLargeInt();
      if (Double.IsInfinity(udoublecvalue = ulargeint) || Double.IsNaN(udoublecvalue)) throw new OverflowException();
      break;
    case 8:
      udoublecvalue = GetDouble();
      break;
    case 9:
      ucurrency = GetCurrency();
      // Currency is converted to double with an explicit cast.
      udoublecvalue = (double)ucurrency;
      break;
    default:
      ConversionError(AsString, false);
      break;
  }
return udoublecvalue;
}

/// <summary>
///   <para>GetAsDate calculates a date representation of the value and passes it as an int.</para>
/// </summary>
  internal int GetAsDate()
{
// Returns a date as the engine's Int32 date ordinal, from a stored date, an Int32 image in raw
// bytes, SQL text, or the date part of a timestamp.
int udatecvalue;
udatecvalue = 0;

  switch (FDataType)
  {
    case 10:
      udatecvalue = GetInteger();
      break;
    case 2:
      if (FSubType == 130 
       && Length == 4)
      {
        udatecvalue = GetInteger();
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 1:
      GetString(ref FString1);
      if (!edbstring.SQLStrToDate(FString1, ref udatecvalue))
      {
        ConversionError(FString1, false);
      };
      break;
    case 3:
      if (FSubType == 150)
      {
        GetString(ref FString1);
        if (!edbstring.SQLStrToDate(FString1, ref udatecvalue))
        {
          ConversionError(FString1, false);
        };
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 12:
      // For a timestamp, only the date part is kept; the time of day is dropped.
      udatecvalue = edbdatetime.DateFromTimeStamp(GetLargeInt());
      break;
    default:
      ConversionError(AsString, false);
      break;
  }

  return udatecvalue;
}

/// <summary>
///   <para>GetAsTime calculates a time representation of the value and passes it as an int.</para>
/// </summary>
  internal int GetAsTime()
{
// Returns a time as the engine's Int32 time ordinal, from a stored time, an Int32 image in raw
// bytes, SQL text, or the time part of a timestamp.
int utimecvalue;
utimecvalue = 0;

  switch (FDataType)
  {
    case 11:
      utimecvalue = GetInteger();
      break;
    case 2:
      if (FSubType == 130 
       && Length == 4)
      {
        utimecvalue = GetInteger();
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 1:
      GetString(ref FString1);
      if (!edbstring.SQLStrToTime(FString1, ref utimecvalue))
      {
        ConversionError(FString1, false);
      };
      break;
    case 3:
      if (FSubType == 150)
      {
        GetString(ref FString1);
        if (!edbstring.SQLStrToTime(FString1, ref utimecvalue))
        {
          ConversionError(FString1, false);
        };
      }
      else
      {
        ConversionError(AsString, false);
      }
      break;
    case 12:
      // For a timestamp, only the time of day is kept; the date is dropped.
      utimecvalue = edbdatetime.TimeFromTimeStamp(GetLargeInt());
      break;
    default:
      ConversionError(AsString, false);
      break;
  }

  return utimecvalue;
}

/// <summary>
///   <para>GetAsTimeStamp calculates a timestamp representation of the value and passes it as a Int64.</para>
/// </summary>
  internal long GetAsTimeStamp()
{
// Returns the Int64 timestamp ordinal, built from a stored timestamp, raw bytes, SQL text or a
// date.
long utimestampcvalue;
utimestampcvalue = 0;

  switch (FDataType)
  {
    case 12:
      utimestampcvalue = GetLargeInt();
      break;
    case 2:
      if (FSubType == 130
       && Length == 8)
      {
        utimestampcvalue = GetLargeInt();
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 1:
      GetString(ref FString1);
      if (!edbstring.SQLStrToTimeStamp(FString1, ref utimestampcvalue))
      {
        ConversionError(FString1, false);
      };
      break;
    case 3:
      if (FSubType == 150)
      {
        GetString(ref FString1);
        if (!edbstring.SQLStrToTimeStamp(FString1, ref utimestampcvalue))
        {
          ConversionError(FString1, false);
        };
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 10:
      // A date is promoted to a full timestamp through DateToTimeStamp.
      utimestampcvalue = edbdatetime.DateToTimeStamp(GetInteger(), false);
      break;
    case 11:
      utimestampcvalue = GetInteger();
      break;
    default:
      ConversionError(AsString, false);
      break;
  }

  return utimestampcvalue;
}

/// <summary>
///   <para>GetAsDateTime calculates a datetime representation of the value and passes it as a DateTime structure.</para>
/// </summary>
  internal TDateTime GetAsDateTime()
{
// Converts to the native TDateTime. Timestamps and timestamp text go through
// TimeStampToNativeDateTime, and dates and times use their own native converters.
TDateTime udatetimecvalue;
long utimestamp;
udatetimecvalue = (TDateTime)0;
utimestamp = 0;

  switch (FDataType)
  {
    case 12:
      udatetimecvalue = edbdatetime.TimeStampToNativeDateTime(GetLargeInt());
      break;
    case 2:
      if (FSubType == 130 
       && Length == 8)
      {
        udatetimecvalue = edbdatetime.TimeStampToNativeDateTime(GetLargeInt());
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 1:
      GetString(ref FString1);
      // The text is parsed as a timestamp first; if it does not parse, ConversionError throws
      // before the native conversion runs.
      if (!edbstring.SQLStrToTimeStamp(FString1, ref utimestamp))
      {
        ConversionError(FString1, false);
      };
      udatetimecvalue = edbdatetime.TimeStampToNativeDateTime(utimestamp);
      break;
    case 3:
      if (FSubType == 150)
      {
        GetString(ref FString1);
        if (!edbstring.SQLStrToTimeStamp(FString1, ref utimestamp))
        {
          ConversionError(FString1, false);
        };
        udatetimecvalue = edbdatetime.TimeStampToNativeDateTime(utimestamp);
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 10:
      // A date becomes a native value holding only the date.
      udatetimecvalue = edbdatetime.DateToNativeDate(GetInteger());
      break;
    case 11:
      // A time becomes a native value holding only the time of day.
      udatetimecvalue = edbdatetime.TimeToNativeTime(GetInteger());
      break;
    default:
      ConversionError(AsString, false);
      break;
  }

  return udatetimecvalue;
}

/// <summary>
///   <para>GetAsYearMonthInterval calculates a yearmonth interval representation of the value and passes it as an int, which contains the interval‘s ordinal value.</para>
/// </summary>
  internal int GetAsYearMonthInterval()
{
// Returns the Int32 year-month interval ordinal. A stored interval is returned unchanged and text
// is parsed with a fixed interval type code.
int uyearmonthintervalcvalue;
uyearmonthintervalcvalue = 0;

  switch (FDataType)
  {
    case 13:
      uyearmonthintervalcvalue = GetInteger();
      break;
    case 2:
      if (FSubType == 130 
       && Length == 4)
      {
        // Raw bytes must have been stored under subtype 130 with exactly four bytes.
        uyearmonthintervalcvalue = GetInteger();
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 1:
      GetString(ref FString1);
      if (!edbstring.SQLStrToYearMonthInterval(FString1, 6, ref uyearmonthintervalcvalue))
      {
        ConversionError(FString1, false);
      };
      break;
    case 3:
      if (FSubType == 150)
      {
        GetString(ref FString1);
        if (!edbstring.SQLStrToYearMonthInterval(FString1, 6, ref uyearmonthintervalcvalue))
        {
          ConversionError(FString1, false);
        };
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 5:
    case 6:
    case 7:
    case 8:
    case 9:
      // A number is read through AsInteger as a count of months, with years set to 0, and
      // MakeYearMonthInterval builds the ordinal. For example 30 becomes an interval of 0 years
      // and 30 months. AsInteger can raise RangeError first, such as for a double beyond the Int32
      // range.
      TEDBParsedYearMonthInterval uparts = new TEDBParsedYearMonthInterval(); uparts.Years = 0; uparts.Months = AsInteger;
      edbdatetime.MakeYearMonthInterval(uparts, ref uyearmonthintervalcvalue);
      break;
    default:
      ConversionError(AsString, false);
      break;
  }

  return uyearmonthintervalcvalue;
}

/// <summary>
///   <para>GetAsDayTimeInterval calculates a daytime interval representation of the value and passes it as a Int64, which contains the daytime interval's ordinal value.</para>
/// </summary>
  internal long GetAsDayTimeInterval()
{
// Returns the Int64 day-time interval ordinal. A stored interval is returned unchanged and text is
// parsed with a fixed interval type code.
long udaytimeintervalcvalue;
udaytimeintervalcvalue = 0;

  switch (FDataType)
  {
    case 14:
      udaytimeintervalcvalue = GetLargeInt();
      break;
    case 2:
      if (FSubType == 130
       && Length == 8)
      {
        // Raw bytes must have been stored under subtype 130 with exactly eight bytes.
        udaytimeintervalcvalue = GetLargeInt();
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 1:
      GetString(ref FString1);
      if (!edbstring.SQLStrToDayTimeInterval(FString1, 248, ref udaytimeintervalcvalue))
      {
        ConversionError(FString1, false);
      };
      break;
    case 3:
      if (FSubType == 150)
      {
        GetString(ref FString1);
        if (!edbstring.SQLStrToDayTimeInterval(FString1, 248, ref udaytimeintervalcvalue))
        {
          ConversionError(FString1, false);
        };
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 5:
    case 6:
    case 7:
    case 8:
    case 9:
      // A number is read through AsInteger as a count of days, with every smaller field set to 0,
      // before MakeDayTimeInterval builds the ordinal.
      TEDBParsedDayTimeInterval uparts = new TEDBParsedDayTimeInterval(); uparts.Days = AsInteger; uparts.Hours = 0; uparts.Minutes = 0; uparts.Seconds = 0; uparts.MSeconds = 0;
      edbdatetime.MakeDayTimeInterval(uparts, ref udaytimeintervalcvalue);
      break;
    default:
      ConversionError(AsString, false);
      break;
  }

  return udaytimeintervalcvalue;
}

/// <summary>
///   <para>GetAsVariant calculates a variant representation of the value and passes it as an object.</para>
/// </summary>
  internal object GetAsVariant()
{
// Boxes the value as a CLR object. Null and type 0 give DBNull, and each other type goes through
// its As* getter.
object uobjectcvalue;
if (Null)
{
  // The null check comes first, so a null value never reaches the typed getters.
  uobjectcvalue = global::System.Convert.DBNull;
}
else
{
  switch (FDataType)
  {
    case 0:
      uobjectcvalue = global::System.Convert.DBNull;
      break;
    case 1:
      if (FSubType == 140) 
      {
        // Subtype 140 text is parsed by the Guid(string) constructor, which throws FormatException
        // if the text is not in a Guid format.
        uobjectcvalue = new global::System.Guid(AsString);
      }
      else
      {
        uobjectcvalue = AsString;
      };
      break;
    case 2:
      if (FSubType == 140) 
      {
        // Subtype 140 bytes go to Guid(byte[]), which throws ArgumentException unless the array is
        // exactly 16 bytes long.
        uobjectcvalue = new global::System.Guid(AsBytes);
      }
      else
      {
        uobjectcvalue = AsBytes;
      };
      break;
    case 3:
      if (FSubType == 150)
        uobjectcvalue = AsString;
      else
        uobjectcvalue = AsBytes;
      break;
    case 4:
      uobjectcvalue = AsBoolean;
      break;
    case 5:
      uobjectcvalue = AsSmallInt;
      break;
    case 6:
      uobjectcvalue = AsInteger;
      break;
    case 7:
      uobjectcvalue = AsLargeInt;
      break;
    case 8:
      uobjectcvalue = AsDouble;
      break;
    case 9:
      // Currency is returned as a CLR decimal.
      uobjectcvalue = (decimal)(AsCurrency);
      break;
    case 10:
    case 11:
    case 12:
      // Dates, times and timestamps all come back as DateTime through GetAsDateTime, so a time
      // alone becomes a DateTime holding only the time of day.
      uobjectcvalue = (DateTime)(AsDateTime);
      break;
    case 13:
      // Intervals come back as their raw ordinals, Int32 for year-month and Int64 for day-time.
      uobjectcvalue = AsYearMonthInterval;
      break;
    case 14:
      uobjectcvalue = AsDayTimeInterval;
      break;
    default:
      uobjectcvalue = global::System.Convert.DBNull;
      break;
  }
};
return uobjectcvalue;
}

/// <summary>
///   <para>SetAsNull sets the null status of the value.</para>
/// </summary>
  internal void SetAsNull(bool Value)
{
// Acts only when the null state really changes, so setting the same state twice stores nothing.
if (Value != Null)
{
  if (Value)
  {
    // The stored data is reset to its type's empty value before the flag is raised, so a null
    // value does not keep its earlier payload.
    Clear();
  };
  SetNull(Value);
}
}

/// <summary>
///   <para>SetAsString sets the value from a string representation.</para>
/// </summary>
  internal void SetAsString([global::System.Runtime.InteropServices.InAttribute] string Value)
{
// The null flag is cleared before the text is parsed, so if ConversionError or RangeError throws
// below, the value is already marked non-null with its earlier contents.
SetNull(false);
bool ubool = false;
long ulintvalue = 0;
double udvalue = 0;
Currency ucurvalue = default(Currency);
int udtvalue = 0;
int utmvalue = 0;
long utsvalue = 0;
int uservalue = 0;
long udtsvalue = 0;

switch (FDataType)
{
   case 1:
     // Text types store the string as given, without parsing.
     SetString(Value);
     break;
   case 2:
     // Binary targets expect the SQL binary text form, which SQLStrToBinary decodes into FBytes1
     // before storing.
     if (!edbstring.SQLStrToBinary(Value, ref FBytes1))
     {
       ConversionError(Value, true);
     };
     SetBytes(FBytes1);
     break;
   case 3:
     if (FSubType == 150)
     {
       SetString(Value);
     }
     else
     {
       if (!edbstring.SQLStrToBinary(Value, ref FBytes1))
       {
         ConversionError(Value, true);
       };
       SetBytes(FBytes1);
     }
     break;
   case 4:
     if (!edbstring.SQLStrToBoolean(Value, ref ubool))
     {
       ConversionError(Value, true);
     };
     SetBoolean(ubool);
     break;
   case 5:
     if (!edbstring.SQLStrToLargeInt(Value, ref ulintvalue))
     {
       ConversionError(Value, true);
     };
     // The text is parsed as Int64 and narrowed only after the Int16 range check passes.
     if (ulintvalue < -32768)
     {
       RangeError(AsString, false);
     }
     else if (ulintvalue > 32767)
     {
       RangeError(AsString, false);
     }
     else
     {
       SetSmallInt((short)(ulintvalue));
     };
     break;
   case 6:
     if (!edbstring.SQLStrToLargeInt(Value, ref ulintvalue))
     {
       ConversionError(Value, true);
     };
     if (ulintvalue < -2147483648L)
     {
       RangeError(AsString, false);
     }
     else if (ulintvalue > 2147483647L)
     {
       RangeError(AsString, false);
     }
     else
     {
       SetInteger((int)(ulintvalue));
     };
     break;
   case 7:
     if (!edbstring.SQLStrToLargeInt(Value, ref ulintvalue))
     {
       ConversionError(Value, true);
     };
     SetLargeInt(ulintvalue);
     break;
   case 8:
     if (!edbstring.SQLStrToFloat(Value, ref udvalue))
     {
       ConversionError(Value, true);
     };
     SetDouble(udvalue);
     break;
   case 9:
     if (!edbstring.SQLStrToDecimal(Value, ref ucurvalue))
     {
       ConversionError(Value, true);
     };
     // Parsed amounts are rounded to FScale before storing, so with a scale of 2 a parsed amount
     // is stored rounded to two decimal places.
     SetCurrency(edbmath.RoundCurr(ucurvalue, FScale));
     break;
   case 10:
     if (!edbstring.SQLStrToDate(Value, ref udtvalue))
     {
       ConversionError(Value, true);
     };
     SetInteger(udtvalue);
     break;
   case 11:
     if (!edbstring.SQLStrToTime(Value, ref utmvalue))
     {
       ConversionError(Value, true);
     };
     SetInteger(utmvalue);
     break;
   case 12:
     if (!edbstring.SQLStrToTimeStamp(Value, ref utsvalue))
     {
       ConversionError(Value, true);
     };
     SetLargeInt(utsvalue);
     break;
   case 13:
     // The interval text is parsed against this value's own subtype, which decides which fields
     // the text must hold.
     if (!edbstring.SQLStrToYearMonthInterval(Value, FSubType, ref uservalue))
     {
       ConversionError(Value, true);
     };
     SetInteger(uservalue);
     break;
   case 14:
     if (!edbstring.SQLStrToDayTimeInterval(Value, FSubType, ref udtsvalue))
     {
       ConversionError(Value, true);
     };
     SetLargeInt(udtsvalue);
     break;
   default:
     ConversionError(Value, true);
     break;
 }
}

/// <summary>
///   <para>SetAsBytes sets the value from a byte representation.</para>
/// </summary>
  internal void SetAsBytes([global::System.Runtime.InteropServices.InAttribute] byte[] Value)
{
// Reads the stored value back from a raw byte image, the inverse of GetAsBytes.
SetNull(false);

switch (FDataType)
{
	  case 1:
    case 2:
    case 3:
      // Text, binary and blob types store the bytes unchanged, so a type 1 value receives them
      // without any decoding.
      SetBytes(Value);
      break;
    case 4:
      // BitConverter reads from index 0; an array shorter than the target width throws
      // ArgumentException, and bytes past that width are ignored.
      bool ubool = System.BitConverter.ToBoolean(Value, 0);
      SetBoolean(ubool);
      break;
    case 5:
      short usint = System.BitConverter.ToInt16(Value, 0);
      SetSmallInt(usint);
      break;
    case 6:
    case 10:
    case 11:
    case 13:
      int uintvalue = System.BitConverter.ToInt32(Value, 0);
      SetInteger(uintvalue);
      break;
    case 7:
    case 12:
    case 14:
      long ulint = System.BitConverter.ToInt64(Value, 0);
      SetLargeInt(ulint);
      break;
    case 8:
      double udouble = System.BitConverter.ToDouble(Value, 0);
      SetDouble(udouble);
      break;
    case 9:
      Currency curr = Currency.FromBytes(Value);
      // Currency bytes are decoded and then rounded to FScale before storing.
      SetCurrency(edbmath.RoundCurr(curr, FScale));
      break;
    default:
      // For other types, the error value is the bytes rendered as SQL binary text.
      ConversionError(edbstring.BinaryToSQLStr(Value), true);
      break;
}
}

/// <summary>
///   <para>SetAsBlob sets the value from a blob representation.</para>
/// </summary>
  internal void SetAsBlob(TEDBMemoryStream Value)
{
SetNull(false);

if (FDataType == 3)
{
  // Only type 3 accepts a stream. SetBlob gets a Count of 0 and decides how much of Value to read.
  SetBlob(Value, 0);
}
else
{
  // For any other type, the error reports the current value through AsString, not the stream.
  ConversionError(AsString, true);
}
}

/// <summary>
///   <para>SetAsBoolean sets the value from a boolean representation.</para>
/// </summary>
  internal void SetAsBoolean(bool Value)
{
// Stores a boolean into any numeric, text or boolean target. Numeric targets get 1 or 0 and text
// targets get BooleanToSQLStr text.
SetNull(false);

switch (FDataType)
{
	  case 4:
      SetBoolean(Value);
      break;
    case 2:
      if (FSubType == 130
       && Length == 1)
      {
        SetBoolean(Value);
      }
      else
      {
        ConversionError(edbstring.BooleanToSQLStr(Value), true);
      };
      break;
    case 1:
      SetString(edbstring.BooleanToSQLStr(Value));
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString(edbstring.BooleanToSQLStr(Value));
      }
      else
      {
        ConversionError(edbstring.BooleanToSQLStr(Value), true);
      };
      break;
    case 5:
      if (Value)
      {
        SetSmallInt(1);
      }
      else
      {
        SetSmallInt(0);
      }
      break;
    case 6:
      if (Value)
      {
        SetInteger(1);
      }
      else
      {
        SetInteger(0);
      }
      break;
    case 7:
      if (Value)
      {
        SetLargeInt(1);
      }
      else
      {
        SetLargeInt(0);
      }
      break;
    case 8:
      if (Value)
      {
        SetDouble(1);
      }
      else
      {
        SetDouble(0);
      }
      break;
    case 9:
      if (Value)
      {
        SetCurrency((Currency)1);
      }
      else
      {
        SetCurrency((Currency)0);
      }
      break;
    default:
      ConversionError(edbstring.BooleanToSQLStr(Value), true);
      break;
  }
}

  /// <summary>
  /// Inverse of GetOrdinalYearMonthInterval: builds a stored interval from one field chosen by
  /// FSubType, with the other field set to 0. For example, Value 3 with subtype 4 is stored as 3
  /// years and 0 months, and with subtype 2 as 0 years and 3 months. It does not touch the null
  /// flag; its callers have already cleared it.
  /// </summary>
  internal void SetOrdinalYearMonthInterval(int Value)
{
int uintegervalue = 0;
TEDBParsedYearMonthInterval uparts;
switch (FSubType)
{
    case 4:
      uparts.Years = Value;
      uparts.Months = 0;
      edbdatetime.MakeYearMonthInterval(uparts, ref uintegervalue);
      SetInteger(uintegervalue);
      break;
    case 2:
      uparts.Years = 0;
      uparts.Months = Value;
      edbdatetime.MakeYearMonthInterval(uparts, ref uintegervalue);
      SetInteger(uintegervalue);
      break;
    default:
      // Any other subtype reports the current value as a conversion error.
      ConversionError(AsString, false);
      break;
}
}

  /// <summary>
  /// Inverse of GetOrdinalDayTimeInterval: Value fills the single field selected by FSubType (128
  /// days, 64 hours, 32 minutes, 16 seconds, 8 milliseconds) and all other fields are zero.
  /// </summary>
  internal void SetOrdinalDayTimeInterval([global::System.Runtime.InteropServices.InAttribute] long Value)
{
long ulargeintvalue = 0;
TEDBParsedDayTimeInterval uparts;
switch (FSubType)
{
    case 128:
      // The Days part is an int, so the Int64 input is cast down here, while the other fields take
      // the Int64 directly.
      uparts.Days = (int)(Value);
      uparts.Hours = 0;
      uparts.Minutes = 0;
      uparts.Seconds = 0;
      uparts.MSeconds = 0;
      edbdatetime.MakeDayTimeInterval(uparts, ref ulargeintvalue);
      SetLargeInt(ulargeintvalue);
      break;
    case 64:
      uparts.Days = 0;
      uparts.Hours = Value;
      uparts.Minutes = 0;
      uparts.Seconds = 0;
      uparts.MSeconds = 0;
      edbdatetime.MakeDayTimeInterval(uparts, ref ulargeintvalue);
      SetLargeInt(ulargeintvalue);
      break;
    case 32:
      uparts.Days = 0;
      uparts.Hours = 0;
      uparts.Minutes = Value;
      uparts.Seconds = 0;
      uparts.MSeconds = 0;
      edbdatetime.MakeDayTimeInterval(uparts, ref ulargeintvalue);
      SetLargeInt(ulargeintvalue);
      break;
    case 16:
      uparts.Days = 0;
      uparts.Hours = 0;
      uparts.Minutes = 0;
      uparts.Seconds = Value;
      uparts.MSeconds = 0;
      edbdatetime.MakeDayTimeInterval(uparts, ref ulargeintvalue);
      SetLargeInt(ulargeintvalue);
      break;
    case 8:
      uparts.Days = 0;
      uparts.Hours = 0;
      uparts.Minutes = 0;
      uparts.Seconds = 0;
      uparts.MSeconds = Value;
      edbdatetime.MakeDayTimeInterval(uparts, ref ulargeintvalue);
      SetLargeInt(ulargeintvalue);
      break;
    default:
      ConversionError(AsString, false);
      break;
}
}

/// <summary>
///   <para>SetAsSmallInt sets the value from a small integer representation.</para>
/// </summary>
  internal void SetAsSmallInt(short Value)
{
// Widens or formats an Int16 for any numeric, boolean, text or interval target.
SetNull(false);

  switch (FDataType)
  {
    case 5:
      SetSmallInt(Value);
      break;
    case 2:
      if (FSubType == 130
       && Length == 2)
      {
        SetSmallInt(Value);
      }
      else
      {
        ConversionError(edbstring.IntToString((int)Value), true);
      };
      break;
    case 1:
      SetString(edbstring.IntToString((int)Value));
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString(edbstring.IntToString((int)Value));
      }
      else
      {
        ConversionError(edbstring.IntToString((int)Value), true);
      };
      break;
    case 4:
      // Only positive numbers become true, so -1 is stored as false, although GetAsBoolean reads
      // any non-zero number as true.
      if (Value > 0)
      {
      SetBoolean(true);
      }
      else
      {
        SetBoolean(false);
      };
      break;
    case 6:
      SetInteger(Value);
      break;
    case 7:
      SetLargeInt(Value);
      break;
    case 8:
      SetDouble(Value);
      break;
    case 9:
      SetCurrency((Currency)(int)Value);
      break;
    case 13:
      // For an interval target the number fills the single field that FSubType selects.
      SetOrdinalYearMonthInterval(Value);
      break;
    case 14:
      SetOrdinalDayTimeInterval(Value);
      break;
    default:
      ConversionError(edbstring.IntToString((int)Value), true);
      break;
  }
}

/// <summary>
///   <para>SetAsInteger sets the value from an integer representation.</para>
/// </summary>
  internal void SetAsInteger(int Value)
{
// Stores an Int32, narrowing for small integers and widening for larger numeric types.
SetNull(false);

  switch (FDataType)
  {
    case 6:
      SetInteger(Value);
      break;
    case 10:
    case 11:
      // Dates and times accept any non-negative ordinal as is; a negative number raises
      // ConversionError.
      if (Value >= 0)
      {
        SetInteger(Value);
      }
      else
      {
        ConversionError(edbstring.IntToString(Value), true);
      };
      break;
    case 2:
      if (FSubType == 130
       && Length == 4)
      {
        SetInteger(Value);
      }
      else
      {
        ConversionError(edbstring.IntToString(Value), true);
      };
      break;
    case 1:
      SetString(edbstring.IntToString(Value));
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString(edbstring.IntToString(Value));
      }
      else
      {
        ConversionError(edbstring.IntToString(Value), true);
      };
      break;
    case 4:
      if (Value > 0)
      {
        SetBoolean(true);
      }
      else
      {
        SetBoolean(false);
      };
      break;
    case 5:
      // Narrowing to Int16 is range-checked, so 40000 raises RangeError with the incoming number
      // as its text.
      if (Value < -32768)
      {
        RangeError(edbstring.IntToString(Value), true);
      }
      else if (Value > 32767)
      {
        RangeError(edbstring.IntToString(Value), true);
      }
      else
      {
        SetSmallInt((short)(Value));
      };
      break;
    case 7:
      SetLargeInt(Value);
      break;
    case 8:
      SetDouble(Value);
      break;
    case 9:
      SetCurrency((Currency)Value);
      break;
    case 13:
      SetOrdinalYearMonthInterval(Value);
      break;
    case 14:
      SetOrdinalDayTimeInterval(Value);
      break;
    default:
      ConversionError(edbstring.IntToString(Value), true);
      break;
  }
}

/// <summary>
///   <para>SetAsLargeInt sets the value from a large integer representation.</para>
/// </summary>
  internal void SetAsLargeInt([global::System.Runtime.InteropServices.InAttribute] long Value)
{
// Stores an Int64, checking ranges for every narrower integer target.
double udouble;
SetNull(false);

  switch (FDataType)
  {
    case 1:
      SetString(edbstring.IntToString(Value));
      break;
    case 2:
      if (FSubType == 130
       && Length == 8)
      {
        SetLargeInt(Value);
      }
      else
      {
        ConversionError(edbstring.IntToString(Value), true);
      };
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString(edbstring.IntToString(Value));
      }
      else
      {
        ConversionError(edbstring.IntToString(Value), true);
      };
      break;
    case 4:
      if (Value > 0)
      {
        SetBoolean(true);
      }
      else
      {
        SetBoolean(false);
      };
      break;
    case 5:
      if (Value < -32768)
      {
        RangeError(edbstring.IntToString(Value), true);
      }
      else if (Value > 32767)
      {
        RangeError(edbstring.IntToString(Value), true);
      }
      else
      {
        SetSmallInt((short)(Value));
      };
      break;
    case 6:
      if (Value < -2147483648L)
      {
        RangeError(edbstring.IntToString(Value), true);
      }
      else if (Value > 2147483647L)
      {
        RangeError(edbstring.IntToString(Value), true);
      }
      else
      {
        SetInteger((int)(Value));
      };
      break;
    case 7:
      SetLargeInt(Value);
      break;
    case 8:
      if (Double.IsInfinity(udouble = Value) || Double.IsNaN(udouble)) throw new OverflowException();
      SetDouble(udouble);
      break;
    case 9:
      SetCurrency((Currency)Value);
      break;
    case 12:
      // Timestamps accept any non-negative ordinal; a negative one raises ConversionError.
      if (Value >= 0)
      {
        SetLargeInt(Value);
      }
      else
      {
        ConversionError(edbstring.IntToString(Value), true);
      };
      break;
    case 13:
      // A year-month interval field is an int, so the number must fit Int32 before
      // SetOrdinalYearMonthInterval runs.
      if (Value < -2147483648L)
      {
        RangeError(edbstring.IntToString(Value), true);
      }
      else if (Value > 2147483647L)
      {
        RangeError(edbstring.IntToString(Value), true);
      }
      else
      {
        SetOrdinalYearMonthInterval((int)(Value));
      };
      break;
    case 14:
      // A day-time interval takes the Int64 directly as the field that FSubType selects.
      SetOrdinalDayTimeInterval(Value);
      break;
    default:
      ConversionError(edbstring.IntToString(Value), true);
      break;
    }
}

/// <summary>
///   <para>SetAsCurrency sets the value from a currency representation.</para>
/// </summary>
  internal void SetAsCurrency([global::System.Runtime.InteropServices.InAttribute] Currency Value)
{
// Stores a Currency. Only the currency target is rounded to FScale; integer targets truncate and
// check their range.
SetNull(false);
long ulargeintvalue;

switch (FDataType)
{
    case 9:
      SetCurrency(edbmath.RoundCurr(Value, FScale));
      break;
    case 2:
      if (FSubType == 130
       && Length == global::System.Runtime.InteropServices.Marshal.SizeOf(typeof(Currency)))
      {
        // The raw byte path stores the amount without rounding, once the declared length matches
        // the Currency size.
        SetCurrency(Value);
      }
      else
      {
        ConversionError(edbstring.DecimalToSQLStr(Value, 0), true);
      };
      break;
    case 1:
      SetString(edbstring.DecimalToSQLStr(Value, 0));
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString(edbstring.DecimalToSQLStr(Value, 0));
      }
      else
      {
        ConversionError(edbstring.DecimalToSQLStr(Value, 0), true);
      };
      break;
    case 4:
      // Only amounts above zero become true.
      if (Value > (Currency)0)
      {
        SetBoolean(true);
      }
      else
      {
        SetBoolean(false);
      };
      break;
    case 5:
      // The amount is truncated before the range check, so 32767.9 is checked as 32767 and stored.
      ulargeintvalue = Currency.op_Trunc(Value);
      if (ulargeintvalue < -32768)
      {
        RangeError(edbstring.IntToString(ulargeintvalue), true);
      }
      else if (ulargeintvalue > 32767)
      {
        RangeError(edbstring.IntToString(ulargeintvalue), true);
      }
      else
      {
        SetSmallInt((short)(ulargeintvalue));
      };
      break;
    case 6:
      ulargeintvalue = Currency.op_Trunc(Value);
      if (ulargeintvalue < -2147483648L)
      {
        RangeError(edbstring.IntToString(ulargeintvalue), true);
      }
      else if (ulargeintvalue > 2147483647L)
      {
        RangeError(edbstring.IntToString(ulargeintvalue), true);
      }
      else
      {
        SetInteger((int)(ulargeintvalue));
      };
      break;
    case 7:
      ulargeintvalue = Currency.op_Trunc(Value);
      SetLargeInt(ulargeintvalue);
      break;
    case 8:
      SetDouble((double)Value);
      break;
    default:
      ConversionError(edbstring.DecimalToSQLStr(Value, 0), true);
      break;
  }
}

/// <summary>
///   <para>SetAsDouble sets the value from a double representation.</para>
/// </summary>
  internal void SetAsDouble([global::System.Runtime.InteropServices.InAttribute] double Value)
{
// Stores a double. Integer targets go through System.apv and a range check, and a currency target
// is rounded to FScale.
SetNull(false);
long ulargeintvalue;


  switch (FDataType)
  {
    case 8:
      SetDouble(Value);
      break;
    case 2:
      if (FSubType == 130
       && Length == 8)
      {
        SetDouble(Value);
      }
      else
      {
        ConversionError(edbstring.FloatToSQLStr(Value), true);
      };
      break;
    case 1:
      SetString(edbstring.FloatToSQLStr(Value));
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString(edbstring.FloatToSQLStr(Value));
      }
      else
      {
        ConversionError(edbstring.FloatToSQLStr(Value), true);
      };
      break;
    case 4:
      // Only values above zero become true; zero, negatives and NaN become false.
      if (Value > 0)
      {
        SetBoolean(true);
      }
      else
      {
        SetBoolean(false);
      };
      break;
    case 5:
      // The double becomes an Int64 before the Int16 range check, and the error text shows that
      // Int64 rather than the original double.
      ulargeintvalue = global::Borland.Delphi.Units.System.apv(Value);
      if (ulargeintvalue < -32768)
      {
        RangeError(edbstring.IntToString(ulargeintvalue), true);
      }
      else if (ulargeintvalue > 32767)
      {
        RangeError(edbstring.IntToString(ulargeintvalue), true);
      }
      else
      {
        SetSmallInt((short)(ulargeintvalue));
      };
      break;
    case 6:
      ulargeintvalue = global::Borland.Delphi.Units.System.apv(Value);
      if (ulargeintvalue < -2147483648L)
      {
        RangeError(edbstring.IntToString(ulargeintvalue), true);
      }
      else if (ulargeintvalue > 2147483647L)
      {
        RangeError(edbstring.IntToString(ulargeintvalue), true);
      }
      else
      {
        SetInteger((int)(ulargeintvalue));
      };
      break;
    case 7:
      ulargeintvalue = global::Borland.Delphi.Units.System.apv(Value);
      // No range check is done for the Int64 target beyond what System.apv itself does.
      SetLargeInt(ulargeintvalue);
      break;
    case 9:
      // The double is rounded to FScale before it becomes currency; one outside the currency
      // range is a conversion error.
      try
      {
        SetCurrency((Currency)edbmath.RoundFloat(Value, FScale));
      }
      catch (OverflowException)
      {
        ConversionError(edbstring.FloatToSQLStr(Value), true);
      };
      break;
    default:
      ConversionError(edbstring.FloatToSQLStr(Value), true);
      break;
  }
}

/// <summary>
///   <para>SetAsDate sets the value from a date representation.</para>
/// </summary>
  internal void SetAsDate(int Value)
{
// Stores a date ordinal into a date, raw 4-byte, text or timestamp target.
SetNull(false);


  switch (FDataType)
  {
    case 10:
      SetInteger(Value);
      break;
    case 2:
      if (FSubType == 130
       && Length == 4)
      {
        SetInteger(Value);
      }
      else
      {
        ConversionError(edbstring.DateToSQLStr(Value), true);
      };
      break;
    case 1:
      SetString(edbstring.DateToSQLStr(Value));
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString(edbstring.DateToSQLStr(Value));
      }
      else
      {
        ConversionError(edbstring.DateToSQLStr(Value), true);
      };
      break;
    case 12:
      // A timestamp target receives the date promoted to a full timestamp by DateToTimeStamp.
      SetLargeInt(edbdatetime.DateToTimeStamp(Value, false));
      break;
    default:
      ConversionError(edbstring.DateToSQLStr(Value), true);
      break;
  }
}

/// <summary>
///   <para>SetAsTime sets the value from a time representation.</para>
/// </summary>
  internal void SetAsTime(int Value)
{
// Stores a time ordinal into a time, raw 4-byte, text or timestamp target.
SetNull(false);


  switch (FDataType)
  {
    case 11:
      SetInteger(Value);
      break;
    case 2:
      if (FSubType == 130
       && Length == 4)
      {
        SetInteger(Value);
      }
      else
      {
        ConversionError(edbstring.TimeToSQLStr(Value, true), true);
      };
      break;
    case 1:
      SetString(edbstring.TimeToSQLStr(Value, true));
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString(edbstring.TimeToSQLStr(Value, true));
      }
      else
      {
        ConversionError(edbstring.TimeToSQLStr(Value, true), true);
      };
      break;
    case 12:
      // A timestamp target gets the current date's timestamp plus the time's offset, so the stored
      // result depends on the day the call is made.
      SetLargeInt(edbdatetime.DateToTimeStamp(edbdatetime.CurrentDate(false), false) + edbdatetime.TimeToTimeStamp(Value));
      break;
    default:
      ConversionError(edbstring.TimeToSQLStr(Value, true), true);
      break;
  }
}

/// <summary>
///   <para>SetAsTimeStamp sets the value from a timestamp representation.</para>
/// </summary>
  internal void SetAsTimeStamp([global::System.Runtime.InteropServices.InAttribute] long Value)
{
// Stores a timestamp ordinal; date and time targets keep only their own part.
SetNull(false);


  switch (FDataType)
  {
    case 12:
      SetLargeInt(Value);
      break;
    case 2:
      if (FSubType == 130
       && Length == 8)
      {
        SetLargeInt(Value);
      }
      else
      {
        ConversionError(edbstring.TimeStampToSQLStr(Value, true), true);
      };
      break;
    case 1:
      SetString(edbstring.TimeStampToSQLStr(Value, true));
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString(edbstring.TimeStampToSQLStr(Value, true));
      }
      else
      {
        ConversionError(edbstring.TimeStampToSQLStr(Value, true), true);
      };
      break;
    case 10:
      // A date target keeps only the date part of the timestamp, and a time target only the time
      // part.
      SetInteger(edbdatetime.DateFromTimeStamp(Value));
      break;
    case 11:
      SetInteger(edbdatetime.TimeFromTimeStamp(Value));
      break;
    default:
      ConversionError(edbstring.TimeStampToSQLStr(Value, true), true);
      break;
  }
}

/// <summary>
///   <para>SetAsDateTime sets the value from a datetime representation.</para>
/// </summary>
  internal void SetAsDateTime([global::System.Runtime.InteropServices.InAttribute] TDateTime Value)
{
// Stores a native TDateTime, first converting it to the engine timestamp except for date and time
// targets, which use their native converters.
SetNull(false);


  switch (FDataType)
  {
    case 12:
      SetLargeInt(edbdatetime.NativeDateTimeToTimeStamp(Value));
      break;
    case 2:
      if (FSubType == 130
       && Length == 8)
      {
        // Raw bytes receive the 8-byte timestamp ordinal, not the native value.
        SetLargeInt(edbdatetime.NativeDateTimeToTimeStamp(Value));
      }
      else
      {
        ConversionError(edbstring.TimeStampToSQLStr(edbdatetime.NativeDateTimeToTimeStamp(Value), true), true);
      };
      break;
    case 1:
      SetString(edbstring.TimeStampToSQLStr(edbdatetime.NativeDateTimeToTimeStamp(Value), true));
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString(edbstring.TimeStampToSQLStr(edbdatetime.NativeDateTimeToTimeStamp(Value), true));
      }
      else
      {
        ConversionError(edbstring.TimeStampToSQLStr(edbdatetime.NativeDateTimeToTimeStamp(Value), true), true);
      };
      break;
    case 10:
      // A date target keeps only the date part of the native value.
      SetInteger(edbdatetime.NativeDateToDate(Value));
      break;
    case 11:
      SetInteger(edbdatetime.NativeTimeToTime(Value));
      break;
    default:
      ConversionError(edbstring.TimeStampToSQLStr(edbdatetime.NativeDateTimeToTimeStamp(Value), true), true);
      break;
  }
}

/// <summary>
///   <para>SetAsYearMonthInterval sets the value from a yearmonth interval representation.</para>
/// </summary>
  internal void SetAsYearMonthInterval(int Value)
{
// Stores a year-month ordinal into an interval, raw 4-byte or text target; text uses a fixed
// interval type code. Numeric targets are not accepted here and raise ConversionError.
SetNull(false);

switch (FDataType)
{
    case 13:
      SetInteger(Value);
      break;
    case 2:
      if (FSubType == 130
       && Length == 4)
      {
        SetInteger(Value);
      }
      else
      {
        ConversionError(edbstring.YearMonthIntervalToSQLStr(Value, 6), true);
      };
      break;
    case 1:
      SetString(edbstring.YearMonthIntervalToSQLStr(Value, 6));
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString(edbstring.YearMonthIntervalToSQLStr(Value, 6));
      }
      else
      {
        ConversionError(edbstring.YearMonthIntervalToSQLStr(Value, 6), true);
      };
      break;
    default:
      ConversionError(edbstring.YearMonthIntervalToSQLStr(Value, 6), true);
      break;
  }
}

/// <summary>
///   <para>SetAsDayTimeInterval sets the value from a daytime interval representation.</para>
/// </summary>
  internal void SetAsDayTimeInterval([global::System.Runtime.InteropServices.InAttribute] long Value)
{
// Stores a day-time ordinal into an interval, raw 8-byte or text target; text uses a fixed
// interval type code. Numeric targets raise ConversionError.
SetNull(false);

  switch (FDataType)
  {
    case 14:
      SetLargeInt(Value);
      break;
    case 2:
      if (FSubType == 130
       && Length == 8)
      {
        SetLargeInt(Value);
      }
      else
      {
        ConversionError(edbstring.DayTimeIntervalToSQLStr(Value, 248), true);
      };
      break;
    case 1:
      SetString(edbstring.DayTimeIntervalToSQLStr(Value, 248));
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString(edbstring.DayTimeIntervalToSQLStr(Value, 248));
      }
      else
      {
        ConversionError(edbstring.DayTimeIntervalToSQLStr(Value, 248), true);
      };
      break;
    default:
      ConversionError(edbstring.DayTimeIntervalToSQLStr(Value, 248), true);
      break;
  }
}

/// <summary>
///   <para>SetAsVariant sets the value from a variant representation.</para>
/// </summary>
  internal void SetAsVariant([global::System.Runtime.InteropServices.InAttribute] object Value)
{
// Empty and null inputs both go through the Null setter, so SetAsNull clears the stored data when
// the value becomes null.
if (edbvalue.VarIsEmpty(Value) || edbvalue.VarIsNull(Value))
{
  Null = true;
}
else
{
  Null = false;
};

if (!Null)
{
  // Byte arrays are checked before VarType and are accepted only by binary and blob targets.
  if (edbvalue.VarIsByteArray(Value))
  {
    if (FDataType == 2 || FDataType == 3)
      AsBytes = Value as byte[];
    else
      ConversionError(edbstring.BinaryToSQLStr(Value as byte[]), false);
    return;
  };
  // Each case unboxes Value to the CLR type it expects and calls the matching As* setter, which
  // then converts to FDataType. An object whose boxed type differs from the one a case casts to
  // throws InvalidCastException.
  switch (edbvalue.VarType(Value))
  {
    case 2:
      AsSmallInt = (short)(Value);
      return;
    case 17:
      // A byte is widened to Int16 before storing.
      AsSmallInt = (short)((byte)(Value));
      return;
    case 18:
      // An unsigned 16-bit value goes through AsInteger, because 65535 does not fit in Int16 and
      // would raise RangeError there.
      AsInteger = (int)((ushort)(Value));
      return;
    case 3:
      // A year-month interval takes the Int32 as GetAsVariant returns it, a count of months.
      if (FDataType == 13)
        AsYearMonthInterval = (int)(Value);
      else
        AsInteger = (int)(Value);
      return;
    case 19:
      // An unsigned 32-bit value goes through AsLargeInt, because values above 2147483647 do not
      // fit in Int32.
      AsLargeInt = (long)((ulong)(uint)(Value));
      return;
    case 20:
      // A day-time interval takes the Int64 as GetAsVariant returns it, not as an ordinal.
      if (FDataType == 14)
        AsDayTimeInterval = (long)(Value);
      else
        AsLargeInt = (long)(Value);
      return;
    case 6:
      AsCurrency = (Currency)(Value);
      return;
    case 14:
      // A decimal becomes Currency before storing, so a value outside the Currency range fails in
      // that conversion.
      AsCurrency = (Currency)((decimal)(Value));
      return;
    case 4:
    case 5:
      switch (FDataType)
      {
        case 10:  
        case 11:  
        case 12:  
          AsDateTime = (TDateTime)(Value);
          break;
        default:
          AsDouble = global::System.Convert.ToDouble(Value);
          break;
      };
      return;
    case 7:
      AsDateTime = (TDateTime)(Value);
      return;
    case 23:
      // A CLR DateTime becomes a TDateTime before storing.
      AsDateTime = (TDateTime)((DateTime)(Value));
      return;
    case 11:
      AsBoolean = (bool)(Value);
      return;
    case 25:
      // The object's ToString text is wrapped in braces before it is stored as text.
      AsString = "{" + Value.ToString() + "}";
      return;
    case 8:
      // && binds tighter than ||, so this picks type 2, or type 3 without the text subtype. Those
      // targets get the string's UTF-16 little-endian bytes from Encoding.Unicode, and all other
      // targets parse it as text.
      if (FDataType == 2 || FDataType == 3 && FSubType != 150)
      {
        FBytes1 = global::System.Text.Encoding.Unicode.GetBytes((Value as string));
        AsBytes = FBytes1;
      }
      else
      {
        AsString = Value as string;
      }
      return;
    case 12:
      // A TimeSpan, which the provider infers as a time, is written as its milliseconds.
      if (Value is global::System.TimeSpan)
        AsTime = (int)((global::System.TimeSpan)(Value)).TotalMilliseconds;
      else
        ConversionError("", true);
      return;
    case 0:
      // This code and the next both raise ConversionError with an empty value.
      ConversionError("", true);
      return;
    case 1:
      ConversionError("", true);
      return;
  }
  // Any VarType code with no case reaches here and raises ConversionError.
  ConversionError("", true);
}
}

  /// <summary>
  /// Used by Assign when the two data types differ. It dispatches on the source type, reads the
  /// source through its raw primitive, and stores through this value's As* setters, which convert
  /// to FDataType. The source null state is already copied by Assign, so this method only moves
  /// data.
  /// </summary>
  internal void AssignAndConvert(TEDBValue FromValue)
{
TEDBMemoryStream ublobstream;
switch (FromValue.DataType)
{
    case 1:
      
        FromValue.GetString(ref FString1);
      // && binds tighter than ||, so type 2, or type 3 with subtype 0, takes the text through
      // SetString with no conversion, while every other target parses it through AsString.
      if (FDataType == 2 || FDataType == 3 && FSubType == 0)
      {
        SetString(FString1);
      }
      else
      {
        AsString = FString1;
      };
      break;
    case 2:
      
        FromValue.GetBytes(ref FBytes1);
      AsBytes = FBytes1;
      break;
    case 3:
      // A blob source is routed by the target type: text and binary targets take the blob's string
      // or bytes, and other targets depend on the source's subtype.
      switch (FDataType)
      {
        case 1:
          
            FromValue.GetString(ref FString1);
          AsString = FString1;
          break;
        case 2:
          
            FromValue.GetBytes(ref FBytes1);
          AsBytes = FBytes1;
          break;
        default:
          if (FromValue.SubType == 150)
          {
            
                FromValue.GetString(ref FString1);
            // A source with the text subtype 150 is copied as text and then parsed into the
            // target's type.
            AsString = FString1;
          }
          else
          {
            SetNull(false);
            
            (ublobstream = AsBlob).Size = 0; ublobstream.LoadFromStream(FromValue.GetBlob(), 0);
          };
          break;
      };
      break;
    case 4:
      AsBoolean = FromValue.GetBoolean();
      break;
    case 5:
      AsSmallInt = FromValue.GetSmallInt();
      break;
    case 6:
      AsInteger = FromValue.GetInteger();
      break;
    case 7:
      AsLargeInt = FromValue.GetLargeInt();
      break;
    case 8:
      AsDouble = FromValue.GetDouble();
      break;
    case 9:
      AsCurrency = FromValue.GetCurrency();
      break;
    case 10:
      // A date source goes through the date setter, so the target can promote or format it, such
      // as a timestamp or text target.
      AsDate = FromValue.GetInteger();
      break;
    case 11:
      AsTime = FromValue.GetInteger();
      break;
    case 12:
      AsTimeStamp = FromValue.GetLargeInt();
      break;
    case 13:
      // Intervals carry the source's subtype so SetYearMonthInterval can format text or pick the
      // single field for a numeric target.
      SetYearMonthInterval(FromValue.GetInteger(), FromValue.SubType);
      break;
    case 14:
      SetDayTimeInterval(FromValue.GetLargeInt(), FromValue.SubType);
      break;
    // A source of type 0 or an unknown code leaves the target's data unchanged.
    default:
      break;
  }
}

/// <summary>
///   <para>ConvertAndCompare compares the value with a value of another type, converting the other value as needed.</para>
/// </summary>
  internal int ConvertAndCompare(TEDBValue ValueToCompare, int PartialLength, bool CaseInsensitive, int CompareCollation)
{
// Used by Compare when the two data types differ. This value is read natively and the other value
// is converted to this value's type through its As* getters, so the result can change if the two
// operands swap places. The result is -1, 0 or 1.
int uconvertandcompareresult;
int uresult;
long ulintvalue, ulintcompare;
bool ubool, ucmppbool;
double udvalue, ucmppudvalue;
Currency ucurvalue, ucmppucurvalue;
int udatevalue, ucmppudatevalue;

uresult = 0;
switch (FDataType)
{
  case 0:
  // A type 0 left side compares equal to anything.
  uconvertandcompareresult = uresult;
  return uconvertandcompareresult;
  case 1:
    // The other value's text form is compared with collation, partial length and case rules
    // through CompareStrings.
    GetString(ref FString1); FString2 = ValueToCompare.AsString; uresult = edbstring.CompareStrings(CompareCollation, FString1, FString2, PartialLength, CaseInsensitive);
    break;
  case 2:
    
      GetBytes(ref FBytes1); FBytes2 = ValueToCompare.AsBytes; uresult = edbcommon.CompareBytes(FBytes1, FBytes2);
    break;
  case 3:
    if (FSubType == 150)
    {
      
        GetString(ref FString1); FString2 = ValueToCompare.AsString; uresult = edbstring.CompareStrings(CompareCollation, FString1, FString2, PartialLength, CaseInsensitive);
    }
    else
    {
      
        GetBytes(ref FBytes1); FBytes2 = ValueToCompare.AsBytes; uresult = edbcommon.CompareBytes(FBytes1, FBytes2);
    };
    break;
  case 4:
    // false orders before true, so false compared with true gives -1.
    ubool = GetBoolean(); ucmppbool = ValueToCompare.AsBoolean;

    if (ubool)
    {
      if (ucmppbool)
      {
        uresult = 0;
      }
      else
      {
        uresult = 1;
      }
    }
    else if (ucmppbool)
    {
      uresult = -1;
    }
    else
    {
      uresult = 0;
    };
    break;
  case 5:
    ulintvalue = GetSmallInt();
    // An integer left side is compared by the other value's type: booleans and integers as Int64,
    // doubles as double, currency as Currency. For any other type of the other value no branch
    // runs and the result stays 0.
    switch (ValueToCompare.DataType)
    {
      case 4:
      case 5:
      case 6:
      case 7:
        ulintcompare = ValueToCompare.AsLargeInt;
        if (ulintvalue == ulintcompare)
        {
          uresult = 0;
        }
        else if (ulintvalue < ulintcompare)
        {
          uresult = -1;
        }
        else
        {
          uresult = 1;
        };
        break;
      case 8:
        // The integer is widened to double, so 3 compared with 3.5 gives -1.
        udvalue = ValueToCompare.AsDouble; ucmppudvalue = ulintvalue;

        if (ucmppudvalue == udvalue)
        {
          uresult = 0;
        }
        else if (ucmppudvalue < udvalue)
        {
          uresult = -1;
        }
        else
        {
          uresult = 1;
        };
        break;
      case 9:
        // The integer is widened to Currency, so 5 compared with 5.25 gives -1.
        ucurvalue = ValueToCompare.AsCurrency; ucmppucurvalue = (Currency)ulintvalue;

        if (ucmppucurvalue == ucurvalue)
        {
          uresult = 0;
        }
        else if (ucmppucurvalue < ucurvalue)
        {
          uresult = -1;
        }
        else
        {
          uresult = 1;
        };
        break;
    };
    break;
  case 6:
    ulintvalue = GetInteger();
    switch (ValueToCompare.DataType)
    {
      case 4:
      case 5:
      case 6:
      case 7:
        ulintcompare = ValueToCompare.AsLargeInt;
        if (ulintvalue == ulintcompare)
        {
          uresult = 0;
        }
        else if (ulintvalue < ulintcompare)
        {
          uresult = -1;
        }
        else
        {
          uresult = 1;
        };
        break;
      case 8:
        udvalue = ValueToCompare.AsDouble; ucmppudvalue = ulintvalue;

        if (ucmppudvalue == udvalue)
        {
          uresult = 0;
        }
        else if (ucmppudvalue < udvalue)
        {
          uresult = -1;
        }
        else
        {
          uresult = 1;
        };
        break;
      case 9:
        ucurvalue = ValueToCompare.AsCurrency; ucmppucurvalue = (Currency)ulintvalue;

        if (ucmppucurvalue == ucurvalue)
        {
          uresult = 0;
        }
        else if (ucmppucurvalue < ucurvalue)
        {
          uresult = -1;
        }
        else
        {
          uresult = 1;
        };
        break;
    };
    break;
  case 7:
    ulintvalue = GetLargeInt();
    switch (ValueToCompare.DataType)
    {
      case 4:
      case 5:
      case 6:
      case 7:
        ulintcompare = ValueToCompare.AsLargeInt;
        if (ulintvalue == ulintcompare)
        {
          uresult = 0;
        }
        else if (ulintvalue < ulintcompare)
        {
          uresult = -1;
        }
        else
        {
          uresult = 1;
        };
        break;
      case 8:
        {
          udvalue = ValueToCompare.AsDouble;
            // The Int64 is widened to double before comparing with the other value's double.
            double ulintvalueAsDouble = ulintvalue; if (Double.IsInfinity(ulintvalueAsDouble) || Double.IsNaN(ulintvalueAsDouble)) throw new OverflowException(); ucmppudvalue = ulintvalueAsDouble;
        }

        if (ucmppudvalue == udvalue)
        {
          uresult = 0;
        }
        else if (ucmppudvalue < udvalue)
        {
          uresult = -1;
        }
        else
        {
          uresult = 1;
        };
        break;
      case 9:
        ucurvalue = ValueToCompare.AsCurrency; ucmppucurvalue = (Currency)ulintvalue;

        if (ucmppucurvalue == ucurvalue)
        {
          uresult = 0;
        }
        else if (ucmppucurvalue < ucurvalue)
        {
          uresult = -1;
        }
        else
        {
          uresult = 1;
        };
        break;
    };
    break;
  case 8:
    
        // The other value is converted with AsDouble, which raises ConversionError for types it
        // has no path for, such as dates.
        udvalue = GetDouble(); ucmppudvalue = ValueToCompare.AsDouble;

    if (udvalue == ucmppudvalue)
    {
      uresult = 0;
    }
    else if (udvalue < ucmppudvalue)
    {
      uresult = -1;
    }
    else
    {
      uresult = 1;
    };
    break;
  case 9:
    
        // The other value is converted with AsCurrency, which has no path for dates or intervals.
        ucurvalue = GetCurrency(); ucmppucurvalue = ValueToCompare.AsCurrency;

    if (ucurvalue == ucmppucurvalue)
    {
      uresult = 0;
    }
    else if (ucurvalue < ucmppucurvalue)
    {
      uresult = -1;
    }
    else
    {
      uresult = 1;
    };
    break;
  case 10:
    
        // The other value is converted to a date ordinal, so a timestamp contributes only its date
        // part.
        udatevalue = GetInteger(); ucmppudatevalue = ValueToCompare.AsDate;

    if (udatevalue == ucmppudatevalue)
    {
      uresult = 0;
    }
    else if (udatevalue < ucmppudatevalue)
    {
      uresult = -1;
    }
    else
    {
      uresult = 1;
    };
    break;
  case 11:
    
        // The other value is converted to a time ordinal, so a timestamp contributes only its time
        // of day.
        udatevalue = GetInteger(); ucmppudatevalue = ValueToCompare.AsTime;

    if (udatevalue == ucmppudatevalue)
    {
      uresult = 0;
    }
    else if (udatevalue < ucmppudatevalue)
    {
      uresult = -1;
    }
    else
    {
      uresult = 1;
    };
    break;
  case 12:
    if (ValueToCompare.DataType == 10)
    {
      // Against a plain date, only the date part of this timestamp is compared, so a timestamp at
      // noon on that day compares equal (0).
      udatevalue = AsDate; ucmppudatevalue = ValueToCompare.GetInteger();

      if (udatevalue == ucmppudatevalue)
      {
        uresult = 0;
      }
      else if (udatevalue < ucmppudatevalue)
      {
        uresult = -1;
      }
      else
      {
        uresult = 1;
      }
    }
    else
    {
      // Against any other type, both sides are compared as full Int64 timestamp ordinals.
      ulintvalue = GetLargeInt(); ulintcompare = ValueToCompare.AsTimeStamp;

      if (ulintvalue == ulintcompare)
      {
        uresult = 0;
      }
      else if (ulintvalue < ulintcompare)
      {
        uresult = -1;
      }
      else
      {
        uresult = 1;
      }
    };
    break;
  case 13:
    
        // The other value is converted into an ordinal for this value's own interval subtype, so
        // both ordinals are built for the same interval type.
        udatevalue = GetInteger(); ucmppudatevalue = ValueToCompare.GetYearMonthInterval(FSubType);

    if (udatevalue == ucmppudatevalue)
    {
      uresult = 0;
    }
    else if (udatevalue < ucmppudatevalue)
    {
      uresult = -1;
    }
    else
    {
      uresult = 1;
    };
    break;
  case 14:
    
        // The other day-time value is recast to this value's subtype through GetDayTimeInterval
        // before the Int64 comparison.
        ulintvalue = GetLargeInt(); ulintcompare = ValueToCompare.GetDayTimeInterval(FSubType);

    if (ulintvalue == ulintcompare)
    {
      uresult = 0;
    }
    else if (ulintvalue < ulintcompare)
    {
      uresult = -1;
    }
    else
    {
      uresult = 1;
    };
    break;
}
uconvertandcompareresult = uresult;
return uconvertandcompareresult;
}

/// <summary>
///   <para>TruncationError raises a 1011 exception indicating the value of the insert or update would be truncated if another value were assigned. Use if you encounter a value size limit</para>
/// </summary>
/// <param name="ErrorValue">
///   <para>Error value to use when formatting the exception message.</para>
/// </param>
/// <param name="Assignment">
///   <para>Assignment examines Assignment to determine the content of the exception text..</para>
/// </param>
protected internal virtual void TruncationError([global::System.Runtime.InteropServices.InAttribute] string ErrorValue, [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] bool Assignment)
{
// With Assignment true, the message reports the current value through AsString and names
// ErrorValue as the incoming value; without it, ErrorValue is reported as the value itself. Both
// forms use the same error code.
if (Assignment)
{
  throw new EEDBException(1011, edbstring.FormatString("An error occurred with the %s %s (%s)", new string [] {
    "value"
  , AsString
  , edbstring.FormatString("The value %s would result in truncation", new string [] {
      ErrorValue
      })
  }));
}
else
{
  throw new EEDBException(1011, edbstring.FormatString("An error occurred with the %s %s (%s)", new string [] {
    "value"
  , ErrorValue
  , "The value would result in truncation"
  }));
}
}

/// <summary>
///   <para>RangeError raises a 1011 exception indicating that the integer value is out of range for its assigned integer type.</para>
/// </summary>
/// <param name="ErrorValue">
///   <para>Error value to use when formatting the exception message.</para>
/// </param>
/// <param name="Assignment">
///   <para>Assignment examines Assignment to determine the content of the exception text..</para>
/// </param>
protected internal virtual void RangeError([global::System.Runtime.InteropServices.InAttribute] string ErrorValue, [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] bool Assignment)
{
// With Assignment true, the message shows the current value through AsString; both forms name the
// type from DataTypeToString(FDataType, FSubType).
if (Assignment)
{
  throw new EEDBException(1011, edbstring.FormatString("An error occurred with the %s %s (%s)", new string [] {
    "value"
  , AsString
  , edbstring.FormatString("The value %s is out of the range of permissible values for the %s type", new string [] {
      ErrorValue
    , edbtypefunc.DataTypeToString(FDataType, FSubType)
      })
  }));
}
else
{
  throw new EEDBException(1011, edbstring.FormatString("An error occurred with the %s %s (%s)", new string [] {
    "value"
  , ErrorValue
  , edbstring.FormatString("The value is out of the range of permissible values for the %s type", new string [] {
      edbtypefunc.DataTypeToString(FDataType, FSubType)
      })
  }));
}
}

/// <summary>
///   <para>ConversionError raises a 1011 exception indicating that conversion of a value failed.</para>
/// </summary>
/// <param name="ErrorValue">
///   <para>Error value to use when formatting the exception message.</para>
/// </param>
/// <param name="Assignment">
///   <para>Assignment examines Assignment to determine the content of the exception text..</para>
/// </param>
protected internal virtual void ConversionError([global::System.Runtime.InteropServices.InAttribute] string ErrorValue, [global::System.Runtime.InteropServices.DefaultParameterValueAttribute(false)] bool Assignment)
{
// Both branches use only ErrorValue and never AsString, which lets GetAsString's default branch
// call this method without calling itself again.
if (Assignment)
{
  throw new EEDBException(1011, edbstring.FormatString("An error occurred with the %s %s (%s)", new string [] {
    "value"
  , ErrorValue
  , edbstring.FormatString("A conversion error occurred with the value %s", new string [] {
      ErrorValue
      })
  }));
}
else
{
  throw new EEDBException(1011, edbstring.FormatString("An error occurred with the %s %s (%s)", new string [] {
    "value"
  , ErrorValue
  , "A conversion error occurred with the value"
  }));
}
}

/// <summary>
///   <para>SetDataType sets the type of value where the FDataType fieldis the value's field type.</para>
/// </summary>
protected internal virtual void SetDataType(int Value)
{
// Only the type code changes; stored data is not converted, so callers set the type before
// storing.
FDataType = Value;
}

/// <summary>
///   <para>SetSubType sets the FSubType.</para>
/// </summary>
protected internal virtual void SetSubType(int Value)
{
FSubType = Value;
}

/// <summary>
///   <para>SetScale sets the FScale in case it is changed at runtime. A value could get additional decimal places or not as necessary.</para>
/// </summary>
protected internal virtual void SetScale(int Value)
{
FScale = Value;
}

/// <summary>
///   <para>SetCollation sets the FCollation for the value with flags cleared and FCodePage set according to the CP defined to the LocaleID.</para>
/// </summary>
protected internal virtual void SetCollation(int Value)
{
// FCollation keeps the value as given; only the local copy has its locale flags cleared before
// LocaleToCodePage maps it to FCodePage.
FCollation = Value;
int ulocaleid = FCollation;
edbenv.ClearLocaleFlags(ref ulocaleid);
FCodePage = edbenv.LocaleToCodePage(ulocaleid);
}

/// <summary>
///   <para>GetAnyNull returns true if value is null.</para>
/// </summary>
protected internal virtual bool GetAnyNull()
{
// The base rule is the value's own null flag; subclasses may override this.
bool uresult = true;
uresult = Null;
return uresult;
}

/// <summary>
///   <para>GetMemorySize calculates and returns the memory footprint of the value.</para>
/// </summary>
protected internal virtual int GetMemorySize()
{
// Counts only the two scratch strings through StringSize; the byte buffers and the subclass
// storage are not included here.
int result = 0;
result += edbstring.StringSize(FString1);
result += edbstring.StringSize(FString2);
return result;
}

/// <summary>
///   Creates a TEDBValue.
/// </summary>
/// <param name="CharacterSetToUse">
///   a Character Set
/// </param>
public TEDBValue(int CharacterSetToUse)
{
// Only the character set is set here; FDataType and the other fields stay 0 until the owner sets
// them.
FCharacterSet = CharacterSetToUse;
}


/// <summary>
///   Frees a TEDBValue.
/// </summary>
public virtual void Dispose()
{
// Only sets the flag, so a second call does nothing; nothing is released here.
if (!Disposed_)
{
  Disposed_ = true;
}
}

/// <summary>
///   <para>AsString returns the textual representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public string AsString
{
  get
  {
    string result = GetAsString();
    return result;
  }
  set
  {
    SetAsString(value);
  }
}

/// <summary>
///   <para>AsBytes returns the byte representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public byte[] AsBytes
{
  get
  {
    byte[] result = GetAsBytes();
    return result;
  }
  set
  {
    SetAsBytes(value);
  }
}

/// <summary>
///   <para>AsBlob returns the blob representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public TEDBMemoryStream AsBlob
{
  get
  {
    TEDBMemoryStream result = GetAsBlob();
    return result;
  }
  set
  {
    SetAsBlob(value);
  }
}

/// <summary>
///   <para>AsBoolean returns the boolean representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public bool AsBoolean
{
  get
  {
    bool result = GetAsBoolean();
    return result;
  }
  set
  {
    SetAsBoolean(value);
  }
}

/// <summary>
///   <para>AsSmallInt returns the smallint representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public short AsSmallInt
{
  get
  {
    short result = GetAsSmallInt();
    return result;
  }
  set
  {
    SetAsSmallInt(value);
  }
}

/// <summary>
///   <para>AsInteger returns the integer representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public int AsInteger
{
  get
  {
    int result = GetAsInteger();
    return result;
  }
  set
  {
    SetAsInteger(value);
  }
}

/// <summary>
///   <para>AsLargeInt returns the large integer representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public long AsLargeInt
{
  get
  {
    long result = GetAsLargeInt();
    return result;
  }
  set
  {
    SetAsLargeInt(value);
  }
}

/// <summary>
///   <para>AsCurrency returns the currency representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public Currency AsCurrency
{
  get
  {
    Currency result = GetAsCurrency();
    return result;
  }
  set
  {
    SetAsCurrency(value);
  }
}

/// <summary>
///   <para>AsDouble returns the double representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public double AsDouble
{
  get
  {
    double result = GetAsDouble();
    return result;
  }
  set
  {
    SetAsDouble(value);
  }
}

/// <summary>
///   <para>AsDate returns the date representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public int AsDate
{
  get
  {
    int result = GetAsDate();
    return result;
  }
  set
  {
    SetAsDate(value);
  }
}

/// <summary>
///   <para>AsTime returns the time representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public int AsTime
{
  get
  {
    int result = GetAsTime();
    return result;
  }
  set
  {
    SetAsTime(value);
  }
}

/// <summary>
///   <para>AsTimeStamp returns the timestamp representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public long AsTimeStamp
{
  get
  {
    long result = GetAsTimeStamp();
    return result;
  }
  set
  {
    SetAsTimeStamp(value);
  }
}

/// <summary>
///   <para>AsDateTime returns the datetime representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public TDateTime AsDateTime
{
  get
  {
    TDateTime result = GetAsDateTime();
    return result;
  }
  set
  {
    SetAsDateTime(value);
  }
}

/// <summary>
///   <para>AsYearMonthInterval returns the yearmonth interval representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public int AsYearMonthInterval
{
  get
  {
    int result = GetAsYearMonthInterval();
    return result;
  }
  set
  {
    SetAsYearMonthInterval(value);
  }
}

/// <summary>
///   <para>AsDayTimeInterval returns the daytime interval representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public long AsDayTimeInterval
{
  get
  {
    long result = GetAsDayTimeInterval();
    return result;
  }
  set
  {
    SetAsDayTimeInterval(value);
  }
}

/// <summary>
///   <para>AsVariant returns the variant representation of the value</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public object AsVariant
{
  get
  {
    object result = GetAsVariant();
    return result;
  }
  set
  {
    SetAsVariant(value);
  }
}

/// <summary>
///   <para>Null specifies whether the field is null.</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public bool Null
{
  get
  {
    // Reading calls the subclass primitive directly, while writing goes through SetAsNull, which
    // clears the data when the value becomes null.
    bool result = GetNull();
    return result;
  }
  set
  {
    SetAsNull(value);
  }
}

/// <summary>
///   <para>AnyNull returns True if value if Null.</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public bool AnyNull
{
  get
  {
    bool result = GetAnyNull();
    return result;
  }
}

/// <summary>
///   <para>DataType returns the data type of the value.</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public int DataType
{
  get
  {
    int result = FDataType;
    return result;
  }
  set
  {
    // Changing the type does not convert stored data.
    SetDataType(value);
  }
}

/// <summary>
///   <para>SubType returns the subtype of the value.</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public int SubType
{
  get
  {
    int result = FSubType;
    return result;
  }
  set
  {
    SetSubType(value);
  }
}

/// <summary>
///   <para>Length returns the length of a value.</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public int Length
{
  get
  {
    // Length and Size come from the subclass; the raw-byte conversions compare Length with the
    // width of the target type.
    int result = GetLength();
    return result;
  }
  set
  {
    SetLength(value);
  }
}

/// <summary>
///   <para>Size returns the size of a value.</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public int Size
{
  get
  {
    int result = GetSize();
    return result;
  }
  set
  {
    SetSize(value);
  }
}

/// <summary>
///   <para>Scale returns the scale of a value.</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public int Scale
{
  get
  {
    int result = FScale;
    return result;
  }
  set
  {
    SetScale(value);
  }
}

/// <summary>
///   <para>CharacterSet returns the character set of a value.</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public int CharacterSet
{
  get
  {
    int result = FCharacterSet;
    return result;
  }
}

/// <summary>
///   <para>Collation returns the collation of a value.</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public int Collation
{
  get
  {
    int result = FCollation;
    return result;
  }
  set
  {
    // Setting the collation also recomputes CodePage through SetCollation.
    SetCollation(value);
  }
}

/// <summary>
///   <para>CodePage returns the code page of a value.</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public int CodePage
{
  get
  {
    int result = FCodePage;
    return result;
  }
}

/// <summary>
///   <para>MemorySize returns the total memory size occupied by a value.</para>
/// </summary>
[global::System.ComponentModel.BrowsableAttribute(false)]
public int MemorySize
{
  get
  {
    int result = 0;
    result = GetMemorySize();
    return result;
  }
}

/// <summary>
///   <para>GetYearMonthInterval returns the value as a yearmonth interval ordinal</para>
/// </summary>
/// <param name="YearMonthIntervalType">
///   <para>an integer corresponding to the yearmonth type</para>
/// </param>
public int GetYearMonthInterval(int YearMonthIntervalType)
{
// Returns this value as a year-month ordinal for the requested interval type, so it can be
// compared with or stored into an interval of that type. A stored interval is split and rebuilt
// for that type, text is parsed against it, and a number fills its single field.
int uresult;
int uinterval;
TEDBParsedYearMonthInterval uparts;
uinterval = 0;

  switch (FDataType)
  {
    case 13:
      // Parsing with the requested type and rebuilding turns the stored ordinal into the layout
      // that type expects.
      uparts = edbdatetime.ParseYearMonthInterval(GetInteger(), YearMonthIntervalType);
      edbdatetime.MakeYearMonthInterval(uparts, ref uinterval);
      break;
    case 2:
      if (FSubType == 130 
       && Length == 4)
      {
        uparts = edbdatetime.ParseYearMonthInterval(GetInteger(), YearMonthIntervalType);
        edbdatetime.MakeYearMonthInterval(uparts, ref uinterval);
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 1:
      GetString(ref FString1);
      if (!edbstring.SQLStrToYearMonthInterval(FString1, YearMonthIntervalType, ref uinterval))
      {
        ConversionError(FString1, false);
      };
      break;
    case 3:
      if (FSubType == 150)
      {
        GetString(ref FString1);
        if (!edbstring.SQLStrToYearMonthInterval(FString1, YearMonthIntervalType, ref uinterval))
        {
          ConversionError(FString1, false);
        };
      }
      else
      {
        uparts = edbdatetime.ParseYearMonthInterval(GetInteger(), YearMonthIntervalType);
        edbdatetime.MakeYearMonthInterval(uparts, ref uinterval);
      }
      break;
    case 5:
    case 6:
    case 7:
    case 8:
    case 9:
      switch (YearMonthIntervalType)
      {
        case 4:
          // With type 4 the number is a count of years, so 3 becomes 3 years and 0 months.
          uparts = new TEDBParsedYearMonthInterval(); uparts.Years = AsInteger; uparts.Months = 0;
          edbdatetime.MakeYearMonthInterval(uparts, ref uinterval);
          break;
        case 2:
          // With type 2 the number is a count of months.
          uparts = new TEDBParsedYearMonthInterval(); uparts.Years = 0; uparts.Months = AsInteger;
          edbdatetime.MakeYearMonthInterval(uparts, ref uinterval);
          break;
        default:
          // Other interval types raise ConversionError for numeric input.
          ConversionError(AsString, false);
          break;
      };
      break;
    default:
      ConversionError(AsString, false);
      break;
  }

  uresult = uinterval;
  return uresult;
}

/// <summary>
///   <para>GetDayTimeInterval returns the value as a daytime interval ordinal</para>
/// </summary>
/// <param name="DayTimeIntervalType">
///   <para>an integer corresponding to the daytime type</para>
/// </param>
public long GetDayTimeInterval(int DayTimeIntervalType)
{
// Returns this value as a day-time ordinal for the requested interval type, by the same rules as
// GetYearMonthInterval.
long uresult;
long uinterval;
TEDBParsedDayTimeInterval uparts;
uinterval = 0;

  switch (FDataType)
  {
    case 14:
      uparts = edbdatetime.ParseDayTimeInterval(GetLargeInt(), DayTimeIntervalType);
      edbdatetime.MakeDayTimeInterval(uparts, ref uinterval);
      break;
    case 2:
      if (FSubType == 130 
       && Length == 8)
      {
        uparts = edbdatetime.ParseDayTimeInterval(GetLargeInt(), DayTimeIntervalType);
        edbdatetime.MakeDayTimeInterval(uparts, ref uinterval);
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 1:
      GetString(ref FString1);
      if (!edbstring.SQLStrToDayTimeInterval(FString1, DayTimeIntervalType, ref uinterval))
      {
        ConversionError(FString1, false);
      };
      break;
    case 3:
      if (FSubType == 150)
      {
        GetString(ref FString1);
        if (!edbstring.SQLStrToDayTimeInterval(FString1, DayTimeIntervalType, ref uinterval))
        {
          ConversionError(FString1, false);
        };
      }
      else
      {
        ConversionError(AsString, false);
      };
      break;
    case 5:
    case 6:
    case 7:
    case 8:
    case 9:
      switch (DayTimeIntervalType)
      {
        case 128:
          // Days are read through AsInteger because the Days part is an int; the smaller fields
          // are read through AsLargeInt.
          uparts = new TEDBParsedDayTimeInterval(); uparts.Days = AsInteger; uparts.Hours = 0; uparts.Minutes = 0; uparts.Seconds = 0; uparts.MSeconds = 0;
          edbdatetime.MakeDayTimeInterval(uparts, ref uinterval);
          break;
        case 64:
          uparts = new TEDBParsedDayTimeInterval(); uparts.Days = 0; uparts.Hours = AsLargeInt; uparts.Minutes = 0; uparts.Seconds = 0; uparts.MSeconds = 0;
          edbdatetime.MakeDayTimeInterval(uparts, ref uinterval);
          break;
        case 32:
          uparts = new TEDBParsedDayTimeInterval(); uparts.Days = 0; uparts.Hours = 0; uparts.Minutes = AsLargeInt; uparts.Seconds = 0; uparts.MSeconds = 0;
          edbdatetime.MakeDayTimeInterval(uparts, ref uinterval);
          break;
        case 16:
          uparts = new TEDBParsedDayTimeInterval(); uparts.Days = 0; uparts.Hours = 0; uparts.Minutes = 0; uparts.Seconds = AsLargeInt; uparts.MSeconds = 0;
          edbdatetime.MakeDayTimeInterval(uparts, ref uinterval);
          break;
        case 8:
          uparts = new TEDBParsedDayTimeInterval(); uparts.Days = 0; uparts.Hours = 0; uparts.Minutes = 0; uparts.Seconds = 0; uparts.MSeconds = AsLargeInt;
          edbdatetime.MakeDayTimeInterval(uparts, ref uinterval);
          break;
        default:
          ConversionError(AsString, false);
          break;
      };
      break;
    default:
      ConversionError(AsString, false);
      break;
  }

  uresult = uinterval;
  return uresult;
}

/// <summary>
///   <para>SetYearMonthInterval sets the value as a yearmonth interval</para>
/// </summary>
/// <param name="Value">
///   <para>the interval as an ordinal</para>
/// </param>
/// <param name="YearMonthIntervalType">
///   <para>and integer corresponding to the yearmonth type</para>
/// </param>
public void SetYearMonthInterval(int Value, int YearMonthIntervalType)
{
// Stores an interval ordinal of the given type. Interval and raw binary targets take the ordinal
// as is, text targets get it formatted for that type, and numeric targets get the single field the
// type selects.
TEDBParsedYearMonthInterval uparts;
SetNull(false);


  switch (FDataType)
  {
    case 2:
    case 13:
      // Types 2 and 13 store the ordinal directly through SetInteger, with no length check.
      SetInteger(Value);
      break;
    case 1:
      SetString(edbstring.YearMonthIntervalToSQLStr(Value, YearMonthIntervalType));
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString(edbstring.YearMonthIntervalToSQLStr(Value, YearMonthIntervalType));
      }
      else
      {
        SetInteger(Value);
      }
      break;
    case 5:
    case 6:
    case 7:
    case 8:
    case 9:
      switch (YearMonthIntervalType)
      {
        case 4:
          // Type 4 stores only the years part into a numeric target, and type 2 only the months
          // part.
          uparts = edbdatetime.ParseYearMonthInterval(Value, YearMonthIntervalType);
          AsInteger = uparts.Years;
          break;
        case 2:
          uparts = edbdatetime.ParseYearMonthInterval(Value, YearMonthIntervalType);
          AsInteger = uparts.Months;
          break;
        default:
          // Other interval types raise ConversionError for a numeric target.
          ConversionError(edbstring.YearMonthIntervalToSQLStr(Value, YearMonthIntervalType), true);
          break;
      };
      break;
    default:
      ConversionError(edbstring.YearMonthIntervalToSQLStr(Value, YearMonthIntervalType), true);
      break;
  }
}

/// <summary>
///   <para>SetDayTimeInterval sets the value as a daytime interval</para>
/// </summary>
/// <param name="Value">
///   <para>the interval as an ordinal</para>
/// </param>
/// <param name="DayTimeIntervalType">
///   <para>an integer corresponding to the daytime type</para>
/// </param>
public void SetDayTimeInterval([global::System.Runtime.InteropServices.InAttribute] long Value, int DayTimeIntervalType)
{
// Day-time counterpart of SetYearMonthInterval: the ordinal is stored raw, formatted as text, or
// reduced to the single field DayTimeIntervalType selects for a numeric target.
TEDBParsedDayTimeInterval uparts;
SetNull(false);


  switch (FDataType)
  {
    case 2:
    case 14:
      SetLargeInt(Value);
      break;
    case 1:
      SetString(edbstring.DayTimeIntervalToSQLStr(Value, DayTimeIntervalType));
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString(edbstring.DayTimeIntervalToSQLStr(Value, DayTimeIntervalType));
      }
      else
      {
        SetLargeInt(Value);
      }
      break;
    case 5:
    case 6:
    case 7:
    case 8:
    case 9:
      switch (DayTimeIntervalType)
      {
        case 128:
          uparts = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
          // Days go through AsInteger, so a numeric target too small for the count raises
          // RangeError there.
          AsInteger = uparts.Days;
          break;
        case 64:
          uparts = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
          AsLargeInt = uparts.Hours;
          break;
        case 32:
          uparts = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
          AsLargeInt = uparts.Minutes;
          break;
        case 16:
          uparts = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
          AsLargeInt = uparts.Seconds;
          break;
        case 8:
          uparts = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
          AsLargeInt = uparts.MSeconds;
          break;
        default:
          ConversionError(edbstring.DayTimeIntervalToSQLStr(Value, DayTimeIntervalType), true);
          break;
      };
      break;
    default:
      ConversionError(edbstring.DayTimeIntervalToSQLStr(Value, DayTimeIntervalType), true);
      break;
  }
}

/// <summary>
///   <para>Clear resets the value to an empty value of its type.</para>
/// </summary>
public virtual void Clear()
{

  // Resets the stored data to its type's empty value: an empty string or byte array, false, or
  // zero. The null flag is not touched, and type 0 or an unknown code stores nothing.
  switch (FDataType)
  {
    case 1:
      SetString("");
      break;
    case 2:
      // A fresh empty array is stored, replacing the shared FBytes1 buffer.
      FBytes1 = new byte[0];
      SetBytes(FBytes1);
      break;
    case 3:
      if (FSubType == 150)
      {
        SetString("");
      }
      else
      {
        FBytes1 = new byte[0];
        SetBytes(FBytes1);
      }
      break;
    case 4:
      SetBoolean(false);
      break;
    case 5:
      SetSmallInt(0);
      break;
    case 6:
      SetInteger(0);
      break;
    case 7:
      SetLargeInt(0);
      break;
    case 8:
      SetDouble(0);
      break;
    case 9:
      SetCurrency((Currency)0);
      break;
    case 10:
      SetInteger(0);
      break;
    case 11:
      SetInteger(0);
      break;
    case 12:
      SetLargeInt(0);
      break;
    case 13:
      SetInteger(0);
      break;
    case 14:
      SetLargeInt(0);
      break;
    default:
      break;
  }
}

/// <summary>
///   <para>Assign copies the value from another value, converting it when the data types differ.</para>
/// </summary>
/// <param name="FromValue">
///   <para>another TEDBValue to copy from</para>
/// </param>
public virtual void Assign(TEDBValue FromValue)
{
// The null state is copied first; when it becomes null, SetAsNull clears the data and nothing more
// is copied.
Null = FromValue.Null;
if (!Null)
{
  // With equal types the data is copied primitive to primitive with no conversion; otherwise
  // AssignAndConvert converts it.
  if (FDataType == FromValue.DataType)
  {

    switch (FDataType)
    {
      case 0:
        break;
      case 1:
        
            FromValue.GetString(ref FString1);
        SetString(FString1);
        break;
      case 2:
        
            FromValue.GetBytes(ref FBytes1);
        SetBytes(FBytes1);
        break;
      case 3:
        if (FSubType == 150)
        {
          
              FromValue.GetString(ref FString1);
          SetString(FString1);
        }
        else
        {
          SetNull(false);
          
          // The target blob is truncated to 0 bytes and then loaded from the source blob, so no
          // old content remains.
          GetBlob().Size = 0; GetBlob().LoadFromStream(FromValue.GetBlob(), 0);
        };
        break;
      case 4:
        SetBoolean(FromValue.GetBoolean());
        break;
      case 5:
        SetSmallInt(FromValue.GetSmallInt());
        break;
      case 6:
        SetInteger(FromValue.GetInteger());
        break;
      case 7:
        SetLargeInt(FromValue.GetLargeInt());
        break;
      case 8:
        SetDouble(FromValue.GetDouble());
        break;
      case 9:
        // The copied amount is rounded to this value's FScale, which can differ from the source's
        // scale.
        SetCurrency(edbmath.RoundCurr(FromValue.GetCurrency(), FScale));
        break;
      case 10:
        SetInteger(FromValue.GetInteger());
        break;
      case 11:
        SetInteger(FromValue.GetInteger());
        break;
      case 12:
        SetLargeInt(FromValue.GetLargeInt());
        break;
      case 13:
        // Intervals pass the source subtype so the stored ordinal is handled for the source's
        // interval type.
        SetYearMonthInterval(FromValue.GetInteger(), FromValue.SubType);
        break;
      case 14:
        SetDayTimeInterval(FromValue.GetLargeInt(), FromValue.SubType);
        break;
    }
  }
  else
  {
    AssignAndConvert(FromValue);
  }
}
}

/// <summary>
///   <para>Compare compares the value to another using a specified partial length, case sensitivity and collation</para>
/// </summary>
/// <param name="ValueToCompare">
///   <para>the TEDBValue against which to compare</para>
/// </param>
/// <param name="PartialLength">
///   <para>an integer specifying a partial length to compare</para>
/// </param>
/// <param name="CaseInsensitive">
///   <para>a boolean specifying whether compare should be case sensitive</para>
/// </param>
/// <param name="CompareCollation">
///   <para>an integer specifying the collation to use for comparison</para>
/// </param>
public virtual int Compare(TEDBValue ValueToCompare, int PartialLength, bool CaseInsensitive, int CompareCollation)
{
// Orders two values: nulls first, then by value. Two nulls give 0, null against non-null gives -1,
// and non-null against null gives 1.
int result;
bool lnull;
bool rnull;
lnull = Null;
rnull = ValueToCompare.Null;
if (lnull && rnull)
{
  result = 0;
}
else if (!lnull && rnull)
{
  result = 1;
}
else if (lnull && !rnull)
{
  result = -1;
}
else
{
  result = 0;
// Equal types compare natively; different types go to ConvertAndCompare, which converts the other
// operand to this value's type.
if (FDataType == ValueToCompare.DataType)
  {

    switch (FDataType)
    {
      case 0:
        break;
      case 1:
        GetString(ref FString1); ValueToCompare.GetString(ref FString2); result = edbstring.CompareStrings(CompareCollation, FString1, FString2, PartialLength, CaseInsensitive);
        break;
      case 2:
        
            GetBytes(ref FBytes1); ValueToCompare.GetBytes(ref FBytes2); result = edbcommon.CompareBytes(FBytes1, FBytes2);
        break;
      case 3:
        if (FSubType == 150)
        {
          
              GetString(ref FString1); ValueToCompare.GetString(ref FString2); result = edbstring.CompareStrings(CompareCollation, FString1, FString2, PartialLength, CaseInsensitive);
        }
        else
        {
          
              GetBytes(ref FBytes1); ValueToCompare.GetBytes(ref FBytes2); result = edbcommon.CompareBytes(FBytes1, FBytes2);
        };
        break;
      case 4:
        // The boolean locals used for the null flags are reused to hold the two booleans; false
        // orders before true.
        lnull = GetBoolean(); rnull = ValueToCompare.GetBoolean();

        if (lnull == rnull)
        {
          result = 0;
        }
        else if (!lnull && rnull)
        {
          result = -1;
        }
        else
        {
          result = 1;
        };
        break;
      case 5:
        
            short uint16value1 = GetSmallInt(), uint16value2 = ValueToCompare.GetSmallInt();

        if (uint16value1 == uint16value2)
        {
          result = 0;
        }
        else if (uint16value1 < uint16value2)
        {
          result = -1;
        }
        else
        {
          result = 1;
        };
        break;
      case 6:
      case 10:
      case 11:
      case 13:
        
            // Integers, dates, times and year-month intervals all compare as Int32 ordinals.
            int intvalue1 = GetInteger(), intvalue2 = ValueToCompare.GetInteger();

        if (intvalue1 == intvalue2)
        {
          result = 0;
        }
        else if (intvalue1 < intvalue2)
        {
          result = -1;
        }
        else
        {
          result = 1;
        };
        break;
      case 7:
      case 12:
      case 14:
        
            // Large integers, timestamps and day-time intervals all compare as Int64 ordinals.
            long largevalue1 = GetLargeInt(), largevalue2 = ValueToCompare.GetLargeInt();

        if (largevalue1 == largevalue2)
        {
          result = 0;
        }
        else if (largevalue1 < largevalue2)
        {
          result = -1;
        }
        else
        {
          result = 1;
        };
        break;
      case 8:
        
            double dblvalue1 = GetDouble(), dblvalue2 = ValueToCompare.GetDouble();

        if (dblvalue1 == dblvalue2)
        {
          result = 0;
        }
        else if (dblvalue1 < dblvalue2)
        {
          result = -1;
        }
        else
        {
          result = 1;
        };
        break;
      case 9:
        
            Currency curvalue1 = GetCurrency(), curvalue2 = ValueToCompare.GetCurrency();

        if (curvalue1 == curvalue2)
        {
          result = 0;
        }
        else if (curvalue1 < curvalue2)
        {
          result = -1;
        }
        else
        {
          result = 1;
        };
        break;
    }
  }
  else
  {
    result = ConvertAndCompare(ValueToCompare, PartialLength, CaseInsensitive, CompareCollation);
  };
}
return result;
}

/// <summary>
///   <para>Save stores the value to a stream.</para>
/// </summary>
/// <param name="Stream">
///   <para>a TEDBMemoryStream to use as a target</para>
/// </param>
public virtual void Save(TEDBMemoryStream Stream)
{
// Writes a null flag, then the payload only when not null; no type code is written.
Stream.WriteBoolean(Null);
if (!Null)
{
  
        switch (FDataType)
  {
    case 0:
      break;
    case 1:
      
            GetString(ref FString1);
      // Strings are encoded with FCodePage, so the loading value needs the same code page.
      Stream.WriteString(FString1, 0, false, FCodePage);
      break;
    case 2:
      
            GetBytes(ref FBytes1);
      Stream.WriteBytes(FBytes1, 0, false);
      break;
    case 3:
      // A blob is written as an Int32 length followed by its bytes, also for the text subtype 150.
      Stream.WriteInteger((int)(GetBlob().Size));
      
            GetBlob().SaveToStream(Stream, 0);
      break;
    case 4:
      Stream.WriteBoolean(GetBoolean());
      break;
    case 5:
      Stream.WriteSmallInt(GetSmallInt());
      break;
    case 6:
    case 10:
    case 11:
    case 13:
      Stream.WriteInteger(GetInteger());
      break;
    case 7:
    case 12:
    case 14:
      Stream.WriteLargeInt(GetLargeInt());
      break;
    case 8:
      Stream.WriteDouble(GetDouble());
      break;
    case 9:
      Stream.WriteCurrency(GetCurrency());
      break;
  }
}
}

/// <summary>
///   <para>Load reads the value from a stream.</para>
/// </summary>
/// <param name="Stream">
///   <para>a TEDBMemoryStream to use as a source</para>
/// </param>
public virtual void Load(TEDBMemoryStream Stream)
{
// Reads the null flag back through the Null setter, which clears the data when it is true; the
// payload is read only when false.
Null = Stream.ReadBoolean();
if (!Null)
{
  
        switch (FDataType)
  {
    case 0:
      break;
    case 1:
      // The string is decoded with this value's FCodePage.
      Stream.ReadString(ref FString1, false, FCodePage);
      SetString(FString1);
      break;
    case 2:
      Stream.ReadBytes(ref FBytes1, false);
      SetBytes(FBytes1);
      break;
    case 3:
      int ulength = (Stream.ReadInteger());
      // A positive length hands the stream itself to SetBlob to read that many bytes; otherwise
      // SetBlob gets a null stream and the length as read.
      if (ulength > 0)
      {
        SetBlob(Stream, ulength);
      }
      else
      {
        SetBlob(null, (int)(ulength));
      };
      break;
    case 4:
      SetBoolean(Stream.ReadBoolean());
      break;
    case 5:
      SetSmallInt(Stream.ReadSmallInt());
      break;
    case 6:
    case 10:
    case 11:
    case 13:
      SetInteger(Stream.ReadInteger());
      break;
    case 7:
    case 12:
    case 14:
      SetLargeInt(Stream.ReadLargeInt());
      break;
    case 8:
      SetDouble(Stream.ReadDouble());
      break;
    case 9:
      // A loaded currency amount is rounded to this value's FScale.
      SetCurrency(edbmath.RoundCurr(Stream.ReadCurrency(), FScale));
      break;
  }
}
}

/// <summary>
///   <para>Free destroys an object.</para>
/// </summary>
public void Free()
{
// This method and the ones below delegate to TObjectHelper with this instance or the given dr.
global::Borland.Delphi.TObjectHelper.Free(this);
}
[return: global::Borland.Delphi.TAliasTypeAttribute(typeof(global::Borland.Delphi.g))]
public global::Borland.Delphi.g ClassType()
{
  return global::Borland.Delphi.TObjectHelper.ClassType(this);
}
[global::Borland.Delphi.TMethodAttribute(4U)]
public static string ClassName(dr Self)
{
  return global::Borland.Delphi.TObjectHelper.ClassName(Self);
}
[global::Borland.Delphi.TMethodAttribute(4U)]
public static bool ClassNameIs(dr Self, [global::System.Runtime.InteropServices.InAttribute] string Name)
{
  return global::Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
}
[global::Borland.Delphi.TMethodAttribute(4U)]
[return: global::Borland.Delphi.TAliasTypeAttribute(typeof(global::Borland.Delphi.g))]
public static global::Borland.Delphi.g ClassParent(dr Self)
{
  return global::Borland.Delphi.TObjectHelper.ClassParent(Self);
}
[global::Borland.Delphi.TMethodAttribute(4U)]
public static global::System.Type ClassInfo(dr Self)
{
  return global::Borland.Delphi.TObjectHelper.ClassInfo(Self);
}
[global::Borland.Delphi.TMethodAttribute(4U)]
public static bool InheritsFrom(dr Self, global::Borland.Delphi.g AClass)
{
  return global::Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
}
[global::Borland.Delphi.TMethodAttribute(4U)]
public static global::System.Reflection.MemberInfo MethodAddress(dr Self, [global::System.Runtime.InteropServices.InAttribute] string AName)
{
  return global::Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
}
[global::Borland.Delphi.TMethodAttribute(4U)]
public static string MethodName(dr Self, global::System.Reflection.MemberInfo ACode)
{
  return global::Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
}
public object FieldAddress([global::System.Runtime.InteropServices.InAttribute] string AName)
{
  return global::Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
}
public void Dispatch(ref object Message)
{
  global::Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
}
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
[global::System.CLSCompliantAttribute(false)]
public class dr : global::Borland.Delphi.g
{
  public static dr aah;
  /// <summary>
  /// Records TEDBValue's type handle in FInstanceTypeHandle.
  /// </summary>
  public dr()
  {
    FInstanceTypeHandle = typeof(TEDBValue).TypeHandle;
  }
  public virtual object xg(int CharacterSetToUse)
  {
    object result = default(object);
    return result;
  }
  /// <summary>
  /// Creates the shared instance aah and forces TEDBValue's static initialisation to run.
  /// </summary>
  static dr()
  {
    aah = new dr();
    global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBValue).TypeHandle);
  }
}
  static TEDBValue()
  {
    // Runs the edbvalue class constructor before TEDBValue is first used.
    global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbvalue).TypeHandle);
  }
}
}
