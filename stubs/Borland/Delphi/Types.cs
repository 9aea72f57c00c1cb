// Replacement of the Delphi runtime library piece: the Delphi value types (Currency, TDateTime, AnsiString, AnsiChar, NativeInt, LongBool) and text-file records, written from the callers.
using System;
using System.Globalization;
using System.IO;

namespace Borland.Delphi
{
	/// <summary>Delphi Currency: a fixed-point number with four decimals, stored as a 64-bit count of ten-thousandths.</summary>
	[Serializable]
	public struct Currency : IComparable, IComparable<Currency>, IEquatable<Currency>, IFormattable
	{
		private const long Scale = 10000;

		private long FValue;

		public static Currency FromRaw(long Value)
		{
			Currency Result;
			Result.FValue = Value;
			return Result;
		}

		public static Currency FromDecimal(decimal Value)
		{
			return FromRaw(decimal.ToInt64(decimal.Round(Value * Scale, MidpointRounding.ToEven)));
		}

		/// <summary>As the runtime library converts a real number: the value times 10000, rounded half to even to the 64-bit count; outside its range (or NaN) it overflows.</summary>
		public static Currency FromDouble(double Value)
		{
			double Scaled = Math.Round(Value * Scale);
			if (!(Scaled >= long.MinValue && Scaled < -(double)long.MinValue))
				throw new OverflowException();
			return FromRaw((long)Scaled);
		}

		public decimal ToDecimal()
		{
			return (decimal)FValue / Scale;
		}

		public double ToDouble()
		{
			return (double)FValue / Scale;
		}

		/// <summary>The eight bytes of the stored value, low byte first.</summary>
		public static byte[] ToBytes(Currency Value)
		{
			return BitConverter.GetBytes(Value.FValue);
		}

		public static Currency FromBytes(byte[] Value)
		{
			return FromRaw(BitConverter.ToInt64(Value, 0));
		}

		public static Currency Parse(string Value)
		{
			return FromDecimal(decimal.Parse(Value, NumberStyles.Number | NumberStyles.AllowExponent));
		}

		/// <summary>Trunc: the whole part, the fraction dropped toward zero.</summary>
		public static long op_Trunc(Currency Value)
		{
			return Value.FValue / Scale;
		}

		public static implicit operator Currency(int Value) { return FromRaw(Value * Scale); }
		public static implicit operator Currency(long Value) { return FromRaw(checked(Value * Scale)); }
		public static implicit operator Currency(double Value) { return FromDouble(Value); }
		public static implicit operator Currency(decimal Value) { return FromDecimal(Value); }
		public static explicit operator double(Currency Value) { return Value.ToDouble(); }
		public static explicit operator decimal(Currency Value) { return Value.ToDecimal(); }

		public static Currency operator +(Currency A, Currency B) { return FromRaw(checked(A.FValue + B.FValue)); }
		public static Currency operator -(Currency A, Currency B) { return FromRaw(checked(A.FValue - B.FValue)); }
		public static Currency operator -(Currency A) { return FromRaw(checked(-A.FValue)); }
		public static Currency operator *(Currency A, Currency B) { return FromDecimal(A.ToDecimal() * B.ToDecimal()); }
		/// <summary>Division gives a real number, as Delphi's "/" does.</summary>
		public static double operator /(Currency A, Currency B) { return (double)(A.ToDecimal() / B.ToDecimal()); }
		public static bool operator ==(Currency A, Currency B) { return A.FValue == B.FValue; }
		public static bool operator !=(Currency A, Currency B) { return A.FValue != B.FValue; }
		public static bool operator <(Currency A, Currency B) { return A.FValue < B.FValue; }
		public static bool operator >(Currency A, Currency B) { return A.FValue > B.FValue; }
		public static bool operator <=(Currency A, Currency B) { return A.FValue <= B.FValue; }
		public static bool operator >=(Currency A, Currency B) { return A.FValue >= B.FValue; }

		public int CompareTo(Currency Other) { return FValue.CompareTo(Other.FValue); }
		public int CompareTo(object Other) { return Other is Currency ? CompareTo((Currency)Other) : 1; }
		public bool Equals(Currency Other) { return FValue == Other.FValue; }
		public override bool Equals(object Other) { return Other is Currency && Equals((Currency)Other); }
		public override int GetHashCode() { return FValue.GetHashCode(); }
		public override string ToString() { return ToDecimal().ToString(CultureInfo.CurrentCulture); }
		public string ToString(string Format, IFormatProvider Provider) { return ToDecimal().ToString(Format, Provider); }
	}

	/// <summary>Delphi TDateTime: days since 30 December 1899 in the whole part, the time of day in the fraction.</summary>
	[Serializable]
	public struct TDateTime : IComparable, IComparable<TDateTime>, IEquatable<TDateTime>
	{
		private static readonly DateTime Epoch = new DateTime(1899, 12, 30);

		private double FValue;

		public TDateTime(double Value)
		{
			FValue = Value;
		}

		/// <summary>Trunc: the whole days, the fraction dropped toward zero.</summary>
		public static long op_Trunc(TDateTime Value)
		{
			return (long)Math.Truncate(Value.FValue);
		}

		/// <summary>The time of day alone (the fraction; for dates before day zero it is negative, as the value is).</summary>
		public TDateTime Time()
		{
			return new TDateTime(FValue - Math.Truncate(FValue));
		}

		public static TDateTime FromDateTime(DateTime Value)
		{
			// Before day zero the fraction counts forward from the whole (negative) day, as in Delphi.
			double Days = Math.Floor((Value.Date - Epoch).TotalDays);
			double Fraction = Value.TimeOfDay.TotalDays;
			return new TDateTime(Days >= 0 ? Days + Fraction : Days - Fraction);
		}

		public DateTime ToDateTime()
		{
			double Days = Math.Truncate(FValue);
			double Fraction = Math.Abs(FValue - Days);
			return Epoch.AddDays(Days).AddMilliseconds(Math.Round(Fraction * 86400000d));
		}

		public static explicit operator TDateTime(double Value) { return new TDateTime(Value); }
		public static explicit operator TDateTime(int Value) { return new TDateTime(Value); }
		public static explicit operator TDateTime(DateTime Value) { return FromDateTime(Value); }
		public static explicit operator double(TDateTime Value) { return Value.FValue; }
		public static explicit operator DateTime(TDateTime Value) { return Value.ToDateTime(); }

		public static TDateTime operator +(TDateTime A, double B) { return new TDateTime(A.FValue + B); }
		public static TDateTime operator -(TDateTime A, double B) { return new TDateTime(A.FValue - B); }
		public static bool operator <(TDateTime A, TDateTime B) { return A.FValue < B.FValue; }
		public static bool operator >(TDateTime A, TDateTime B) { return A.FValue > B.FValue; }

		public int CompareTo(TDateTime Other) { return FValue.CompareTo(Other.FValue); }
		public int CompareTo(object Other) { return Other is TDateTime ? CompareTo((TDateTime)Other) : 1; }
		public bool Equals(TDateTime Other) { return FValue == Other.FValue; }
		public override bool Equals(object Other) { return Other is TDateTime && Equals((TDateTime)Other); }
		public override int GetHashCode() { return FValue.GetHashCode(); }
		public override string ToString() { return ToDateTime().ToString(CultureInfo.CurrentCulture); }
	}

	/// <summary>Delphi AnsiString: one byte per character.</summary>
	[Serializable]
	public struct AnsiString
	{
		public byte[] Data;

		public override string ToString() { return Data == null ? string.Empty : Units.System.AnsiEncoding.GetString(Data); }
	}

	/// <summary>Delphi AnsiChar: a one-byte character.</summary>
	[Serializable]
	public struct AnsiChar : IEquatable<AnsiChar>, IComparable<AnsiChar>
	{
		public byte Value;

		public AnsiChar(byte Value)
		{
			this.Value = Value;
		}

		public static explicit operator AnsiChar(byte Value) { return new AnsiChar(Value); }
		public static explicit operator AnsiChar(int Value) { return new AnsiChar(unchecked((byte)Value)); }
		public static explicit operator byte(AnsiChar Value) { return Value.Value; }

		public bool Equals(AnsiChar Other) { return Value == Other.Value; }
		public int CompareTo(AnsiChar Other) { return Value.CompareTo(Other.Value); }
		public override bool Equals(object Other) { return Other is AnsiChar && Equals((AnsiChar)Other); }
		public override int GetHashCode() { return Value; }
		public override string ToString() { return ((char)Value).ToString(); }
	}

	/// <summary>Delphi NativeInt: a pointer-sized integer (a module handle, for instance).</summary>
	[Serializable]
	public struct NativeInt : IEquatable<NativeInt>
	{
		public IntPtr Value;

		public NativeInt(IntPtr Value)
		{
			this.Value = Value;
		}

		public static implicit operator NativeInt(IntPtr Value) { return new NativeInt(Value); }
		public static implicit operator IntPtr(NativeInt Value) { return Value.Value; }

		public bool Equals(NativeInt Other) { return Value == Other.Value; }
		public override bool Equals(object Other) { return Other is NativeInt && Equals((NativeInt)Other); }
		public override int GetHashCode() { return Value.GetHashCode(); }
		public override string ToString() { return Value.ToString(); }
	}

	/// <summary>Delphi LongBool: a four-byte boolean (0 is false, anything else true), as Windows calls return it.</summary>
	[Serializable]
	public struct LongBool : IEquatable<LongBool>
	{
		public int Value;

		public static bool operator ==(LongBool A, int B) { return A.Value == B; }
		public static bool operator !=(LongBool A, int B) { return A.Value != B; }

		public bool Equals(LongBool Other) { return (Value != 0) == (Other.Value != 0); }
		public override bool Equals(object Other) { return Other is LongBool && Equals((LongBool)Other); }
		public override int GetHashCode() { return Value != 0 ? 1 : 0; }
		public override string ToString() { return (Value != 0).ToString(); }
	}

	/// <summary>Base of a type declared as a distinct copy of another ("type X = type Y").</summary>
	public class TUniqueTypeModifier
	{
	}

	/// <summary>A unit's finalization section, run when the program ends.</summary>
	public delegate void _FinalizeHandler();

	/// <summary>Opens and closes the device behind a Delphi text file.</summary>
	public interface ITextDeviceFactory
	{
		int Open(Text t, ushort Mode);

		int Close(Text t);
	}

	/// <summary>Delphi text file record (TextFile).</summary>
	public class Text
	{
		public ushort Mode = 0xD7B0;
		public string Filename = string.Empty;
		public TextReader Reader;
		public TextWriter Writer;
	}
}
