// Replacement of the Delphi runtime library piece: the System unit's routines and variables (some under their hidden short names), written from the callers.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Math = global::System.Math;

namespace Borland.Delphi.Units
{
	public static class System
	{
		/// <summary>The exception being handled (set by the converted except blocks).</summary>
		[global::System.ThreadStatic]
		public static object aps;

		[global::System.ThreadStatic]
		public static object ExceptObject;

		[global::System.ThreadStatic]
		public static object ExceptionObject;

		[global::System.ThreadStatic]
		public static object CurrentException;

		[global::System.ThreadStatic]
		public static object NewException;

		private static Encoding FAnsiEncoding;

		/// <summary>The one-byte-per-character (Windows Latin-1) encoding of AnsiStrings.</summary>
		public static Encoding AnsiEncoding
		{
			get
			{
				if (FAnsiEncoding == null)
				{
					Encoding Found;
					try
					{
						Found = Encoding.GetEncoding(1252);
					}
					catch (global::System.Exception)
					{
						Found = Encoding.GetEncoding(28591);
					}
					FAnsiEncoding = Found;
				}
				return FAnsiEncoding;
			}
		}

		/// <summary>Compares two strings by character code (a nil string equals ''): below, equal or above zero.</summary>
		public static int asp(string A, string B)
		{
			return string.CompareOrdinal(A ?? string.Empty, B ?? string.Empty);
		}

		/// <summary>Tests bit Bit of a set held in Size bytes, element 0 in the low bit of the first byte.</summary>
		public static bool arw(byte[] Set, int Bit, int Size)
		{
			if (Set == null || Bit < 0 || Bit >= Size * 8)
				return false;
			int Index = Bit >> 3;
			return Index < Set.Length && (Set[Index] & (1 << (Bit & 7))) != 0;
		}

		/// <summary>Trunc: the whole part of a real number, toward zero.</summary>
		public static long apv(double Value)
		{
			return checked((long)Math.Truncate(Value));
		}

		/// <summary>Trunc: the whole part of a real number, toward zero.</summary>
		public static long Trunc(double Value)
		{
			return apv(Value);
		}

		/// <summary>Int: the whole part of a real number, toward zero, as a real number.</summary>
		public static double Int(double Value)
		{
			return Math.Truncate(Value);
		}

		/// <summary>Copy: Count characters of S from the 1-based position Index.</summary>
		public static string atb(string S, int Index, int Count)
		{
			return Copy(S, Index, Count);
		}

		/// <summary>A character as a one-character string.</summary>
		public static string atn(char C)
		{
			return new string(C, 1);
		}

		/// <summary>A string as AnsiString bytes.</summary>
		public static byte[] atq(string S)
		{
			return string.IsNullOrEmpty(S) ? new byte[0] : AnsiEncoding.GetBytes(S);
		}

		private static readonly List<_FinalizeHandler> FFinalizers = new List<_FinalizeHandler>();

		private static bool FFinalizeHooked;

		/// <summary>Registers a unit's finalization; they run in reverse order when the program ends.</summary>
		public static void aur(_FinalizeHandler Handler)
		{
			if (Handler == null)
				return;
			lock (FFinalizers)
			{
				FFinalizers.Add(Handler);
				if (!FFinalizeHooked)
				{
					FFinalizeHooked = true;
					global::System.AppDomain.CurrentDomain.ProcessExit += RunFinalizers;
				}
			}
		}

		public static void RegisterModuleFinalization(_FinalizeHandler Handler)
		{
			aur(Handler);
		}

		public static void AddFinalization(_FinalizeHandler Handler)
		{
			aur(Handler);
		}

		private static void RunFinalizers(object Sender, global::System.EventArgs Args)
		{
			_FinalizeHandler[] Handlers;
			lock (FFinalizers)
			{
				Handlers = FFinalizers.ToArray();
				FFinalizers.Clear();
			}
			for (int i = Handlers.Length - 1; i >= 0; i--)
			{
				try
				{
					Handlers[i]();
				}
				catch (global::System.Exception)
				{
				}
			}
		}

		/// <summary>Copy: Count characters of S from the 1-based position Index ('' past the end).</summary>
		public static string Copy(string S, int Index, int Count)
		{
			int Length = S == null ? 0 : S.Length;
			if (Index < 1)
				Index = 1;
			if (Count <= 0 || Index > Length)
				return string.Empty;
			if (Count > Length - Index + 1)
				Count = Length - Index + 1;
			return S.Substring(Index - 1, Count);
		}

		/// <summary>Copy under the short name some units use.</summary>
		public static string alh(string S, int Index, int Count)
		{
			return Copy(S, Index, Count);
		}

		/// <summary>Insert: puts Source into S before the 1-based position Index (at the end when past it).</summary>
		public static void alp(string Source, ref string S, int Index)
		{
			if (string.IsNullOrEmpty(Source))
				return;
			int Length = S == null ? 0 : S.Length;
			if (Index < 1)
				Index = 1;
			if (Index > Length + 1)
				Index = Length + 1;
			S = (S ?? string.Empty).Insert(Index - 1, Source);
		}

		/// <summary>Delete: removes Count characters of S from the 1-based position Index.</summary>
		public static void Delete(ref string S, int Index, int Count)
		{
			int Length = S == null ? 0 : S.Length;
			if (Index < 1 || Index > Length || Count <= 0)
				return;
			if (Count > Length - Index + 1)
				Count = Length - Index + 1;
			S = S.Remove(Index - 1, Count);
		}

		/// <summary>Pos: the 1-based position of SubStr in S, 0 when absent.</summary>
		public static int Pos(string SubStr, string S)
		{
			if (string.IsNullOrEmpty(SubStr) || string.IsNullOrEmpty(S))
				return 0;
			return S.IndexOf(SubStr, global::System.StringComparison.Ordinal) + 1;
		}

		/// <summary>The error code of the last failed operating system call of this thread.</summary>
		public static int GetLastError()
		{
			return global::System.Runtime.InteropServices.Marshal.GetLastWin32Error();
		}

		/// <summary>CompareStr: compares two strings by character code, case-sensitive (a nil string equals '').</summary>
		public static int CompareStr(string A, string B)
		{
			return asp(A, B);
		}

		/// <summary>Compares two strings ignoring case, by the current locale.</summary>
		public static int AnsiCompareText(string A, string B)
		{
			return string.Compare(A ?? string.Empty, B ?? string.Empty, CultureInfo.CurrentCulture, CompareOptions.IgnoreCase);
		}

		public static double Sqrt(double X) { return Math.Sqrt(X); }

		public static double Sin(double X) { return Math.Sin(X); }

		public static double Cos(double X) { return Math.Cos(X); }

		public static double ArcTan(double X) { return Math.Atan(X); }

		public static double Exp(double X) { return Math.Exp(X); }

		public static double Ln(double X) { return Math.Log(X); }

		private static global::System.Random FRandom = new global::System.Random();

		/// <summary>Random: a real number from 0 up to (not including) 1.</summary>
		public static double Random()
		{
			lock (FRandom)
				return FRandom.NextDouble();
		}

		/// <summary>Random(Range): a whole number from 0 up to Range - 1 (0 when Range is not above 0).</summary>
		public static int Random(int Range)
		{
			if (Range <= 0)
				return 0;
			lock (FRandom)
				return FRandom.Next(Range);
		}

		public static void Randomize()
		{
			FRandom = new global::System.Random(global::System.Environment.TickCount ^ global::System.Guid.NewGuid().GetHashCode());
		}
	}
}
