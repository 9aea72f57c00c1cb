/*
 * Two static helper classes. edbenv keeps a growable list of locales in static fields:
 * TotalLocales counts the entries, LocalesCapacity is the allocated length and LocalesArray holds
 * them. It also packs and unpacks locale IDs and sets or clears comparison flags in bits 20 to 23
 * of the same int. It maps a locale to an ANSI code page and fetches system error text through
 * FormatMessage. edbmath holds min and max, wrap-around increments, thin trigonometry wrappers,
 * and truncation and rounding to a number of decimals for double and Currency, built on
 * PowerFloat, PowerCurr, FloorFloat and FloorCurr.
 */
using Borland.Delphi;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
namespace Evberel.TelriTia.Data.Engine.Units
{
	/// <summary>
	/// All members are static, so the locale list is one shared list for the whole process. Nothing
	/// here guards it against concurrent AddLocale calls.
	/// </summary>
	public sealed class edbenv
	{
		/// <summary>
		/// Equals the literal block size 64 that SetLocalesCapacity passes to
		/// edbcommon.BlockOffset.
		/// </summary>
		public const byte LOCALE_EXPAND_COUNT = 64;
		public const ushort MAX_LOCALE = 1024;
		public const byte LOCALE_UNICODE = 0;
		public const string UNICODE_LONG_NAME = "Unicode (Binary)";
		public const string UNICODE_SHORT_NAME = "UNI";
		public const string DEFAULT_LOCALE_NAME = "UNI";
		/// <summary>
		/// These four are bit positions, not masks: GetLocaleFlag shifts 1 by them, so
		/// LOCALE_IGNORECASE stands for 0x100000.
		/// </summary>
		public const byte LOCALE_IGNORECASE = 20;
		public const byte LOCALE_IGNOREACCENT = 21;
		public const byte LOCALE_IGNOREKANA = 22;
		public const byte LOCALE_IGNOREWIDTH = 23;
		/// <summary>
		/// AddLocale checks for this primary and sublanguage pair (language ID 1031) and then adds
		/// a second, phone-book entry with sort ID 1.
		/// </summary>
		public const byte LANG_GERMAN = 7;
		public const byte SUBLANG_GERMAN = 1;
		public const byte SORT_GERMAN_PHONE_BOOK = 1;
		public const string GERMAN_PHONE_LONG_NAME = "German (German Phone Book)";
		public const string GERMAN_PHONE_SHORT_NAME = "DEP";
		public const ushort MAX_USERNAME_LENGTH = 256;
		public const byte CSIDL_LOCAL_APPDATA = 28;
		public const byte CSIDL_COMMON_APPDATA = 35;
		public const ushort MAX_MESSAGE_LEN = 256;
		/// <summary>
		/// Bits combined into the dwFlags argument of FormatMessage; OSErrorMessage uses the
		/// FROM_SYSTEM, IGNORE_INSERTS and ARGUMENT_ARRAY bits.
		/// </summary>
		public const ushort FORMAT_MESSAGE_ALLOCATE_BUFFER = 256;
		public const ushort FORMAT_MESSAGE_IGNORE_INSERTS = 512;
		public const ushort FORMAT_MESSAGE_FROM_STRING = 1024;
		public const ushort FORMAT_MESSAGE_FROM_HMODULE = 2048;
		public const ushort FORMAT_MESSAGE_FROM_SYSTEM = 4096;
		public const ushort FORMAT_MESSAGE_ARGUMENT_ARRAY = 8192;
		public const byte FORMAT_MESSAGE_MAX_WIDTH_MASK = 255;
		/// <summary>
		/// Number of filled slots; the entries used are LocalesArray[0] to
		/// LocalesArray[TotalLocales - 1].
		/// </summary>
		internal static int TotalLocales;
		/// <summary>
		/// Allocated length of LocalesArray, which can be larger than TotalLocales.
		/// </summary>
		internal static int LocalesCapacity;
		internal static TEDBLocale[] LocalesArray;
		/// <summary>
		/// Runs the class constructors of the units this one uses before InitializeUnit, so that
		/// their static state exists first.
		/// </summary>
		static edbenv()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbenv).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbtype).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbcommon).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbstring).TypeHandle);
			InitializeUnit();
		}
		public static void SetLocalesCapacity(int Value)
		{
			Value = edbcommon.BlockOffset(Value, 64);
			// Capacity only grows; a request at or below the current capacity leaves the array and
			// all its entries as they are.
			if ((Value > LocalesCapacity))
			{
				TEDBLocale[] OldLocales = LocalesArray;
				int NewLength = Value;
				if (Value < 0)
				{
					NewLength = 0;
				}
				TEDBLocale[] NewLocales = new TEDBLocale[NewLength];
				// Existing entries are copied to the same indexes; the new slots stay null until
				// AddLocale fills them.
				if ((Value > 0) && (OldLocales != null))
				{
					int CopyCount = OldLocales.Length;
					if (CopyCount > Value)
					{
						CopyCount = Value;
					}
					if (CopyCount > 0)
					{
						Array.Copy(OldLocales, NewLocales, CopyCount);
					}
				}
				LocalesArray = NewLocales;
				LocalesCapacity = Value;
			}
		}
		public static ushort GetLanguageID(byte PrimaryLanguageID, byte SubLanguageID)
		{
			// The primary language goes in bits 0 to 9 and the sublanguage in bits 10 to 15, e.g.
			// (7, 1) gives 1 << 10 | 7 = 1031.
			ushort LanguageID = (ushort)(((int)SubLanguageID) << 10 | ((int)PrimaryLanguageID));
			return LanguageID;
		}
		public static int GetLocaleID(ushort LanguageID, ushort SortID)
		{
			// The sort ID goes in the upper 16 bits, e.g. (1031, 1) gives 65536 + 1031 = 66567.
			// The flag bits 20 to 23 fall inside this upper part.
			int LocaleID = (int)(((int)SortID) << 16 | ((int)LanguageID));
			return LocaleID;
		}
		public static ushort GetPrimaryLanguageID(int LocaleID)
		{
			// Keeps the low 16 bits and then the low 10, so 66567 gives 1031 and then 7.
			ushort PrimaryLanguageID = (ushort)((int)((uint)LocaleID << 16 >> 16) & 1023);
			return PrimaryLanguageID;
		}
		public static ushort GetSubLanguageID(int LocaleID)
		{
			// Keeps the low 16 bits and then shifts right by 10, so 66567 gives 1031 >> 10 = 1.
			ushort SubLanguageID = (ushort)((uint)LocaleID << 16 >> 16 >> 10);
			return SubLanguageID;
		}
		/// <summary>
		/// An empty short name adds nothing. Otherwise one call adds one entry, or two when the ID
		/// is German with sublanguage 1.
		/// </summary>
		public static void AddLocale(int LocaleID, [In] string ShortLanguageName, [In] string LongLanguageName)
		{
			if ((Borland.Delphi.Units.System.CompareStr(ShortLanguageName, "") != 0))
			{
				// The count is raised before SetLocalesCapacity so that the array is already long
				// enough for index TotalLocales - 1.
				TotalLocales++;
				SetLocalesCapacity(TotalLocales);
				LocalesArray[TotalLocales - 1] = new TEDBLocale();
				TEDBLocale Locale = LocalesArray[TotalLocales - 1];
				Locale.ID = LocaleID;
				Locale.Name = LongLanguageName;
				// Only these four IDs change the short name; every other ID keeps
				// ShortLanguageName unchanged.
				switch (LocaleID)
				{
				case 1068:
					Locale.ShortName = string.Concat(ShortLanguageName, "L");
					break;
				case 1091:
					Locale.ShortName = string.Concat(ShortLanguageName, "L");
					break;
				case 2092:
					Locale.ShortName = string.Concat(ShortLanguageName, "C");
					break;
				case 2115:
					Locale.ShortName = string.Concat(ShortLanguageName, "C");
					break;
				default:
					Locale.ShortName = ShortLanguageName;
					break;
				}
				// Only the language part is tested, so any ID whose low 16 bits are 1031 also
				// triggers this. The extra entry goes right after the one just added, with ID
				// 66567 and short name DEP.
				if (((GetPrimaryLanguageID(LocaleID) == 7) && (GetSubLanguageID(LocaleID) == 1)))
				{
					TotalLocales++;
					SetLocalesCapacity(TotalLocales);
					LocalesArray[TotalLocales - 1] = new TEDBLocale();
					TEDBLocale PhoneBookLocale = LocalesArray[TotalLocales - 1];
					PhoneBookLocale.ID = GetLocaleID(GetLanguageID(7, 1), 1);
					PhoneBookLocale.Name = GERMAN_PHONE_LONG_NAME;
					PhoneBookLocale.ShortName = GERMAN_PHONE_SHORT_NAME;
				}
			}
		}
		/// <summary>
		/// Calls the Win32 FormatMessage; SetLastError lets Marshal.GetLastWin32Error read the
		/// error code after a call.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "FormatMessage", CharSet = CharSet.Unicode, SetLastError = true)]
		[SuppressUnmanagedCodeSecurity]
		public static extern uint FormatMessage(uint dwFlags, IntPtr lpSource, uint dwMessageId, uint dwLanguageId, StringBuilder lpBuffer, uint nSize, IntPtr Arguments);
		public static bool GetLocaleFlag(int LocaleID, int LocaleFlag)
		{
			// C# masks the shift count to 5 bits, so LocaleFlag 20 tests bit 20 (0x100000) and
			// LocaleFlag 52 would also test bit 20.
			bool FlagSet = (LocaleID & (int)((uint)1 << LocaleFlag)) != 0;
			return FlagSet;
		}
		public static void SetLocaleFlag(ref int LocaleID, int LocaleFlag)
		{
			// Changes the caller's variable through ref; the other bits stay as they are.
			LocaleID |= (int)((uint)1 << LocaleFlag);
		}
		public static void ClearLocaleFlag(ref int LocaleID, int LocaleFlag)
		{
			LocaleID &= ~(int)((uint)1 << LocaleFlag);
		}
		/// <summary>
		/// Removes all four comparison flags and leaves the language and the sort bits below bit 20
		/// unchanged.
		/// </summary>
		public static void ClearLocaleFlags(ref int LocaleID)
		{
			ClearLocaleFlag(ref LocaleID, 20);
			ClearLocaleFlag(ref LocaleID, 21);
			ClearLocaleFlag(ref LocaleID, 22);
			ClearLocaleFlag(ref LocaleID, 23);
		}
		/// <summary>
		/// Copies the four comparison flags (bits 20 to 23) of SourceLocaleID onto DestLocaleID;
		/// the other bits of DestLocaleID stay as they are.
		/// </summary>
		public static void CopyLocaleFlags(int SourceLocaleID, ref int DestLocaleID)
		{
			for (int LocaleFlag = LOCALE_IGNORECASE; LocaleFlag <= LOCALE_IGNOREWIDTH; LocaleFlag++)
			{
				if (GetLocaleFlag(SourceLocaleID, LocaleFlag))
				{
					SetLocaleFlag(ref DestLocaleID, LocaleFlag);
				}
				else
				{
					ClearLocaleFlag(ref DestLocaleID, LocaleFlag);
				}
			}
		}
		/// <summary>
		/// The ANSI code page of a locale (its comparison flags are ignored). The Unicode locale 0,
		/// and a locale the system does not know, give the Western code page 1252.
		/// </summary>
		public static int LocaleToCodePage(int LocaleID)
		{
			int CodePage = 1252;
			// A flagged ID such as 1031 | 0x100000 becomes 1031 here, so the culture lookup sees a
			// plain locale ID.
			ClearLocaleFlags(ref LocaleID);
			if (LocaleID != LOCALE_UNICODE)
			{
				// GetCultureInfo throws CultureNotFoundException, a subclass of ArgumentException,
				// for an unknown ID; the catch then keeps 1252. A code page of 0 also keeps 1252.
				try
				{
					int Found = System.Globalization.CultureInfo.GetCultureInfo(LocaleID).TextInfo.ANSICodePage;
					if (Found != 0)
					{
						CodePage = Found;
					}
				}
				catch (ArgumentException)
				{
				}
			}
			return CodePage;
		}
		public static void Sleep(uint Value)
		{
			// The cast keeps the bit pattern, so uint.MaxValue becomes -1, which Thread.Sleep
			// treats as an infinite wait.
			Thread.Sleep((int)Value);
		}
		public static string OSErrorMessage(int ErrorCode)
		{
			StringBuilder Buffer = new StringBuilder();
			// Setting Length to 256 fills the builder with null characters, matching the size 256
			// passed as nSize below.
			Buffer.Length = 256;
			// Language 0 lets the system choose the message language. The returned character count
			// is not used; the text is read back from the builder.
			FormatMessage((uint)(FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS | FORMAT_MESSAGE_ARGUMENT_ARRAY), IntPtr.Zero, (uint)ErrorCode, 0u, Buffer, 256u, IntPtr.Zero);
			string Message = Buffer.ToString();
			return Message;
		}
		public static void InitializeUnit()
		{
		}
		private sealed class UnitTypes
		{
			private TEDBLocale TEDBLocale;
			private TEDBLocale[] TEDBLocales;
			private TEDBEnvironment TEDBEnvironment;
		}
	}
}

namespace Evberel.TelriTia.Data.Engine.Units
{
	/// <summary>
	/// Static numeric helpers. The rounding and truncation methods below call PowerFloat,
	/// FloorFloat, PowerCurr and FloorCurr.
	/// </summary>
	public sealed class edbmath
	{
		static edbmath()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbmath).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(edbtype).TypeHandle);
			InitializeUnit();
		}
		public static short Min(short Value1, short Value2)
		{
			// On equal values Value2 is returned, which is the same number.
			short Result = Value2;
			if ((Value1 < Value2))
			{
				Result = Value1;
			}
			return Result;
		}
		public static int Min(int Value1, int Value2)
		{
			int Result = Value2;
			if ((Value1 < Value2))
			{
				Result = Value1;
			}
			return Result;
		}
		public static long Min(long Value1, long Value2)
		{
			long Result = Value2;
			if ((Value1 < Value2))
			{
				Result = Value1;
			}
			return Result;
		}
		public static short Max(short Value1, short Value2)
		{
			short Result = Value2;
			if ((Value1 > Value2))
			{
				Result = Value1;
			}
			return Result;
		}
		public static int Max(int Value1, int Value2)
		{
			int Result = Value2;
			if ((Value1 > Value2))
			{
				Result = Value1;
			}
			return Result;
		}
		public static long Max(long Value1, long Value2)
		{
			long Result = Value2;
			if ((Value1 > Value2))
			{
				Result = Value1;
			}
			return Result;
		}
		public static ushort WrapIncWord(ushort Value, [DefaultParameterValue((ushort)1), Optional] ushort IncrementBy)
		{
			ushort Result;
			// Only the maximum is reset to 0 before adding, so 65535 + 1 gives 1 while 65534 + 1
			// gives 65535.
			if ((Value == 65535))
			{
				Result = 0;
			}
			else
			{
				Result = Value;
			}
			Result += IncrementBy;
			return Result;
		}
		public static int WrapIncInteger(int Value, [DefaultParameterValue(1), Optional] int IncrementBy)
		{
			int Result;
			// As in WrapIncWord, only int.MaxValue restarts from 0: 2147483647 + 1 gives 1.
			if ((Value == 2147483647))
			{
				Result = 0;
			}
			else
			{
				Result = Value;
			}
			Result += IncrementBy;
			return Result;
		}
		public static uint WrapIncLongWord(uint Value, [DefaultParameterValue(1u), Optional] uint IncrementBy)
		{
			uint Result;
			// Only 4294967295 restarts from 0, so it gives 0 + IncrementBy.
			if ((Value == 4294967295u))
			{
				Result = 0u;
			}
			else
			{
				Result = Value;
			}
			Result += IncrementBy;
			return Result;
		}
		[return: Extended]
		public static double ArcCos([In] [Extended] double X)
		{
			double Result = Math.Acos(X);
			return Result;
		}
		[return: Extended]
		public static double ArcSin([In] [Extended] double X)
		{
			double Result = Math.Asin(X);
			return Result;
		}
		[return: Extended]
		public static double ArcTan2([In] [Extended] double Y, [In] [Extended] double X)
		{
			double Result = Math.Atan2(Y, X);
			return Result;
		}
		[return: Extended]
		public static double Tan([In] [Extended] double X)
		{
			double Result = Math.Tan(X);
			return Result;
		}
		[return: Extended]
		public static double Cotan([In] [Extended] double X)
		{
			// At X = 0 the tangent is 0, so this division gives positive infinity rather than an
			// exception.
			double Result = 1.0 / Math.Tan(X);
			return Result;
		}
		[return: Extended]
		public static double RadToDeg([In] [Extended] double Radians)
		{
			// The factor is 180 / π. An infinite or NaN product, including one from a NaN input,
			// raises OverflowException.
			double Degrees = Radians * 57.29577951308232;
			if ((double.IsInfinity(Degrees) || double.IsNaN(Degrees)))
			{
				throw new OverflowException();
			}
			return Degrees;
		}
		[return: Extended]
		public static double DegToRad([In] [Extended] double Degrees)
		{
			// The factor is π / 180, with the same overflow check as RadToDeg.
			double Radians = Degrees * 0.017453292519943295;
			if ((double.IsInfinity(Radians) || double.IsNaN(Radians)))
			{
				throw new OverflowException();
			}
			return Radians;
		}
		[return: Extended]
		public static double Log10([In] [Extended] double X)
		{
			double Result = Math.Log10(X);
			return Result;
		}
		[return: Extended]
		public static double Power([In] [Extended] double Base, [In] [Extended] double Exponent)
		{
			double Result = Math.Pow(Base, Exponent);
			return Result;
		}
		public static int Ceil([In] [Extended] double X)
		{
			// Math.Ceiling already gives a whole number, so Trunc only changes its type before it
			// is narrowed to int.
			int Result = (int)Borland.Delphi.Units.System.Trunc(Math.Ceiling(X));
			return Result;
		}
		public static int Floor([In] [Extended] double X)
		{
			int Result = (int)Borland.Delphi.Units.System.Trunc(Math.Floor(X));
			return Result;
		}
		[return: Extended]
		public static double TruncateFloat([Extended] double Value, int Decimals)
		{
			double Result;
			if ((Value != 0.0))
			{
				// Decimals is capped at 20, and zero or a negative count truncates to a whole
				// number.
				if ((Decimals > 20))
				{
					Decimals = 20;
				}
				if ((Decimals > 0))
				{
					// Scales up, drops the fraction toward zero, then scales back: 3.14159 with 2
					// decimals gives 314.159, then 314, then 3.14.
					double Truncated = (double)Borland.Delphi.Units.System.Trunc(Value * PowerFloat(10.0, Decimals));
					if ((double.IsInfinity(Truncated) || double.IsNaN(Truncated)))
					{
						throw new OverflowException();
					}
					Result = Truncated / PowerFloat(10.0, Decimals);
					if ((double.IsInfinity(Result) || double.IsNaN(Result)))
					{
						throw new OverflowException();
					}
				}
				else
				{
					Result = (double)Borland.Delphi.Units.System.Trunc(Value);
					if ((double.IsInfinity(Result) || double.IsNaN(Result)))
					{
						throw new OverflowException();
					}
				}
			}
			else
			{
				Result = 0.0;
			}
			return Result;
		}
		[return: Extended]
		public static double RoundFloat([Extended] double Value, int Decimals)
		{
			double Result;
			if ((Value != 0.0))
			{
				if ((Decimals > 20))
				{
					Decimals = 20;
				}
				if ((Value > 0.0))
				{
					if ((Decimals > 0))
					{
						// Multiplying by 10^Decimals scales up, and adding 0.5 before truncation
						// rounds half away from zero; 1.235 with 2 decimals gives 124 / 100.
						double Scaled = Value * PowerFloat(10.0, Decimals) + 0.5;
						if ((double.IsInfinity(Scaled) || double.IsNaN(Scaled)))
						{
							throw new OverflowException();
						}
						Result = FloorFloat(Scaled, Decimals) / PowerFloat(10.0, Decimals);
						if ((double.IsInfinity(Result) || double.IsNaN(Result)))
						{
							throw new OverflowException();
						}
					}
					else
					{
						// With no decimals, positives round half up: 2.5 + 0.5 = 3.0, and Int
						// gives 3.
						double Shifted = Value + 0.5;
						if ((double.IsInfinity(Shifted) || double.IsNaN(Shifted)))
						{
							throw new OverflowException();
						}
						Result = FloorFloat(Shifted, 0);
					}
				}
				else if ((Decimals > 0))
				{
					// Negatives subtract 0.5 because FloorFloat truncates toward zero: -1.25 with
					// 1 decimal gives -12.5 - 0.5 = -13, then -1.3.
					double Scaled = Value * PowerFloat(10.0, Decimals) - 0.5;
					if ((double.IsInfinity(Scaled) || double.IsNaN(Scaled)))
					{
						throw new OverflowException();
					}
					Result = FloorFloat(Scaled, Decimals) / PowerFloat(10.0, Decimals);
					if ((double.IsInfinity(Result) || double.IsNaN(Result)))
					{
						throw new OverflowException();
					}
				}
				else
				{
					// -2.5 - 0.5 = -3.0 and Int gives -3, so halves round away from zero.
					double Shifted = Value - 0.5;
					if ((double.IsInfinity(Shifted) || double.IsNaN(Shifted)))
					{
						throw new OverflowException();
					}
					Result = FloorFloat(Shifted, 0);
				}
			}
			else
			{
				Result = 0.0;
			}
			return Result;
		}
		[return: Extended]
		public static double FloorFloat([Extended] double X, int Decimals)
		{
			// Decimals is ignored. Int drops the fraction toward zero, so -12.7 gives -12, not
			// -13.
			double Result = Borland.Delphi.Units.System.Int(X);
			return Result;
		}
		[return: Extended]
		public static double PowerFloat([Extended] double X, int Y)
		{
			double Result;
			if (Y == 0)
			{
				Result = 1.0;
			}
			else if ((X == 0.0 || Y == 1))
			{
				Result = X;
			}
			else
			{
				double Product = 1.0;
				int Count = Math.Abs(Y);
				while (Count > 0)
				{
					Product = Product * X;
					if ((double.IsInfinity(Product) || double.IsNaN(Product)))
					{
						throw new OverflowException();
					}
					Count--;
				}
				if (Y > 0)
				{
					Result = Product;
				}
				else
				{
					Result = 1.0 / Product;
					if ((double.IsInfinity(Result) || double.IsNaN(Result)))
					{
						throw new OverflowException();
					}
				}
			}
			return Result;
		}
		public static Currency TruncateCurr(Currency Value, int Decimals)
		{
			Currency Result;
			if (Value != (Currency)0)
			{
				// Currency keeps four decimal places, so four or more decimals leave the value
				// unchanged.
				if ((Decimals >= 4))
				{
					Result = Value;
				}
				else if ((Decimals > 0))
				{
					// 12.3456 with 2 decimals: the factor is 100, 1234.56 truncates to 1234, and
					// dividing gives 12.34.
					Currency Factor = PowerCurr((Currency)10, Decimals);
					Result = (Currency)((Currency)Currency.op_Trunc(Value * Factor) / Factor);
				}
				else
				{
					Result = (Currency)Currency.op_Trunc(Value);
				}
			}
			else
			{
				Result = (Currency)0;
			}
			return Result;
		}
		public static Currency RoundCurr(Currency Value, int Decimals)
		{
			Currency Result;
			if (Value != (Currency)0)
			{
				if ((Decimals >= 4))
				{
					Result = Value;
				}
				else
				{
					Currency Factor;
					if ((Value > (Currency)0))
					{
						if ((Decimals > 0))
						{
							// The factor is 0.1^Decimals, so dividing scales up: 12.345 with 2
							// decimals gives 1234.5 + 0.5 = 1235, times 0.01 gives 12.35. The sum
							// is computed in double and checked for overflow.
							Factor = PowerCurr((Currency)0.1, Decimals);
							double Scaled = (double)(Value / Factor) + 0.5;
							if ((double.IsInfinity(Scaled) || double.IsNaN(Scaled)))
							{
								throw new OverflowException();
							}
							Result = FloorCurr((Currency)Scaled) * Factor;
						}
						else
						{
							Result = FloorCurr(Value + (Currency)0.5);
						}
					}
					else if ((Decimals > 0))
					{
						Factor = PowerCurr((Currency)0.1, Decimals);
						// Mirrors the positive branch: -12.345 with 2 decimals gives -1234.5 - 0.5
						// = -1235, then -12.35.
						double Scaled = (double)(Value / Factor) - 0.5;
						if ((double.IsInfinity(Scaled) || double.IsNaN(Scaled)))
						{
							throw new OverflowException();
						}
						Result = FloorCurr((Currency)Scaled) * Factor;
					}
					else
					{
						// With no decimals, -2.5 - 0.5 gives -3, so halves round away from zero.
						Result = FloorCurr(Value - (Currency)0.5);
					}
				}
			}
			else
			{
				Result = (Currency)0;
			}
			return Result;
		}
		public static Currency FloorCurr(Currency X)
		{
			// Goes through double and Int, so the result is truncated toward zero like FloorFloat.
			Currency Result = (Currency)Borland.Delphi.Units.System.Int((double)X);
			return Result;
		}
		/// <summary>
		/// Repeated multiplication like PowerFloat, without overflow checks. PowerCurr(0.1, 2)
		/// gives 0.01, and a negative Y gives 1 divided by the product.
		/// </summary>
		public static Currency PowerCurr(Currency X, int Y)
		{
			Currency Result;
			if (Y == 0)
			{
				Result = (Currency)1;
			}
			else if (X == (Currency)0 || Y == 1)
			{
				Result = X;
			}
			else
			{
				Currency Product = (Currency)1;
				int Count = Math.Abs(Y);
				while (Count > 0)
				{
					Product *= X;
					Count--;
				}
				if ((Y > 0))
				{
					Result = Product;
				}
				else
				{
					Result = (Currency)((Currency)1 / Product);
				}
			}
			return Result;
		}
		public static void InitializeUnit()
		{
		}
	}
}
