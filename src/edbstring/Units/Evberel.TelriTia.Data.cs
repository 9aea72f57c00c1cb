namespace edbstring.Units
{
	using System;
	using System.Globalization;
	using System.Text.RegularExpressions;
	using Borland.Delphi;

	/// <summary>
	/// Static helpers that convert values to and from SQL literal text, parse and apply custom
	/// date/time layouts, tokenize text for indexing, compare strings and match patterns. Most
	/// routines index strings 1-based in their loop counters and subtract one when reading a
	/// character.
	/// </summary>
	public sealed class edbstring
	{
		/// <summary>Used as a time stamp separator</summary>
		public const Char ANSI_DAY_SEPARATOR = ' ';
		/// <summary>Used as a date value separator</summary>
		public const Char ANSI_DATE_SEPARATOR = '-';
		/// <summary>Used as a time value separator</summary>
		public const Char ANSI_TIME_SEPARATOR = ':';
		/// <summary>Used as a separator for time value msecs</summary>
		public const Char ANSI_MSEC_SEPARATOR = ':';
		/// <summary>Used as a separator within a time stamp</summary>
		public const Char ANSI_TIMESTAMP_SEPARATOR = ' ';
		/// <summary>Used as a separator between time and AM/PM literal</summary>
		public const Char ANSI_AMPM_SEPARATOR = ' ';
		/// <summary>The default AM literal</summary>
		public const String ANSI_12HOUR_AM = "AM";
		/// <summary>The default PM literal</summary>
		public const String ANSI_12HOUR_PM = "PM";
		/// <summary>The default AM and PM chars for wildcarding AMPM</summary>
		public const String ANSI_12HOUR_AMPM = "AMPM";
		/// <summary>The default ANSI date format</summary>
		public const String ANSI_DATE_FORMAT = "yyyy-mm-dd";
		/// <summary>The default ANSI time format</summary>
		public const String ANSI_TIME_FORMAT = "hh:mm:ss.zzz n";
		/// <summary>Formats a full year</summary>
		public const String FULL_YEAR_FORMAT = "YYYY";
		/// <summary>Formats a partial year</summary>
		public const String PART_YEAR_FORMAT = "YY";
		/// <summary>Formats a full month</summary>
		public const String FULL_MONTH_FORMAT = "MM";
		/// <summary>Formats a partial month</summary>
		public const String PART_MONTH_FORMAT = "M";
		/// <summary>Formats a full day</summary>
		public const String FULL_DAY_FORMAT = "DD";
		/// <summary>Formats a partial day</summary>
		public const String PART_DAY_FORMAT = "D";
		/// <summary>The format character for a year</summary>
		public const Char YEAR_FORMAT_CHAR = 'Y';
		/// <summary>The format character for a month</summary>
		public const Char MONTH_FORMAT_CHAR = 'M';
		/// <summary>The format character for a day</summary>
		public const Char DAY_FORMAT_CHAR = 'D';
		/// <summary>Formats a full hour</summary>
		public const String FULL_HOUR_FORMAT = "HH";
		/// <summary>Formats a partial hour</summary>
		public const String PART_HOUR_FORMAT = "H";
		/// <summary>Formats a full minute</summary>
		public const String FULL_MIN_FORMAT = "MM";
		/// <summary>Formats a partial minute</summary>
		public const String PART_MIN_FORMAT = "M";
		/// <summary>Formats a full second</summary>
		public const String FULL_SEC_FORMAT = "SS";
		/// <summary>Formats a partial second</summary>
		public const String PART_SEC_FORMAT = "S";
		/// <summary>Formats a full msec value</summary>
		public const String FULL_MSEC_FORMAT = "ZZZ";
		/// <summary>Formats a partial msec value</summary>
		public const String PART_MSEC_FORMAT = "Z";
		/// <summary>Formats AM/PM in a wildcard string</summary>
		public const String FULL_AMPM_FORMAT = "N";
		/// <summary>The format character for an hour</summary>
		public const Char HOUR_FORMAT_CHAR = 'H';
		/// <summary>The format character for a minute</summary>
		public const Char MIN_FORMAT_CHAR = 'M';
		/// <summary>The format character for a second</summary>
		public const Char SEC_FORMAT_CHAR = 'S';
		/// <summary>The format character for a msec</summary>
		public const Char MSEC_FORMAT_CHAR = 'Z';
		/// <summary>The format character for AM/PM</summary>
		public const Char AMPM_FORMAT_CHAR = 'N';
		/// <summary>Zero</summary>
		public const Char ANSI_ZERO_CHAR = '0';
		/// <summary>The decimal separator for real values</summary>
		public const Char ANSI_DECIMAL_SEPARATOR = '.';
		/// <summary>The lower case exponent separator for real values</summary>
		public const Char ANSI_EXPONENT_SEPARATOR_LOWER = 'e';
		/// <summary>The upper case exponent separator for real values</summary>
		public const Char ANSI_EXPONENT_SEPARATOR_UPPER = 'E';
		/// <summary>The positive sign for real values</summary>
		public const Char ANSI_POSITIVE_SIGN = '+';
		/// <summary>The negative sign for real values</summary>
		public const Char ANSI_NEGATIVE_SIGN = '-';
		/// <summary>The ANSI characters for "TRUE"</summary>
		public const String ANSI_TRUE = "TRUE";
		/// <summary>The ANSI characters for "FALSE"</summary>
		public const String ANSI_FALSE = "FALSE";
		/// <summary>Marks a substitution in a format string</summary>
		public const Char FORMAT_WILDCARD = '%';
		/// <summary>Used to specify a character that takes the place of zero or more characters in a wildcard pattern</summary>
		public const Char WILDCARD = '*';
		/// <summary>Used to specify a character that takes the place of zero or more characters in a LIKE pattern</summary>
		public const Char WILDCARD_PERCENT = '%';
		/// <summary>ANSI name for a carriage return character (this must always be a constant!)</summary>
		public const Char CR = '\r';
		/// <summary>ANSI name for a line feed character (this must always be a constant!)</summary>
		public const Char LF = '\n';
		/// <summary>The ANSI double quote character</summary>
		public const Char DOUBLE_QUOTE = '\"';
		/// <summary>The ANSI single quote character</summary>
		public const Char SINGLE_QUOTE = '\'';
		/// <summary>The ANSI qualifier character</summary>
		public const Char QUALIFIER = '.';
		/// <summary>The ANSI separator character</summary>
		public const Char SEPARATOR = ',';
		/// <summary>The ANSI escape character when using a backslash for escapes</summary>
		public const Char ESCAPE_BACKSLASH = '\\';
		/// <summary>Pound</summary>
		public const Char POUND = '#';
		/// <summary>The character used for spaces (this must always be a constant!)</summary>
		public const Char SPACE = ' ';
		/// <summary>The catchall character when using a static identifier replacement mapping</summary>
		public const Char UNDERSCORE = '_';
		/// <summary>Semicolon</summary>
		public const Char SEMICOLON = ';';
		/// <summary>Equal</summary>
		public const Char EQUAL = '=';
		/// <summary>The minimum size of a word in a tokenized text index</summary>
		public const byte MIN_WORD_SIZE = 3;
		/// <summary>The maximum size of a word in a tokenized text index</summary>
		public const byte MAX_WORD_SIZE = 30;
		/// <summary>The number of stop words</summary>
		public const byte NUM_STOP_WORDS = 144;
		/// <summary>List of words not allowed in a tokenized text index</summary>
		public static readonly String[] STOP_WORDS = {"ABOUT", "ABOVE", "AFAIK", "ALL", "ALONG", "ALSO", "ALTHOUGH", "AND", "ARE", "ARENT", "BECAUSE", "BEEN", "BTW", "BUT", "CAN", "CANNOT", "CANT", "COULD", "COULDNT", "DID", "DIDNT", "DOES", "DOESNT", "DUH", "EITHER", "ETC", "EVEN", "EVER", "FOR", "FROM", "FURTHERMORE", "FYI", "GET", "GETS", "GOT", "GOTTEN", "HAD", "HADNT", "HARDLY", "HAS", "HASNT", "HAVING", "HENCE", "HER", "HERE", "HERS", "HEREBY", "HEREIN", "HEREOF", "HEREON", "HERETO", "HEREWITH", "HIM", "HIS", "HOW", "HOWEVER", "IMHO", "IMO", "INTO", "ISNT", "ITS", "LOL", "MINE", "NOR", "NOT", "ONTO", "OTHER", "OTOH", "OUR", "OURS", "OUT", "OVER", "REALLY", "ROTFL", "SAID", "SAME", "SHE", "SHOULD", "SHOULDNT", "SINCE", "SOMEWHAT", "SUCH", "THAN", "THAT", "THATLL", "THATS", "THE", "THEIR", "THEIRS", "THEM", "THEN", "THERE", "THEREBY", "THEREFORE", "THEREFROM", "THEREIN", "THEREOF", "THEREON", "THERETO", "THEREWITH", "THESE", "THEY", "THEYLL", "THEYRE", "THIS", "THOSE", "THROUGH", "THROUGHOUT", "THUS", "TIA", "TOO", "UNDER", "UNTIL", "UNTO", "UPON", "VERY", "WAS", "WASNT", "WERE", "WERENT", "WHAT", "WHEN", "WHERE", "WHEREBY", "WHEREIN", "WHETHER", "WHICH", "WHILE", "WHO", "WHOM", "WHOS", "WHOSE", "WHY", "WITH", "WITHIN", "WITHOUT", "WONT", "WOULD", "WOULDNT", "YOU", "YOULL", "YOUR", "YOURE", "YOURS"};
		/// <summary>The number of words to allocate space for at a time in an array</summary>
		public const byte WORD_EXPAND_COUNT = 64;
		/// <summary>The name of the ignore case flag in a collation - inform it to upper and lower case</summary>
		public const String COLLATE_IGNORECASE_NAME = "_CI";
		/// <summary>The name of the ignore accent flag in a collation - inform it to accentuated characters</summary>
		public const String COLLATE_IGNOREACCENT_NAME = "_AI";
		/// <summary>The name of the ignore kana flag in a collation - inform it to katakana and hiragana characters</summary>
		public const String COLLATE_IGNOREKANA_NAME = "_KI";
		/// <summary>The name of the ignore width flag in a collation - inform it to single byte and multi byte characters</summary>
		public const String COLLATE_IGNOREWIDTH_NAME = "_WI";

		// Interval type codes
		private const int ATypeMSecondInterval = 8;
		/// <summary>
		/// Day/time interval codes are bit combinations: day 128, hour 64, minute 32, second 16,
		/// msecond 8. A range code is the sum of its fields, so DAY TO MSECOND is 128+64+32+16+8 =
		/// 248 and HOUR TO MINUTE is 64+32 = 96.
		/// </summary>
		private const int ATypeSecondInterval = 16;
		private const int ATypeSecondToMSecondInterval = 24;
		private const int ATypeMinuteInterval = 32;
		private const int ATypeMinuteToSecondInterval = 48;
		private const int ATypeMinuteToMSecondInterval = 56;
		private const int ATypeHourInterval = 64;
		private const int ATypeHourToMinuteInterval = 96;
		private const int ATypeHourToSecondInterval = 112;
		private const int ATypeHourToMSecondInterval = 120;
		private const int ATypeDayInterval = 128;
		private const int ATypeDayToHourInterval = 192;
		private const int ATypeDayToMinuteInterval = 224;
		private const int ATypeDayToSecondInterval = 240;
		private const int ATypeDayToMSecondInterval = 248;
		/// <summary>
		/// Year/month interval codes use separate low bits: month 2, year 4, and YEAR TO MONTH =
		/// 4+2 = 6. They do not overlap the day/time codes, so each family's switch only has to
		/// handle its own values.
		/// </summary>
		private const int ATypeMonthInterval = 2;
		private const int ATypeYearInterval = 4;
		private const int ATypeYearToMonthInterval = 6;

		// Locale flags
		private const int LCF_IGNORECASE = 20;
		/// <summary>
		/// These numbers are passed to GetLocaleFlag to test the ignore-case, accent, kana and
		/// width options carried in a collation value.
		/// </summary>
		private const int LCF_IGNOREACCENT = 21;
		private const int LCF_IGNOREKANA = 22;
		private const int LCF_IGNOREWIDTH = 23;

		// Character Sets...
		/// <summary>The current locale decimal separator for currency</summary>
		public static String CurrencyDecimalChar;
		/// <summary>The current locale decimal separator for numbers</summary>
		public static String NumberDecimalChar;
		/// <summary>These are characters allowed in unformatted date strings</summary>
		public static TEDBCharSet DateFormatChars;
		/// <summary>These are characters allowed in unformatted time strings</summary>
		public static TEDBCharSet TimeFormatChars;
		/// <summary>These are characters allowed in unformatted am/pm strings</summary>
		public static TEDBCharSet AMPMChars;
		/// <summary>Define the set of Printable characters...</summary>
		public static TEDBCharSet PrintableChars;
		/// <summary>Define the set of characters that can be indentifiers</summary>
		public static TEDBCharSet IdentifierChars;
		/// <summary>Define the set of alphabetic characters...</summary>
		public static TEDBCharSet AlphaChars;
		/// <summary>Define the set of lower case characters...</summary>
		public static TEDBCharSet LowerChars;
		/// <summary>Define the set of upper case characters...</summary>
		public static TEDBCharSet UpperChars;
		/// <summary>Define the set of characters that are valid for a hex value</summary>
		public static TEDBCharSet HexChars;
		/// <summary>Define the set of numeric characters</summary>
		public static TEDBCharSet NumericChars;
		/// <summary>Define the set of characters for indexing text</summary>
		public static TEDBCharSet IncludeChars;
		/// <summary>Define the set of characters that denote a space</summary>
		public static TEDBCharSet SpaceChars;
		/// <summary>Define the set of characters that denote a line term</summary>
		public static TEDBCharSet LineFeedChars;
		/// <summary>Define the set of characters that denote an exponent</summary>
		public static TEDBCharSet ExponentChars;
		/// <summary>Define the set of valid numeric signs</summary>
		public static TEDBCharSet SignChars;
		/// <summary>Define the set of valid string formatting characters</summary>
		public static TEDBCharSet FormatChars;
		/// <summary>Define the set of valid comma text string separator characters</summary>
		public static TEDBCharSet CommaTextChars;

		/// <summary>
		/// Builds every character set before any member runs and registers their release at process
		/// exit. The culture's decimal separators are captured here only once, so a later change of
		/// the current culture is not seen by the float and currency conversions.
		/// </summary>
		static edbstring()
		{
			// Finalization runs on ProcessExit, not when the type is unloaded. After it runs the
			// sets are cleared, so no routine that reads a set may be called during shutdown.
			AppDomain.CurrentDomain.ProcessExit += delegate { Finalization(); };
			Initialization();
		}


		////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// High level basic functions to validate SQL tokens
		////////////////////////////////////////////////////////////////////////////////////////////////////////////

		// This function checks whether a string is a valid identifier or not
		public static bool ValidIdentifier(/* [In] */ String Value)
		{
			// Valid means the first character is in AlphaChars and every later character is in
			// IdentifierChars. IdentifierChars includes the space, so "my col" passes here.
			int I, L;
			bool Result;

			// This reads Value[0] without a length check.
			if (!AlphaChars.CharInSet(Value[0]))
				Result = false;
			else
			{
				Result = true;
				// The scan starts at the second character. A one-character name skips the loop
				// because I (1) is less than L (2).
				L = 2;
				I = Value.Length;
				if (I >= L)
				{
					I++;
					do
					{
						if (!IdentifierChars.CharInSet(Value[L - 1]))
						{
							Result = false;
							break;
						}
						L++;
					} while (!(L == I));
				}
			}
			return Result;
		}

		// Makes a valid identifier from a string
		public static String MakeValidIdentifier(/* [In] */ String Value)
		{
			// Each character that is not an identifier character becomes '_'. A leading '_' is
			// prepended when the first character is not alphabetic, so "1a" becomes "_1a". Empty
			// or null input gives "".
			int I, L;
			String Result;

			Result = "";

			if (StringLength(Value) > 0)
			{
				if (!AlphaChars.CharInSet(Value[0]))
					Result = "_";
				L = 1;
				I = Value.Length;
				if (I >= L)
				{
					I++;
					do
					{
						if (!IdentifierChars.CharInSet(Value[L - 1]))
							Result = Result + UNDERSCORE;
						else
							Result = Result + Value[L - 1];
						L++;
					} while (!(L == I));
				}
			}
			return Result;
		}

		/// <summary>Extracts the next index word from the supplied value using the supplied offset as a reference, increasing the offset</summary>
		public static String GetNextTextIndexWord(int Collation, /* [In] */ String Value, ref int Position, /* [DefaultParameterValue(false)] */ bool AllowWildCard = false)
		{
			// Returns the next indexable word at or after Position (1-based) and leaves Position
			// just past the character that ended it. It returns "" once the text is used up. Words
			// shorter than MIN_WORD_SIZE (3) or longer than MAX_WORD_SIZE (30), and stop words,
			// are skipped.
			String Result;
			String Word;
			bool WildCarding;

			Result = "";
			Word = "";
			WildCarding = false;

			// The outer loop keeps collecting words until one is accepted or the input ends. Each
			// pass of the inner loop builds one word.
			while ((Result == "") && (Position <= StringLength(Value)))
			{
				while ((Result == "") && (Position <= StringLength(Value)))
				{
					// SpaceChars covers punctuation and symbols as well as blanks, so any of them
					// ends a word. When wildcards are allowed, '*' must not be treated as a
					// separator here even though it is in SpaceChars.
					if (SpaceChars.CharInSet(Value[Position - 1]) && (!AllowWildCard || (Value[Position - 1] != WILDCARD)))
					{
						Position++;
						break;
					}

					// Characters that are neither included nor separators, such as digits, are
					// dropped silently. "ab1c" therefore yields the word "abc".
					if (IncludeChars.CharInSet(Value[Position - 1]))
						Word = Word + Value[Position - 1];
					else if (AllowWildCard && (Value[Position - 1] == WILDCARD))
					{
						Word = Word + Value[Position - 1];
						WildCarding = true;
					}
					Position++;
				}

				// A word containing the wildcard is returned as is. It skips the length limits and
				// the stop-word check, so "a*" can be returned.
				if (AllowWildCard && WildCarding)
					Result = Word;
				else if (!AllowWildCard || (AllowWildCard && !WildCarding))
				{
					if (Word.Length >= MIN_WORD_SIZE)
					{
						if (Word.Length <= MAX_WORD_SIZE)
						{
							if (!IsStopWord(Collation, Word))
							{
								Result = Word;
								break;
							}
						}
					}
					Word = "";
				}
				else
					Word = "";
			}
			return Result;
		}

		/// <summary>
		/// Binary search over STOP_WORDS. It depends on the array being sorted under the same
		/// comparison CompareStrings makes for this collation, and on NUM_STOP_WORDS matching the
		/// array length. Adding a word out of order, or without updating the count, makes lookups
		/// miss.
		/// </summary>
		public static bool IsStopWord(int Collation, /* [In] */ String Value)
		{
			int I, L, H, C;
			bool Result;

			Result = false;
			L = 0;
			H = NUM_STOP_WORDS - 1;
			if (L <= H)
			{
				do
				{
					I = (L + H) / 2;
					// The comparison is case-sensitive unless the collation's locale flags ask
					// otherwise. The list is upper case, so callers must pass upper-case words for
					// a match under the ordinal collation (0).
					C = CompareStrings(Collation, STOP_WORDS[I], Value, 0, false);
					if (C < 0)
						L = I + 1;
					else if (C == 0)
					{
						Result = true;
						break;
					}
					else if (C > 0)
						H = I - 1;
				} while (!(L > H));
			}
			return Result;
		}

		// This function checks whether a character is pure alpha or not
		public static bool IsAlpha(Char Value)
		{
			bool Result;

			Result = AlphaChars.CharInSet(Value);
			return Result;
		}

		/// <summary>Returns whether or not the character is numeric</summary>
		public static bool IsNumeric(Char Value)
		{
			bool Result;

			Result = NumericChars.CharInSet(Value);
			return Result;
		}

		/// <summary>This function checks whether a character is alphanumeric or not</summary>
		public static bool IsAlphaNumeric(Char Value)
		{
			bool Result;

			Result = AlphaChars.CharInSet(Value) || NumericChars.CharInSet(Value);
			return Result;
		}

		/// <summary>This function checks whether a character is a valid identifier char</summary>
		public static bool IsIdentifier(Char Value)
		{
			bool Result;

			// SPACE is excluded explicitly because IdentifierChars contains it, so this rejects
			// the space that ValidIdentifier accepts.
			Result = (Value != SPACE) && IdentifierChars.CharInSet(Value);
			return Result;
		}

		/// <summary>This function checks whether a character is a space or not</summary>
		public static bool IsSpace(Char Value)
		{
			bool Result;

			Result = SpaceChars.CharInSet(Value);
			return Result;
		}

		/// <summary>This function checks whether a character is printable or not</summary>
		public static bool IsPrintable(Char Value)
		{
			bool Result;

			Result = PrintableChars.CharInSet(Value);
			return Result;
		}

		/// <summary>This function checks whether a character is a line feed or not</summary>
		public static bool IsLineFeed(Char Value)
		{
			bool Result;

			Result = LineFeedChars.CharInSet(Value);
			return Result;
		}

		/// <summary>This function checks whether a character is a sign or not</summary>
		public static bool IsSign(Char Value)
		{
			bool Result;

			Result = SignChars.CharInSet(Value);
			return Result;
		}

		/// <summary>This function checks whether a character is an exponent or not</summary>
		public static bool IsExponent(Char Value)
		{
			bool Result;

			Result = ExponentChars.CharInSet(Value);
			return Result;
		}




		////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Datatype <-> string conversions at the value level
		// These routines don't check for range errors and will only convert valid values
		////////////////////////////////////////////////////////////////////////////////////////////////////////////


		/// <summary>Converts an Int to a String</summary>
		public static String IntToString(int Value)
		{
			String Result;

			Result = Convert.ToString(Value);
			return Result;
		}

		/// <summary>Converts a LargeInt to a String</summary>
		public static String IntToString(long Value)
		{
			String Result;

			Result = Convert.ToString(Value);
			return Result;
		}

		/// <summary>Converts a byte to a hex String</summary>
		public static String ByteToHexString(byte Value)
		{
			String Result;

			// Convert.ToString with base 16 gives lower-case digits with no leading zero, so 10
			// gives "a". Callers pad to two digits.
			Result = Convert.ToString(Value, 16);
			return Result;
		}

		/// <summary>Converts a currency value to a string</summary>
		public static String DecimalToString(Currency Value)
		{
			String Result;

			// Uses the current culture, so the decimal separator may not be '.'. DecimalToSQLStr
			// swaps it for '.'.
			Result = Value.ToString();
			return Result;
		}

		/// <summary>Converts a float to a string</summary>
		public static String FloatToString(double Value)
		{
			String Result;

			// Culture-dependent text. FloatToSQLStr and FloatToFormattedStr replace
			// NumberDecimalChar afterwards.
			Result = Value.ToString();
			return Result;
		}

		/// <summary>Converts a String to an Int</summary>
		public static int StringToInt(/* [In] */ String Value)
		{
			int Result;

			Result = Convert.ToInt32(Value);
			return Result;
		}

		/// <summary>This function converts a hex string to a byte</summary>
		public static byte HexStringToByte(/* [In] */ String Value)
		{
			byte Result;

			Result = Convert.ToByte(Value, 16);
			return Result;
		}

		/// <summary>Converts a string to a LargeInt</summary>
		public static long StringToLargeInt(/* [In] */ String Value)
		{
			long Result;

			Result = Convert.ToInt64(Value);
			return Result;
		}

		/// <summary>Converts a String to a currency</summary>
		public static Currency StringToDecimal(/* [In] */ String Value)
		{
			Currency Result;

			// Parsing follows the current culture. SQLStrToDecimal replaces '.' with
			// CurrencyDecimalChar before calling this.
			Result = Currency.Parse(Value);
			return Result;
		}

		/// <summary>Converts a String to a float</summary>
		public static double StringToFloat(/* [In] */ String Value)
		{
			double Result;

			// Double.Parse uses the current culture, which is why the SQL-side callers first
			// rewrite '.' to NumberDecimalChar.
			Result = Double.Parse(Value);
			return Result;
		}

		/// <summary>Converts a valid string integer representation to a LargeInt</summary>
		public static bool SQLStrToLargeInt(/* [In] */ String Value, ref long LargeIntResult)
		{
			// Accepts only an optional leading '-' followed by decimal digits. "+5", " 5" and
			// "5.0" are rejected, and null or empty gives false. On failure the result is set to
			// 0.
			int I;
			bool Result;

			Result = true;
			I = 1;
			if (StringLength(Value) > 0)
			{
				if (Value[I - 1] == '-')
					I++;
				while (I <= Value.Length)
				{
					if (!NumericChars.CharInSet(Value[I - 1]))
					{
						Result = false;
						break;
					}
					I++;
				}
			}
			else
				Result = false;
			if (Result)
				Result = long.TryParse(Value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out LargeIntResult);
			else
				LargeIntResult = 0;
			return Result;
		}

		/// <summary>Converts binary data to a SQL format string</summary>
		public static String BinaryToSQLStr(byte[] Value)
		{
			// Produces two hex digits per byte with no prefix. For example { 10, 255 } gives
			// "0aff". Null or empty input gives "".
			int I;
			int N;
			String Chars;
			String S =  "";

			// The string is pre-sized to twice the byte count so each digit can be written in
			// place with SetStringChar.
			int TempLength = (Value != null ? Value.Length : 0) << 1;
			if (S == null)
				S = String.Empty;
			if (TempLength > S.Length)
				S = S.PadRight(TempLength);
			else
				S = S.Substring(0, TempLength);

			I = 1;
			N = 0;
			while (N <= (Value != null ? Value.Length : 0) - 1)
			{
				Chars = PadInteger(ByteToHexString(Value[N]), 2);
				SetStringChar(ref S, I - 1, Chars[0]);
				I++;
				SetStringChar(ref S, I - 1, Chars[1]);
				I++;
				N++;
			}
			return S;
		}

		/// <summary>Converts a valid SQL string to an array of binary bytes</summary>
		public static bool SQLStrToBinary(/* [In] */ String Value, ref byte[] ResultBinary)
		{
			// Accepts an even-length string of hex pairs. The output array is resized to Count/2,
			// so "" gives an empty array and true. An odd length returns false and leaves
			// ResultBinary untouched.
			int Count = StringLength(Value);
			int BinLByteN;
			int I;
			bool Result;

			if ((Count % 2) == 0)
			{
				Array.Resize<byte>(ref ResultBinary, Count / 2);
				BinLByteN = 1;
				I = 0;
				Result = true;
				while (BinLByteN < Count)
				{
					if (HexChars.CharInSet(Value[BinLByteN - 1]))
					{
						BinLByteN++;
						if (HexChars.CharInSet(Value[BinLByteN - 1]))
							ResultBinary[I] = HexStringToByte("0x" + Value[BinLByteN - 1 - 1] + Value[BinLByteN - 1]);
						else
						{
							Result = false;
							break;
						}
					}
					else
					{
						Result = false;
						break;
					}
					BinLByteN++;
					I++;
				}
			}
			else
				Result = false;

			return Result;
		}

		/// <summary>Converts a date to a SQL format string</summary>
		public static String DateToSQLStr(int Value)
		{
			String Result;
			edbdatetime.TEDBParsedDate Parts;

			Parts = edbdatetime.Units.edbdatetime.ParseDate(Value);
			// Produces "yyyy-mm-dd" with the year zero-padded to 4 digits and month and day to 2.
			// A date in year 5, March 7 gives "0005-03-07".
			Result = PadInteger(IntToString(Parts.Year), 4) + ANSI_DATE_SEPARATOR + PadInteger(IntToString(Parts.Month), 2) + ANSI_DATE_SEPARATOR + PadInteger(IntToString(Parts.Day), 2);
			return Result;
		}


		/// <summary>Converts a valid SQL string to a date value</summary>
		public static bool SQLStrToDate(/* [In] */ String Value, ref int ResultDate)
		{
			// Parses "year-month-day", where each part may carry leading zeros. Range checking is
			// left to MakeDate. A leading '-' on the year is taken as the separator, so negative
			// years cannot be entered.
			String Year;
			String Month;
			edbdatetime.TEDBParsedDate Parts;
			String TVal;
			bool Result;

			ResultDate = 0;

			TVal = TrimString(Value);

			// TrimInteger strips leading zeros but keeps at least one digit, so "0005" becomes "5"
			// and "00" becomes "0". IsAnInteger then sees plain digits.
			Year = TrimInteger(Extract(ref TVal, "-"));
			Month = TrimInteger(Extract(ref TVal, "-"));
			TVal = TrimInteger(TVal);

			if (IsAnInteger(Year, true) && IsAnInteger(Month, true) && IsAnInteger(TVal, true))
			{
				Parts.Year = StringToInt(Year);
				Parts.Month = StringToInt(Month);
				Parts.Day = StringToInt(TVal);
				Result = edbdatetime.Units.edbdatetime.MakeDate(Parts, ref ResultDate, false);
			}
			else
				Result = false;

			return Result;
		}

		/// <summary>Converts a time to a SQL format string</summary>
		public static String TimeToSQLStr(int Value, bool MilitaryTime = true)
		{
			// Output is "hh:mm", with ":ss" added when seconds or milliseconds are non-zero and
			// ".zzzz" only when milliseconds are non-zero. Milliseconds are padded to 4
			// digits.
			bool PMHour;
			String Result;
			edbdatetime.TEDBParsedTime Parts;

			Parts = edbdatetime.Units.edbdatetime.ParseTime(Value);
			PMHour = false;
			// In 12-hour output, hour 0 becomes 12 AM, 12 stays 12 PM and 13 becomes 1 PM. For
			// example 13:05:00 gives "01:05 PM".
			if (!MilitaryTime)
			{
				PMHour = Parts.Hour >= 12;
				if (PMHour)
					Parts.Hour = Parts.Hour - 12;
				if (Parts.Hour == 0)
					Parts.Hour = 12;
			}

			Result = PadInteger(IntToString(Parts.Hour), 2) + ANSI_TIME_SEPARATOR + PadInteger(IntToString(Parts.Minute), 2);
			if ((Parts.Second != 0) || (Parts.MSecond != 0))
			{
				Result = Result + ANSI_TIME_SEPARATOR + PadInteger(IntToString(Parts.Second), 2);
				if (Parts.MSecond != 0)
					Result = Result + ANSI_DECIMAL_SEPARATOR + PadInteger(IntToString(Parts.MSecond), 4);
			}

			if (!MilitaryTime)
			{
				if (PMHour)
					Result = Result + ANSI_AMPM_SEPARATOR + ANSI_12HOUR_PM;
				else
					Result = Result + ANSI_AMPM_SEPARATOR + ANSI_12HOUR_AM;
			}

			return Result;
		}


		/// <summary>Converts a valid SQL string to a time value</summary>
		public static bool SQLStrToTime(/* [In] */ String Value, ref int ResultTime)
		{
			// Accepts "hh", "hh:mm", "hh:mm:ss" or "hh:mm:ss.zzz", each optionally followed by a
			// space and AM/PM in any case. Missing parts count as 0, and MakeTime performs the
			// range checks.
			String HH;
			String MM;
			String SS;
			String ZZZ;
			edbdatetime.TEDBParsedTime Parts = default;
			int APM;
			bool MilitaryTime;
			bool Result;
			String TVal;

			bool IsHH;
			bool IsMM;

			APM = 0;
			MilitaryTime = true;
			ResultTime = 0;
			Result = true;
			TVal = TrimString(Value);

			// The string is split by repeated Extract calls. Each call removes the consumed part
			// and its separator, and TVal keeps whatever is left, ending with the AM/PM text.
			HH = TrimInteger(Extract(ref TVal, ":"));
			IsHH = StringPos(":", TVal) > 0;		// : is a seperator always yields : in TVal if there is anything else
			if (IsHH)
			{
				MM = TrimInteger(Extract(ref TVal, ":"));
				// Seconds are present only when a second ':' remains, and milliseconds only when a
				// '.' follows them. With neither, the rest after a space is read as minutes.
				IsMM = StringPos(".", TVal) > 0;
				if (IsMM)
				{
					SS = TrimInteger(Extract(ref TVal, "."));
					ZZZ = TrimInteger(Extract(ref TVal, " "));
				}
				else
				{
					SS = TrimInteger(Extract(ref TVal, " "));
					ZZZ = "";
				}
			}
			else
			{
				MM = TrimInteger(Extract(ref TVal, " "));
				SS = "";
				ZZZ = "";
			}

			// Any text left over must be exactly AM or PM. Anything else fails the whole parse.
			if (TVal.Length > 0)
			{
				if (SameString(TVal, ANSI_12HOUR_AM))
					MilitaryTime = false;
				else if (SameString(TVal, ANSI_12HOUR_PM))
				{
					APM = 12;
					MilitaryTime = false;
				}
				else
					Result = false;
			}

			if (Result)
			{
				if ((HH.Length == 0) || ((HH.Length > 0) && IsAnInteger(HH, true)))
				{
					if ((MM.Length == 0) || ((MM.Length > 0) && IsAnInteger(MM, true)))
					{
						if ((SS.Length == 0) || ((SS.Length > 0) && IsAnInteger(SS, true)))
						{
							if ((ZZZ.Length == 0) || ((ZZZ.Length > 0) && IsAnInteger(ZZZ, true)))
							{
								if (HH.Length > 0)
									Parts.Hour = StringToInt(HH);
								else
									Parts.Hour = 0;
								if (!MilitaryTime)
								{
									// With AM/PM present, "12 AM" maps to hour 0, "12 PM" stays 12
									// and "1 PM" becomes 13. Hours above 12 with PM are pushed
									// past 23 and left for MakeTime to reject.
									if (Parts.Hour == 12)
									{
										if (APM == 0)
											Parts.Hour = 0;
									}
									else
									{
										if (APM != 0)
											Parts.Hour = Parts.Hour + APM;
									}
								}
								if (MM.Length > 0)
									Parts.Minute = StringToInt(MM);
								else
									Parts.Minute = 0;
								if (SS.Length > 0)
									Parts.Second = StringToInt(SS);
								else
									Parts.Second = 0;
								if (ZZZ.Length > 0)
									Parts.MSecond = StringToInt(ZZZ);
								else
									Parts.MSecond = 0;
								Result = edbdatetime.Units.edbdatetime.MakeTime(Parts, ref ResultTime);
								return Result;
							}
						}
					}
				}
			}
			Result = false;

			return Result;
		}

		/// <summary>Converts a timestamp to a SQL format string</summary>
		public static String TimeStampToSQLStr(long Value, bool MilitaryTime = true)
		{
			String Result;

			// Date and time are joined with one space, matching the split done in
			// SQLStrToTimeStamp.
			Result = DateToSQLStr(edbdatetime.Units.edbdatetime.DateFromTimeStamp(Value)) + ANSI_TIMESTAMP_SEPARATOR + TimeToSQLStr(edbdatetime.Units.edbdatetime.TimeFromTimeStamp(Value), MilitaryTime);
			return Result;
		}

		/// <summary>Converts a valid SQL string to a timestamp value</summary>
		public static bool SQLStrToTimeStamp(/* [In] */ String Value, ref long ResultTimeStamp)
		{
			// Splits at the first space. The part before must be a valid date, and the rest, if
			// any, a valid time. A date alone gives midnight (time 0).
			String DateStr;
			String TimeStr;
			int DateVal = 0;
			int TimeVal = 0;
			String TVal;
			bool Result;

			ResultTimeStamp = 0;

			TVal = TrimString(Value);
			DateStr = Extract(ref TVal, " ");
			if (DateStr.Length > 0)
			{
				Result = SQLStrToDate(DateStr, ref DateVal);
				if (Result)
				{
					TimeStr = TVal;

					if (TimeStr.Length > 0)
						Result = SQLStrToTime(TimeStr, ref TimeVal);
					else
						TimeVal = 0;

					if (Result)
						ResultTimeStamp = edbdatetime.Units.edbdatetime.DateToTimeStamp(DateVal) + TimeVal;
				}
			}
			else
				Result = false;

			return Result;
		}

		/// <summary>Converts a year/month interval to a SQL format string</summary>
		public static String YearMonthIntervalToSQLStr(int Value, int YearMonthIntervalType)
		{
			// An unknown interval type returns "". In YEAR TO MONTH the sign is carried only by
			// the year, so -3 years 6 months prints as "-3-06". The month is written as its
			// absolute value and padded to 2 digits.
			String Result;
			edbdatetime.TEDBParsedYearMonthInterval Parts;

			Result = "";
			switch (YearMonthIntervalType)
			{
				case ATypeYearInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseYearMonthInterval(Value, YearMonthIntervalType);

					Result = IntToString(Parts.Years);
					break;

				case ATypeYearToMonthInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseYearMonthInterval(Value, YearMonthIntervalType);
					Result = IntToString(Parts.Years) + ANSI_NEGATIVE_SIGN + PadInteger(IntToString(Math.Abs(Parts.Months)), 2);
					break;

				case ATypeMonthInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseYearMonthInterval(Value, YearMonthIntervalType);

					Result = IntToString(Parts.Months);
					break;
			}
			return Result;
		}

		/// <summary>Converts a SQL format string to a year/month interval</summary>
		public static bool SQLStrToYearMonthInterval(/* [In] */ String Value, int YearMonthIntervalType, ref int ResultYearMonthInterval)
		{
			// Parsing mirrors YearMonthIntervalToSQLStr. For YEAR TO MONTH, a leading '-' is
			// removed before splitting, because '-' is also the separator. It is then put back on
			// the year.
			String Years;
			String Months;
			bool Result;
			String TVal;
			edbdatetime.TEDBParsedYearMonthInterval Parts;

			TVal = TrimString(Value);
			ResultYearMonthInterval = 0;
			Result = false;
			Parts.Years = 0;
			Parts.Months = 0;
			switch (YearMonthIntervalType)
			{
				case ATypeYearInterval:
					Years = TVal;

					if (IsAnInteger(Years, true))
					{
						Parts.Years = StringToInt(Years);
						Result = true;
					}
					break;

				case ATypeYearToMonthInterval:
					// TVal[0] is read without a length check.
					if (TVal[0] == ANSI_NEGATIVE_SIGN)
					{
						Remove(ref TVal, 1, 1);
						Years = ANSI_NEGATIVE_SIGN + Extract(ref TVal, "-");
					}
					else
						Years = Extract(ref TVal, "-");

					Months = TrimInteger(TVal);

					// Months must not be negative: the sign comes only from the year. "-3-06"
					// gives Years -3 and Months -6, so both parts have the same sign when passed
					// to MakeYearMonthInterval.
					if (IsAnInteger(Years, true) && IsAnInteger(Months, false))
					{
						Parts.Years = StringToInt(Years);
						Parts.Months = StringToInt(Months);
						if (Parts.Years < 0)
							Parts.Months = -Parts.Months;
						Result = true;
					}
					break;

				case ATypeMonthInterval:
					Months = TVal;

					if (IsAnInteger(Months, true))
					{
						Parts.Months = StringToInt(Months);
						Result = true;
					}
					break;
			}
			if (Result)
				Result = edbdatetime.Units.edbdatetime.MakeYearMonthInterval(Parts, ref ResultYearMonthInterval);
			return Result;
		}

		/// <summary>Converts a day/time interval to a SQL format string</summary>
		public static String DayTimeIntervalToSQLStr(long Value, int DayTimeIntervalType)
		{
			// Only the leading field carries a sign. Subordinate fields are printed as absolute
			// values, minutes and seconds are padded to 2 and milliseconds to 4. An unknown type
			// returns "". For example -1 day 2:03 gives "-1 2:03".
			edbdatetime.TEDBParsedDayTimeInterval Parts;
			String Result;

			Result = "";
			switch (DayTimeIntervalType)
			{
				case ATypeDayInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.Days);
					break;

				case ATypeDayToHourInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.Days) + ANSI_DAY_SEPARATOR + IntToString(Math.Abs(Parts.Hours));
					break;

				case ATypeDayToMinuteInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.Days) + ANSI_DAY_SEPARATOR + IntToString(Math.Abs(Parts.Hours)) + ANSI_TIME_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.Minutes)), 2);
					break;

				case ATypeDayToSecondInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.Days) + ANSI_DAY_SEPARATOR + IntToString(Math.Abs(Parts.Hours)) + ANSI_TIME_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.Minutes)), 2) + ANSI_TIME_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.Seconds)), 2);
					break;

				case ATypeDayToMSecondInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.Days) + ANSI_DAY_SEPARATOR + IntToString(Math.Abs(Parts.Hours)) + ANSI_TIME_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.Minutes)), 2) + ANSI_TIME_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.Seconds)), 2) + ANSI_DECIMAL_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.MSeconds)), 4);
					break;

				case ATypeHourInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.Hours);
					break;

				case ATypeHourToMinuteInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.Hours) + ANSI_TIME_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.Minutes)), 2);
					break;

				case ATypeHourToSecondInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.Hours) + ANSI_TIME_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.Minutes)), 2) + ANSI_TIME_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.Seconds)), 2);
					break;

				case ATypeHourToMSecondInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.Hours) + ANSI_TIME_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.Minutes)), 2) + ANSI_TIME_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.Seconds)), 2) + ANSI_DECIMAL_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.MSeconds)), 4);
					break;

				case ATypeMinuteInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.Minutes);
					break;

				case ATypeMinuteToSecondInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.Minutes) + ANSI_TIME_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.Seconds)), 2);
					break;

				case ATypeMinuteToMSecondInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.Minutes) + ANSI_TIME_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.Seconds)), 2) + ANSI_DECIMAL_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.MSeconds)), 4);
					break;

				case ATypeSecondInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.Seconds);
					break;

				case ATypeSecondToMSecondInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.Seconds) + ANSI_DECIMAL_SEPARATOR + PadInteger(IntToString(Math.Abs(Parts.MSeconds)), 4);
					break;

				case ATypeMSecondInterval:
					Parts = edbdatetime.Units.edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
					Result = IntToString(Parts.MSeconds);
					break;

				default:
					break;
			}
			return Result;
		}


		/// <summary>Converts a SQL format string to a day/time interval</summary>
		public static bool SQLStrToDayTimeInterval(/* [In] */ String Value, int DayTimeIntervalType, ref long ResultDayTimeInterval)
		{
			// Each format is split on ' ', ':' and '.' in the fixed order of its interval type.
			// Subordinate fields must be non-negative integers. When the leading field is negative
			// they are negated, so every part has the same sign when passed to
			// MakeDayTimeInterval.
			String Day;
			String Hour;
			String Minute;
			String Second;
			String MSec;
			bool Result;
			String TVal;
			edbdatetime.TEDBParsedDayTimeInterval Parts;

			TVal = TrimString(Value);
			ResultDayTimeInterval = 0;
			Result = false;
			Parts.Days = 0;
			Parts.Hours = 0;
			Parts.Minutes = 0;
			Parts.Seconds = 0;
			Parts.MSeconds = 0;
			switch (DayTimeIntervalType)
			{
				case ATypeDayInterval:
					Day = TVal;

					if (IsAnInteger(Day, true))
					{
						Parts.Days = StringToInt(Day);
						Result = true;
					}
					break;

				case ATypeDayToHourInterval:
					// The day part is not passed through TrimInteger, unlike the parts after it,
					// so it goes to IsAnInteger with any leading zeros.
					Day = Extract(ref TVal, " ");
					Hour = TrimInteger(TVal);

					if (IsAnInteger(Day, true) && IsAnInteger(Hour, false))
					{
						Parts.Days = StringToInt(Day);
						Parts.Hours = StringToInt(Hour);
						if (Parts.Days < 0)
							Parts.Hours = -Parts.Hours;
						Result = true;
					}
					break;

				case ATypeDayToMinuteInterval:
					Day = Extract(ref TVal, " ");
					Hour = TrimInteger(Extract(ref TVal, ":"));
					Minute = TrimInteger(TVal);

					if (IsAnInteger(Day, true) && IsAnInteger(Hour, false) && IsAnInteger(Minute, false))
					{
						Parts.Days = StringToInt(Day);
						Parts.Hours = StringToInt(Hour);
						Parts.Minutes = StringToInt(Minute);
						if (Parts.Days < 0)
						{
							Parts.Hours = -Parts.Hours;
							Parts.Minutes = -Parts.Minutes;
						}
						Result = true;
					}
					break;

				case ATypeDayToSecondInterval:
					Day = Extract(ref TVal, " ");
					Hour = TrimInteger(Extract(ref TVal, ":"));
					Minute = TrimInteger(Extract(ref TVal, ":"));
					Second = TrimInteger(TVal);

					if (IsAnInteger(Day, true) && IsAnInteger(Hour, false) && IsAnInteger(Minute, false)  && IsAnInteger(Second, false))
					{
						Parts.Days = StringToInt(Day);
						Parts.Hours = StringToInt(Hour);
						Parts.Minutes = StringToInt(Minute);
						Parts.Seconds = StringToInt(Second);
						if (Parts.Days < 0)
						{
							Parts.Hours = -Parts.Hours;
							Parts.Minutes = -Parts.Minutes;
							Parts.Seconds = -Parts.Seconds;
						}
						Result = true;
					}
					break;

				case ATypeDayToMSecondInterval:
					Day = Extract(ref TVal, " ");
					Hour = TrimInteger(Extract(ref TVal, ":"));
					Minute = TrimInteger(Extract(ref TVal, ":"));
					Second = TrimInteger(Extract(ref TVal, "."));
					MSec = TrimInteger(TVal);

					if (IsAnInteger(Day, true) && IsAnInteger(Hour, false) && IsAnInteger(Minute, false)  && IsAnInteger(Second, false) && IsAnInteger(MSec, false))
					{
						Parts.Days = StringToInt(Day);
						Parts.Hours = StringToInt(Hour);
						Parts.Minutes = StringToInt(Minute);
						Parts.Seconds = StringToInt(Second);
						Parts.MSeconds = StringToInt(MSec);
						if (Parts.Days < 0)
						{
							Parts.Hours = -Parts.Hours;
							Parts.Minutes = -Parts.Minutes;
							Parts.Seconds = -Parts.Seconds;
							Parts.MSeconds = -Parts.MSeconds;
						}
						Result = true;
					}
					break;

				case ATypeHourInterval:
					Hour = TVal;

					if (IsAnInteger(Hour, true))
					{
						Parts.Hours = StringToInt(Hour);
						Result = true;
					}
					break;

				case ATypeHourToMinuteInterval:
					Hour = Extract(ref TVal, ":");
					Minute = TrimInteger(TVal);

					if (IsAnInteger(Hour, true) && IsAnInteger(Minute, false))
					{
						Parts.Hours = StringToInt(Hour);
						Parts.Minutes = StringToInt(Minute);
						if (Parts.Hours < 0)
							Parts.Minutes = -Parts.Minutes;
						Result = true;
					}
					break;

				case ATypeHourToSecondInterval:
					Hour = Extract(ref TVal, ":");
					Minute = TrimInteger(Extract(ref TVal, ":"));
					Second = TrimInteger(TVal);

					if (IsAnInteger(Hour, true) && IsAnInteger(Minute, false) && IsAnInteger(Second, false))
					{
						Parts.Hours = StringToInt(Hour);
						Parts.Minutes = StringToInt(Minute);
						Parts.Seconds = StringToInt(Second);
						if (Parts.Hours < 0)
						{
							Parts.Minutes = -Parts.Minutes;
							Parts.Seconds = -Parts.Seconds;
						}
						Result = true;
					}
					break;

				case ATypeHourToMSecondInterval:
					Hour = Extract(ref TVal, ":");
					Minute = TrimInteger(Extract(ref TVal, ":"));
					Second = TrimInteger(Extract(ref TVal, "."));
					MSec = TrimInteger(TVal);

					if (IsAnInteger(Hour, true) && IsAnInteger(Minute, false) && IsAnInteger(Second, false) && IsAnInteger(MSec, false))
					{
						Parts.Hours = StringToInt(Hour);
						Parts.Minutes = StringToInt(Minute);
						Parts.Seconds = StringToInt(Second);
						Parts.MSeconds = StringToInt(MSec);
						if (Parts.Hours < 0)
						{
							Parts.Minutes = -Parts.Minutes;
							Parts.Seconds = -Parts.Seconds;
							Parts.MSeconds = -Parts.MSeconds;
						}
						Result = true;
					}
					break;

				case ATypeMinuteInterval:
					Minute = TVal;

					if (IsAnInteger(Minute, true))
					{
						Parts.Minutes = StringToInt(Minute);
						Result = true;
					}
					break;

				case ATypeMinuteToSecondInterval:
					Minute = Extract(ref TVal, ":");
					Second = TrimInteger(TVal);

					if (IsAnInteger(Minute, true) && IsAnInteger(Second, false))
					{
						Parts.Minutes = StringToInt(Minute);
						Parts.Seconds = StringToInt(Second);
						if (Parts.Minutes < 0)
							Parts.Seconds = -Parts.Seconds;
						Result = true;
					}
					break;

				case ATypeMinuteToMSecondInterval:
					Minute = Extract(ref TVal, ":");
					Second = TrimInteger(Extract(ref TVal, "."));
					MSec = TrimInteger(TVal);

					if (IsAnInteger(Minute, true) && IsAnInteger(Second, false) && IsAnInteger(MSec, false))
					{
						Parts.Minutes = StringToInt(Minute);
						Parts.Seconds = StringToInt(Second);
						Parts.MSeconds = StringToInt(MSec);
						if (Parts.Minutes < 0)
						{
							Parts.Seconds = -Parts.Seconds;
							Parts.MSeconds = -Parts.MSeconds;
						}
						Result = true;
					}
					break;

				case ATypeSecondInterval:
					Second = TVal;

					if (IsAnInteger(Second, true))
					{
						Parts.Seconds = StringToInt(Second);
						Result = true;
					}
					break;

				case ATypeSecondToMSecondInterval:
					Second = Extract(ref TVal, ".");
					MSec = TrimInteger(TVal);

					if (IsAnInteger(Second, true) && IsAnInteger(MSec, false))
					{
						Parts.Seconds = StringToInt(Second);
						Parts.MSeconds = StringToInt(MSec);
						if (Parts.Seconds < 0)
							Parts.MSeconds = -Parts.MSeconds;
						Result = true;
					}
					break;

				case ATypeMSecondInterval:
					MSec = TVal;

					if (IsAnInteger(MSec, true))
					{
						Parts.MSeconds = StringToInt(MSec);
						Result = true;
					}
					break;
			}
			if (Result)
				Result = edbdatetime.Units.edbdatetime.MakeDayTimeInterval(Parts, ref ResultDayTimeInterval);
			return Result;
		}


		/// <summary>Converts a valid SQL string to an unsigned char value</summary>
		public static bool SQLStrToUnsignedChar(/* [In] */ String Value, ref Char UnsignedCharResult)
		{
			// Requires a leading '#' followed by a decimal code, so "#65" gives 'A'. Without '#',
			// false is returned and the result is left unchanged. The cast to char takes the low
			// 16 bits of the number, because no range check is made here.
			long NumValue = 0;
			bool Result;

			Result = false;
			if (ReferenceStringMemAt(Value, 1, 1) == POUND.ToString())
			{
				Result = SQLStrToLargeInt(ReferenceStringMemAt(Value, 2, StringLength(Value)), ref NumValue);
				if (Result)
					UnsignedCharResult = (char)(NumValue);
			}
			return Result;
		}

		/// <summary>Converts a boolean to a SQL format string</summary>
		public static String BooleanToSQLStr(bool Value)
		{
			String Result = ANSI_FALSE;

			if (Value)
				Result = ANSI_TRUE;
			return Result;
		}


		/// <summary>Converts a valid SQL string to a boolean value</summary>
		public static bool SQLStrToBoolean(/* [In] */ String Value, ref bool BooleanResult)
		{
			// The comparison ignores case and trailing spaces, so "true " is accepted. On failure
			// BooleanResult is left unchanged.
			bool Result = true;

			if (SameString(Value, ANSI_TRUE))
				BooleanResult = true;
			else if (SameString(Value, ANSI_FALSE))
				BooleanResult = false;
			else
				Result = false;
			return Result;
		}

		/// <summary>Converts a string containing a floating point real number value from native format to SQL format</summary>
		public static String FloatToSQLStr(double Value)
		{
			String S;

			S = FloatToString(Value);
			// Converts the culture's decimal separator back to '.'. This relies on the culture
			// string not producing that separator anywhere else, such as in group separators.
			S = ReplaceString(S, NumberDecimalChar, ANSI_DECIMAL_SEPARATOR.ToString(), false);
			return S;
		}


		/// <summary>Converts a string containing a floating point real number value from SQL format to native format</summary>
		public static bool SQLStrToFloat(/* [In] */ String Value, ref double FloatResult)
		{
			// Accepts an optional leading '-', digits, at most one '.', one exponent letter and
			// one sign after the exponent. The sign position is not checked, so a validated string
			// can still make Double.Parse throw.
			int L;
			bool HasDecPoint;
			bool HasExponent;
			bool HasSign;
			bool Result;
			String TVal;

			Result = StringLength(Value) > 0;
			TVal = Value;
			L = 1;
			if (Result && (TVal[L - 1] == '-'))
				L++;
			HasDecPoint = false;
			HasExponent = false;
			HasSign = false;

			while(L <= TVal.Length)
			{
				if (!NumericChars.CharInSet(TVal[L - 1]))
				{
					if ((TVal[L - 1] == ANSI_DECIMAL_SEPARATOR) && !HasDecPoint)
					{
						// Only the '.' is rewritten to the current culture's separator, so
						// StringToFloat parses the value under the same culture Initialization
						// captured.
						SetStringChar(ref TVal, L - 1, NumberDecimalChar[0]);
						HasDecPoint = true;
					}
					else if (ExponentChars.CharInSet(TVal[L - 1]) && !HasExponent)
						HasExponent = true;
					else if (HasExponent && SignChars.CharInSet(TVal[L - 1]) && !HasSign)
						HasSign = true;
					else
					{
						Result = false;
						break;
					}
				}
				L++;
			}
			if (Result)
				FloatResult = StringToFloat(TVal);
			else
				FloatResult = 0;

			return Result;
		}


		/// <summary>Converts a currency from a native format string to a SQL format string</summary>
		public static String DecimalToSQLStr(Currency Value)
		{
			String S;

			S = DecimalToString(Value);
			S = ReplaceString(S, CurrencyDecimalChar, ANSI_DECIMAL_SEPARATOR.ToString(), false);
			return S;
		}

		/// <summary>Converts a valid SQL format string to a currency object</summary>
		public static bool SQLStrToDecimal(/* [In] */ String Value, ref Currency DecimalResult)
		{
			// Same scheme as SQLStrToFloat but without an exponent. Digits, an optional leading
			// '-' and at most one '.' are allowed, and the '.' is swapped for CurrencyDecimalChar
			// before parsing.
			int L;
			bool HasDecPoint;
			bool Result;
			String TVal;

			Result = true;
			TVal = Value;
			L = 1;
			if (TVal[L - 1] == '-')
				L++;
			HasDecPoint = false;

			while (L <= TVal.Length)
			{
				if (!NumericChars.CharInSet(TVal[L - 1]))
				{
					if ((TVal[L - 1] == ANSI_DECIMAL_SEPARATOR) && !HasDecPoint)
					{
						SetStringChar(ref TVal, L - 1, CurrencyDecimalChar[0]);
						HasDecPoint = true;
					}
					else
					{
						Result = false;
						break;
					}
				}
				L++;
			}
			if (Result)
				DecimalResult = StringToDecimal(TVal);
			else
				DecimalResult = 0;

			return Result;
		}











		/// <summary>Is it a string representation of a valid SCHAR</summary>
		public static bool IsASignedChar(/* [In] */ String Value)
		{
			long NumValue = 0;
			bool Result;

			Result = SQLStrToLargeInt(Value, ref NumValue);
			if (Result)
			{
				// The lower bound is -127, not -128.
				if ((NumValue < -127) || (NumValue > 127))
					Result = false;
			}
			return Result;
		}

		/// <summary>Is it a string representation of a valid UCHAR</summary>
		public static bool IsAnUnsignedChar(/* [In] */ String Value)
		{
			long NumValue = 0;
			bool Result;

			// A leading '#' is optional here, unlike SQLStrToUnsignedChar, and the value must lie
			// in 0..65535.
			if (ReferenceStringMemAt(Value, 1, 1) == POUND.ToString())
				Result = SQLStrToLargeInt(ReferenceStringMemAt(Value, 2, StringLength(Value)), ref NumValue);
			else
				Result = SQLStrToLargeInt(Value, ref NumValue);

			if (Result)
			{
				if ((NumValue < 0) || (NumValue > 65535))
					Result = false;
			}
			return Result;
		}

		/// <summary>Is it a string representation of a valid BYTE</summary>
		public static bool IsAByte(/* [In] */ String Value)
		{
			bool Result;
			long NumValue = 0;

			Result = SQLStrToLargeInt(Value, ref NumValue);
			if (Result)
			{
				if ((NumValue < 0) || (NumValue > 255))
					Result = false;
			}
			return Result;
		}

		/// <summary>Is it a string representation of a valid SMALLINT</summary>
		public static bool IsASmallInt(/* [In] */ String Value)
		{
			bool Result;
			long NumValue = 0;

			Result = SQLStrToLargeInt(Value, ref NumValue);
			if (Result)
			{
				if ((NumValue < -32768) || (NumValue > 32767))
					Result = false;
			}
			return Result;
		}

		/// <summary>Is it a string representation of a valid WORD</summary>
		public static bool IsAWord(/* [In] */ String Value)
		{
			bool Result;
			long NumValue = 0;

			Result = SQLStrToLargeInt(Value, ref NumValue);
			if (Result)
			{
				if ((NumValue < 0) || (NumValue > 65535))
					Result = false;
			}
			return Result;
		}

		/// <summary>Is it a string representation of a valid INTEGER</summary>
		public static bool IsAnInteger(/* [In] */ String Value, /* [DefaultParameterValue(true)] */ bool AllowNegative = true)
		{
			bool Result;
			long NumValue = 0;

			Result = SQLStrToLargeInt(Value, ref NumValue);
			if (Result)
			{
				// A negative value fails when AllowNegative is false. Otherwise the 32-bit signed
				// range applies.
				if (!AllowNegative && (NumValue < 0))
					Result = false;
				else
				{
					if ((NumValue < -2147483648) || (NumValue > 2147483647))
						Result = false;
				}
			}
			return Result;
		}

		/// <summary>Is it a string representation of a valid LARGEINT</summary>
		public static bool IsALargeInt(/* [In] */ String Value)
		{
			bool Result;

			long TempLong = 0;
			Result = SQLStrToLargeInt(Value, ref TempLong);
			return Result;
		}

		/// <summary>Is it a string representation of a valid BOOLEAN</summary>
		public static bool IsABoolean(/* [In] */ String Value)
		{
			bool Result;

			bool TempBool = default;
			Result = SQLStrToBoolean(Value, ref TempBool);
			return Result;
		}

		/// <summary>Is it a string representation of a valid FLOAT</summary>
		public static bool IsAFloat(/* [In] */ String Value)
		{
			bool Result;

			double TempFloat = 0;
			Result = SQLStrToFloat(Value, ref TempFloat);
			return Result;
		}

		/// <summary>Is it a string representation of a valid DECIMAL</summary>
		public static bool IsADecimal(/* [In] */ String Value)
		{
			bool Result;

			Currency TempCurr = default;
			Result = SQLStrToDecimal(Value, ref TempCurr);
			return Result;
		}

		/// <summary>Is it a string representation of a valid DATE</summary>
		public static bool IsADate(/* [In] */ String Value)
		{
			bool Result;

			int TempDate = 0;
			Result = SQLStrToDate(Value, ref TempDate);
			return Result;
		}

		/// <summary>Is it a string representation of a valid TIME</summary>
		public static bool IsATime(/* [In] */ String Value)
		{
			bool Result;

			int TempTime = 0;
			Result = SQLStrToTime(Value, ref TempTime);
			return Result;
		}

		/// <summary>Is it a string representation of a valid TIMESTAMP</summary>
		public static bool IsATimeStamp(/* [In] */ String Value)
		{
			bool Result;

			long TempTimeStamp = default;
			Result = SQLStrToTimeStamp(Value, ref TempTimeStamp);
			return Result;
		}

		/// <summary>Is it a string representation of a valid YEAR/MONTH INTERVAL</summary>
		public static bool IsAYearMonthInterval(/* [In] */ String Value, int YearMonthIntervalType)
		{
			bool Result;

			int TempYM = default;
			Result = SQLStrToYearMonthInterval(Value, YearMonthIntervalType, ref TempYM);
			return Result;
		}

		/// <summary>Is it a string representation of a valid DAY/TIME INTERVAL</summary>
		public static bool IsADayTimeInterval(/* [In] */ String Value, int DayTimeIntervalType)
		{
			bool Result;

			long TempDT = default;
			Result = SQLStrToDayTimeInterval(Value, DayTimeIntervalType, ref TempDT);
			return Result;
		}


		////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// String parsing and manipulation functions
		////////////////////////////////////////////////////////////////////////////////////////////////////////////


		/// <summary>Strips carriage return and linefeed characters from a String</summary>
		public static String StripCRLFs(/* [In] */ String Value)
		{
			int I;
			String TVal;

			TVal = Value;
			// Each removal rescans from the start. The string shrinks on every pass, so the loop
			// ends once no CR (then no LF) is left.
			I = StringPos(CR.ToString(), TVal);
			if (I > 0)
			{
				do
				{
					Remove(ref TVal, I, 1);
					I = StringPos(CR.ToString(), TVal);
				} while (!(I <= 0));
			}
			I = StringPos(LF.ToString(), TVal);
			if (I > 0)
			{
				do
				{
					Remove(ref TVal, I, 1);
					I = StringPos(LF.ToString(), TVal);
				} while (!(I <= 0));
			}
			return TVal;
		}

		/// <summary>
		/// Removes every double quote and then every single quote, wherever they appear, not just
		/// the outer ones.
		/// </summary>
		public static String StripQuotes(/* [In] */ String Value)
		{
			int I;
			String TVal;

			TVal = Value;
			I = StringPos("\"", TVal);
			if (I > 0)
			{
				do
				{
					Remove(ref TVal, I, 1);
					I = StringPos("\"", TVal);
				} while (!(I <= 0));
			}
			I = StringPos("'", TVal);
			if (I > 0)
			{
				do
				{
					Remove(ref TVal, I, 1);
					I = StringPos("'", TVal);
				} while (!(I <= 0));
			}
			return TVal;
		}

		/// <summary>Finds the position of a substring in the value</summary>
		public static int StringPos(/* [In] */ String SubString, /* [In] */ String Value)
		{
			int Result;

			// Delphi Pos is 1-based and returns 0 when the substring is not found. All callers
			// test against 0 or > 0 with that in mind.
			Result = Borland.Delphi.Units.System.Pos(SubString, Value);
			return Result;
		}

		/// <summary>Returns the character length of the string</summary>
		public static int StringLength(/* [In] */ String Value)
		{
			int Result;

			if (Value != null)
				Result = Value.Length;
			else
				Result = 0;
			return Result;
		}

		/// <summary>Returns the character length of the string, minus the trailing spaces</summary>
		public static int TrimmedStringLength(/* [In] */ String Value)
		{
			int Result;

			if (Value != null)
				Result = Value.Length;
			else
				Result = 0;
			// Only the SPACE character is trimmed, not tabs or other control characters. This
			// length drives the trailing-space-insensitive comparisons.
			while ((Result > 0) && (Value[Result - 1] == SPACE))
				Result--;
			return Result;
		}

		/// <summary>Compares two strings, ignoring case and trailing spaces</summary>
		public static bool SameString(/* [In] */ String FirstString, /* [In] */ String SecondString)
		{
			bool Result;

			// Locale 0 selects the ordinal comparison in CompareStrings, with case folded by
			// UpperCharOrdinal.
			Result = (CompareStrings(0, FirstString, SecondString, 0, true) == 0);
			return Result;
		}


		/// <summary>Compares two strings as is, ignoring trailing spaces</summary>
		public static bool SameStringSensitive(/* [In] */ String FirstString, /* [In] */ String SecondString)
		{
			bool Result;

			Result = (CompareStrings(0, FirstString, SecondString, 0, false) == 0);
			return Result;
		}


		/// <summary>Compares two strings, ignoring case and trailing spaces</summary>
		public static int CompareString(/* [In] */ String FirstString, /* [In] */ String SecondString)
		{
			int Result;

			Result = CompareStrings(0, FirstString, SecondString, 0, true);
			return Result;
		}


		/// <summary>Compares two strings as is, ignoring trailing spaces</summary>
		public static int CompareStringSensitive(/* [In] */ String FirstString, /* [In] */ String SecondString)
		{
			int Result;

			Result = CompareStrings(0, FirstString, SecondString, 0, false);
			return Result;
		}


		/// <summary>
		/// Doubles each embedded quote and wraps the value in quotes, so it's gives 'it''s'. Null
		/// or empty gives ''.
		/// </summary>
		public static String QuotedString(/* [In] */ String Value, /* [DefaultParameterValue('\'')] */ Char QuoteChar = SINGLE_QUOTE)
		{
			int I;
			String TVal;

			TVal = Value;
			I = StringLength(TVal);
			if (I >= 1)
			{
				// The scan runs from the end so that an inserted quote lands after the current
				// index and is never revisited. A forward scan would keep meeting the copy it just
				// inserted.
				do
				{
					if (TVal[I - 1] == QuoteChar)
						Insert(QuoteChar.ToString(), ref TVal, I);
					I--;
				} while (!(I == 0));
			}
			TVal = QuoteChar + TVal + QuoteChar;
			return TVal;
		}

		/// <summary>Strips off outer quotes from a string literal, escaping all interior quotes</summary>
		public static String UnQuotedString(/* [In] */ String Value, /* [DefaultParameterValue('\'')] */ Char QuoteChar = SINGLE_QUOTE)
		{
			String TVal;

			TVal = Value;
			// The outer quotes are stripped only when both the first and last characters are the
			// quote. Otherwise the value is returned unchanged, with doubled inner quotes kept.
			if (!String.IsNullOrEmpty(Value) && (Value[0] == QuoteChar))
			{
				if (Value[Value.Length - 1] == QuoteChar)
				{
					TVal = ConvertQuotes(QuoteChar, Value);
					TVal = ReferenceStringMemAt(TVal, 2, StringLength(TVal) - 2);
				}
			}

			return TVal;
		}

		/// <summary>Converts a string to upper case</summary>
		public static String UpperCaseString(/* [In] */ String Value)
		{
			String Result;

			Result = UpperString(0, Value);
			return Result;
		}

		/// <summary>Converts a string to lower case</summary>
		public static String LowerCaseString(/* [In] */ String Value)
		{
			String Result;

			Result = LowerString(0, Value);
			return Result;
		}

		/// <summary>Converts a string to proper case</summary>
		public static String ProperCaseString(/* [In] */ String Value)
		{
			String Result;

			Result = UpperString(0, ReferenceStringMemAt(Value, 1, 1)) + ReferenceStringMemAt(Value, 2, StringLength(Value));
			return Result;
		}



		/// <summary>Appends a value to a target string, separating by the separator string</summary>
		public static void AppendString(/* [In] */ String Value, ref String TargetValue, /* [In] */ String Separator)
		{
			if (!String.IsNullOrEmpty(TargetValue))
				TargetValue = TargetValue + Separator;
			TargetValue = TargetValue + Value;
		}

		/// <summary>Replaces all occurances of a string pattern in another string with a new pattern</summary>
		public static String ReplaceString(/* [In] */ String Value, /* [In] */ String OldPattern, /* [In] */ String NewPattern, /* [DefaultParameterValue(false)] */ bool CaseInsensitive = false)
		{
			String Result;

			// The pattern is escaped, so OldPattern matches literally. NewPattern is still a regex
			// replacement string, so a '$' in it is interpreted.
			if (CaseInsensitive)
				Result = Regex.Replace(Value, Regex.Escape(OldPattern), NewPattern, RegexOptions.IgnoreCase);
			else
				Result = Regex.Replace(Value, Regex.Escape(OldPattern), NewPattern, RegexOptions.None);
			return Result;
		}

		/// <summary>Interpolates arguments into a formatted string at each % position</summary>
		public static String FormatString(/* [In] */ String FormatValue, /* [In] */ params String[] Arguments)
		{
			int I;
			int A;
			String FinalString;

			FinalString = FormatValue;

			I = 1;
			A = 0;

			while (I <= StringLength(FinalString))
			{
				// Only "%s" or "%S" is a placeholder. Any other '%' is kept as text. Arguments are
				// used in order.
				if (FinalString[I - 1] == FORMAT_WILDCARD)
				{
					if (I + 1 <= StringLength(FinalString))
					{
						if (FormatChars.CharInSet(FinalString[I + 1 - 1]))
						{
							// Remove the format characters - leaving room for substitution...
							Remove(ref FinalString, I, 2);

							// Insert the substitution argument in-place...
							Insert(Arguments[A], ref FinalString, I);

							// The index skips the inserted text, so a "%s" inside an argument is
							// not expanded again.
							I += StringLength(Arguments[A]);
							A++;

							continue;
						}
					}
				}
				I++;
			}
			return FinalString;
		}

		/// <summary>This function performs an ANSI cahracter replacements for embedded quotes in a string when quoting</summary>
		public static String ExpandQuotes(Char OuterQuoteChar, /* [In] */ String Value)
		{
			String TVal;

			TVal = Value;
			if (OuterQuoteChar == DOUBLE_QUOTE)
				TVal = ReplaceString(TVal, DOUBLE_QUOTE.ToString(), DOUBLE_QUOTE.ToString() + DOUBLE_QUOTE, false);
			else if (OuterQuoteChar == SINGLE_QUOTE)
				TVal = ReplaceString(TVal, SINGLE_QUOTE.ToString(), SINGLE_QUOTE.ToString() + SINGLE_QUOTE, false);
			return TVal;
		}

		/// <summary>This function takes a quoted string and converts all the inside quotes back to a single quote character</summary>
		public static String ConvertQuotes(Char OuterQuoteChar, /* [In] */ String Value)
		{
			int I;
			String TVal;

			TVal = Value;
			I = StringLength(TVal);
			if (OuterQuoteChar == DOUBLE_QUOTE)
			{
				if (I >= 2)
				{
					do
					{
						// Scanning from the end, a pair of quotes collapses to one, and the extra
						// decrement skips the kept quote so it cannot pair with the one before it.
						// A run of four quotes becomes two.
						if ((TVal[I - 1] == DOUBLE_QUOTE) && (TVal[I - 1 - 1] == DOUBLE_QUOTE))
						{
							Remove(ref TVal, I, 1);
							I--;
						}
						I--;
					} while (!(I < 2));
				}
			}
			else if (OuterQuoteChar == SINGLE_QUOTE)
			{
				if (I >= 2)
				{
					do
					{
						if ((TVal[I - 1] == SINGLE_QUOTE) && ((TVal[I - 1 - 1] == SINGLE_QUOTE)))
						{
							Remove(ref TVal, I, 1);
							I--;
						}
						I--;
					} while (!(I < 2));
				}
			}
			else
			{
				// Any other outer quote character collapses doubled quotes of both kinds.
				if (I >= 2)
				{
					do
					{
						if ((TVal[I - 1] == DOUBLE_QUOTE) && (TVal[I - 1 - 1] == DOUBLE_QUOTE))
						{
							Remove(ref TVal, I, 1);
							I--;
						}
						else if ((TVal[I - 1] == SINGLE_QUOTE) && (TVal[I - 1 - 1] == SINGLE_QUOTE))
						{
							Remove(ref TVal, I, 1);
							I--;
						}
						I--;
					} while (!(I < 2));
				}
			}
			return TVal;
		}

		/// <summary>This function converts a string value to a string literal</summary>
		public static String ConvertToLiteral(/* [In] */ String Value)
		{
			int I;
			int L;
			String Result;

			Result = "\'";
			L = 1;
			I = StringLength(Value);
			if (I >= L)
			{
				I++;
				do
				{
					// Control characters other than LF (10) and CR (13) cannot appear inside the
					// literal. They are written as a concatenation of '#n' codes, so "a", tab, "b"
					// gives 'a'+#9+'b'.
					if ((Value[L - 1] < 10) || ((Value[L - 1] >= 11) && (Value[L - 1] <= 12)) || ((Value[L - 1] >= 14) && (Value[L - 1] <= 31)))
						Result = Result + "\'" + "+" + POUND + IntToString((int)Value[L - 1]) + "+" + "\'";
					else if (Value[L - 1] == SINGLE_QUOTE)
						Result = Result + "\'" + "\'";
					else
						Result = Result + Value[L - 1];
					L++;
				} while (!(L == I));
			}
			Result = Result + "\'";
			return Result;
		}

		/// <summary>Escapes all delimiter marks in the string, using an escape mark</summary>
		public static String Escape(/* [In] */ String Value)
		{
			String Result;

			Result = ReplaceString(Value, ESCAPE_BACKSLASH.ToString(), ("" + ESCAPE_BACKSLASH + "" + ESCAPE_BACKSLASH), false);
			return Result;
		}


		/// <summary>Left pads a string value with a padding character to a specified length</summary>
		public static String PadL(/* [In] */ String Value, int Padding, Char PadChar)
		{
			int I;
			int N;
			int Z;
			String TVal;

			TVal = Value;
			if (StringLength(TVal) < Padding)
			{
				// Adds PadChar until the length reaches Padding. A value already that long or
				// longer is returned unchanged, not cut.
				Z = Padding - StringLength(TVal);
				I = Z;
				N = 1;
				if (I >= N)
				{
					do
					{
						TVal = PadChar + TVal;
						I--;
					} while (!(I == 0));
				}
			}
			return TVal;
		}

		/// <summary>Right pads a string value with a padding character to a specified length</summary>
		public static String PadR(/* [In] */ String Value, int Padding, Char PadChar)
		{
			int I;
			int N;
			int Z;
			String TVal;

			TVal = Value;
			if (StringLength(TVal) < Padding)
			{
				Z = Padding - StringLength(TVal);
				// The string is first widened with spaces to the target length. The loop then
				// overwrites the new tail positions with PadChar, from Padding down to the old
				// length plus one.
				TVal = (TVal ?? String.Empty).PadRight(Padding);
				Z = Padding - Z + 1;
				N = Padding;
				I = Z;
				if (I <= N)
				{
					I--;
					do
					{
						SetStringChar(ref TVal, N - 1, PadChar);
						N--;
					} while (!(N == I));
				}
			}
			return TVal;
		}

		/// <summary>Left pads a string value with zeros (0) to a specified length</summary>
		public static String PadInteger(/* [In] */ String Value, int Padding)
		{
			int I;
			int N;
			int Z;
			String TVal;

			TVal = Value;
			if (StringLength(TVal) < Padding)
			{
				Z = Padding - StringLength(TVal);
				I = Z;
				N = 1;
				if (I >= N)
				{
					do
					{
						TVal = "0" + TVal;
						I--;
					} while (!(I == 0));
				}
			}
			return TVal;
		}

		/// <summary>Right pads a string value with zeros (0) to a specified length</summary>
		public static String PadDecimal(/* [In] */ String Value, int Padding, /* [DefaultParameterValue(".")] */ String DecimalChar = ".")
		{
			int I;
			int N;
			int Z;
			int DecimalCharPos;
			String TVal;

			TVal = Value;
			// Pads zeros after the last DecimalChar until there are Padding digits after it. For
			// example "1.5" with 3 gives "1.500". Without a separator, nothing changes.
			DecimalCharPos = RPos(DecimalChar, TVal);
			if (DecimalCharPos > 0)
			{
				Z = Padding - (TVal.Length - DecimalCharPos);
				I = Z;
				N = 1;
				if (I >= N)
				{
					do
					{
						TVal = TVal + "0";
						I--;
					} while (!(I == 0));
				}
			}
			return TVal;
		}

		/// <summary>Copies a specific number of chars from the tail end of a string</summary>
		public static String RCopy(/* [In] */ String Value, int Count)
		{
			String Result;

			// Takes the last Count characters. When Count exceeds the length, the start is clamped
			// to 1 and the whole string is returned.
			Result = ReferenceStringMemAt(Value, (StringLength(Value) - Count) + 1, Count);
			return Result;
		}

		/// <summary>Searches for a string value within another string, returning the position found or zero</summary>
		public static int RPos(/* [In] */ String SearchFor, /* [In] */ String Value)
		{
			int P;

			P = StringLength(Value);
			// Tests each start position from the end, returning the 1-based start of the last
			// match or 0. An empty SearchFor gives a zero-length slice, which equals it at once,
			// so it returns the string length.
			while ((P >= 1) && !ReferenceStringMemAt(Value, P, StringLength(SearchFor)).Equals(SearchFor))
				P--;
			return P;
		}

		/// <summary>Left trims a string using the trim character</summary>
		public static String LTrimString(/* [In] */ String Value, Char TrimChar)
		{
			int I;
			String Result;

			I = 1;
			// The scan stops at the last character. The check that follows decides whether that
			// final character is also a trim character, which yields "".
			while ((I < StringLength(Value)) && (Value[I - 1] == TrimChar))
				I++;
			// This reads Value[0], so an empty or null string is not accepted here.
			if (Value[I - 1] != TrimChar)
				Result = ReferenceStringMemAt(Value, I, Value.Length);
			else
				Result = "";
			return Result;
		}

		/// <summary>Right trims a string using the trim character</summary>
		public static String RTrimString(/* [In] */ String Value, Char TrimChar)
		{
			int I;
			String Result;

			I = StringLength(Value);
			while ((I > 1) && (Value[I - 1] == TrimChar))
				I--;
			if (Value[I - 1] != TrimChar)
				Result = ReferenceStringMemAt(Value, 1, I);
			else
				Result = "";
			return Result;
		}

		/// <summary>All trims a string using the trim character</summary>
		public static String AllTrimString(/* [In] */ String Value, Char TrimChar)
		{
			int I;
			int J;
			String Result;

			I = 1;
			while ((I < StringLength(Value)) && (Value[I - 1] == TrimChar))
				I++;
			J = StringLength(Value);
			while ((J > 1) && (Value[J - 1] == TrimChar))
				J--;
			if ((J >= I) && (Value[I - 1] != TrimChar))
				Result = ReferenceStringMemAt(Value, I, J - I + 1);
			else
				Result = "";
			return Result;
		}

		public static String TrimString(/* [In] */ String Value)
		{
			int I;
			int J;
			String Result;

			// Characters at or below SPACE count as white space, which covers tabs, CR and LF.
			// Characters above SPACE, including non-breaking spaces, are not trimmed.
			I = 1;
			// In ASCII all the "white-space" chars happend to be less than or equal to the space char value...
			while ((I < StringLength(Value)) && (Value[I - 1] <= SPACE))
				I++;
			J = StringLength(Value);
			// In ASCII all the "white-space" chars happend to be less than or equal to the space char value...
			while ((J > 1) && (Value[J - 1] <= SPACE))
				J--;
			if ((J >= I) && (Value[I - 1] > SPACE))
				Result = ReferenceStringMemAt(Value, I, J - I + 1);
			else
				Result = "";
			return Result;
		}

		/// <summary>Left trims a string using the '0' trim character</summary>
		public static String TrimInteger(/* [In] */ String Value)
		{
			int I;
			String Result;

			// Strips leading '0' characters but never the last character, so "007" gives "7" and
			// "000" gives "0". This keeps a zero value readable by IsAnInteger.
			I = 1;
			while ((I < StringLength(Value)) && (Value[I - 1] == '0'))
				I++;
			Result = ReferenceStringMemAt(Value, I, StringLength(Value));
			return Result;
		}



		////  **** DO NOT MESS WITH THESE!!!  THEY ARE BASIC STRING UTILITY ROUTINES!!! ****

		public static String Replicate(/* [In] */ String Value, int NumOfCopies)
		{
			// Concatenates NumOfCopies copies. Zero or a negative count gives "".
			int I;
			int N;
			int L;
			String TempString;

			TempString =  "";
			L = 1;
			I = NumOfCopies;
			N = L;
			L = I - N + 1;
			if (I >= N)
			{
				do
				{
					TempString = TempString + Value;
					I--;
				} while (!(I == 0));
			}
			return TempString;
		}

		/// <summary>
		/// Copies Value, inserting BreakStr once a line reaches LineLength characters. The break
		/// goes at the last BreakChars character seen, which is removed. With ForceBreak and no
		/// break character, the line is cut at the current position. LinePos resets at CR or LF.
		/// </summary>
		public static String WrapString(/* [In] */ String Value, String BreakStr, String BreakChars, int LineLength, /* [DefaultParameterValue(false)] */ bool ForceBreak = false)
		{
			int BreakPos;
			int LinePos;
			int FinalPos;
			String Result;
			int CurPos;
			int PLen;

			Result =  "";
			LinePos = 0;
			BreakPos = 0;
			FinalPos = 0;
			CurPos = 1;
			PLen = StringLength(Value);
			if (PLen >= CurPos)
			{
				PLen++;
				do
				{
					if (LineFeedChars.CharInSet(Value[CurPos - 1]))
						LinePos = 0;
					else if (StringPos(Value[CurPos - 1].ToString(), BreakChars) > 0)
					{
						// Word Break has been found...
						BreakPos = CurPos;
						// FinalPos is 1-based in Result, where the break string will be inserted.
						FinalPos = Result.Length + 1;
					}
					if ((LinePos >= LineLength) && ((BreakPos > 0) || ForceBreak))
					{
						// Line break processing...
						if ((BreakPos > 0) && (BreakPos != CurPos))
						{
							Result = Result + Value[CurPos - 1];
							Remove(ref Result, FinalPos, 1);
						}
						else if (ForceBreak)
						{
							Result = Result + Value[CurPos - 1];
							FinalPos = Result.Length + 1;
						}
						Insert(BreakStr, ref Result, FinalPos);
						LinePos = 0;
						BreakPos = 0;
					}
					else
						Result = Result + Value[CurPos - 1];
					LinePos++;
					CurPos++;
				} while (!(CurPos == PLen));
			}
			return Result;
		}




		////  **** DO NOT MESS WITH THESE!!!  THEY ARE BASIC STRING UTILITY ROUTINES!!! ****

		/// <summary>The number of times a string is contained in another string</summary>
		public static int Occurs(/* [In] */ String SearchFor, /* [In] */ String Value)
		{
			int P;
			int Result;
			String TVal;

			Result = 0;
			TVal = Value;
			// Counts non-overlapping matches, resuming after each one. "aa" in "aaaa" gives 2.
			P = StringPos(SearchFor, TVal);
			if (P != 0)
			{
				do
				{
					Result++;
					TVal = ReferenceStringMemAt(TVal, P + SearchFor.Length, TVal.Length);
					P = StringPos(SearchFor, TVal);
				} while (!(P == 0));
			}
			return Result;
		}


		/// <summary>Extracts a value from the string until the next instance of the separator string</summary>
		public static String Extract(ref String Value, /* [In] */ String Separator)
		{
			String Result;
			int I;

			// Returns the text before the first Separator and leaves the text after it in Value.
			// Without a separator the whole value is returned and Value becomes "". The parsers in
			// this class rely on this to consume input one part at a time.
			I = StringPos(Separator, Value);
			if (I > 0)
			{
				Result = ReferenceStringMemAt(Value, 1, I - 1);
				Value = ReferenceStringMemAt(Value, I + Separator.Length, Value.Length);
			}
			else
			{
				Result = Value;
				Value = "";
			}
			return Result;
		}

		/// <summary>
		/// Like Extract but from the last Separator. It returns the tail and leaves the head in
		/// Value.
		/// </summary>
		public static String RExtract(ref String Value, /* [In] */ String Separator)
		{
			String Result;
			int I;

			I = RPos(Separator, Value);
			if (I > 0)
			{
				Result = ReferenceStringMemAt(Value, I + Separator.Length, Value.Length);
				Value = ReferenceStringMemAt(Value, 1, I - 1);
			}
			else
			{
				Result = Value;
				Value = "";
			}
			return Result;
		}


		/// <summary>Extracts the next token from the specified string</summary>
		public static String ExtractNextToken(ref String Value)
		{
			String Result;
			int NodePosCR;
			int NodePosLF;
			int NodePosSP;

			// A CRLF or LF ends the token when it comes before the first space. If the value
			// has no space at all, the first line break ends the token.
			NodePosCR = StringPos(CR + "" + LF, Value);
			NodePosLF = StringPos(LF.ToString(), Value);
			NodePosSP = StringPos(SPACE.ToString(), Value);
			if ((NodePosCR != 0) && ((NodePosSP == 0) || (NodePosCR < NodePosSP)))
				Result = TrimString(Extract(ref Value, CR + "" + LF));
			else if ((NodePosLF != 0) && ((NodePosSP == 0) || (NodePosLF < NodePosSP)))
				Result = TrimString(Extract(ref Value, LF.ToString()));
			else
				Result = TrimString(Extract(ref Value, SPACE.ToString()));
			return Result;
		}



		/// <summary>Does it contain character other then spaces?</summary>
		public static bool ContainsNonWhiteSpace(/* [In] */ String Value)
		{
			int I = 1;

			// In ASCII all the "white-space" chars happend to be less than or equal to the space char value...
			while (I <= StringLength(Value) && (Value[I - 1] <= SPACE))
				I++;

			bool Result = (I <= StringLength(Value));

			return Result;
		}

		/// <summary>Number of lines in a string</summary>
		public static int NumLines(/* [In] */ String Value)
		{
			int I;
			int N;
			int Result;

			// Counts LF characters plus one, so "" counts as one line and "a\n" as two.
			Result = 1;
			N = 1;
			I = StringLength(Value);
			if (I >= N)
			{
				I++;
				do
				{
					if (Value[N - 1] == LF)
						Result++;
					N++;
				} while (!(N == I));
			}
			return Result;
		}

		////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Procedures that deal with "object value" strings
		////////////////////////////////////////////////////////////////////////////////////////////////////////////


		/// <summary>Parse a collation</summary>
		public static void ParseCollation(/* [In] */ String CollationName, ref String BaseCollationName, ref bool IgnoreCase, ref bool IgnoreAccent, ref bool IgnoreKana, ref bool IgnoreWidth)
		{
			// Each recognised suffix (_CI, _AI, _KI, _WI) is detected in an upper-cased copy and
			// removed case-insensitively. Any order works: "Latin_AI_CI" gives base "Latin" with
			// case and accent ignored.
			BaseCollationName = CollationName;

			if (StringPos(COLLATE_IGNORECASE_NAME, UpperString(0, BaseCollationName)) > 0)
			{
				BaseCollationName = ReplaceString(BaseCollationName, COLLATE_IGNORECASE_NAME, "", true);
				IgnoreCase = true;
			}
			else
				IgnoreCase = false;

			if (StringPos(COLLATE_IGNOREACCENT_NAME, UpperString(0, BaseCollationName)) > 0)
			{
				BaseCollationName = ReplaceString(BaseCollationName, COLLATE_IGNOREACCENT_NAME, "", true);
				IgnoreAccent = true;
			}
			else
				IgnoreAccent = false;

			if (StringPos(COLLATE_IGNOREKANA_NAME, UpperString(0, BaseCollationName)) > 0)
			{
				BaseCollationName = ReplaceString(BaseCollationName, COLLATE_IGNOREKANA_NAME, "", true);
				IgnoreKana = true;
			}
			else
				IgnoreKana = false;

			if (StringPos(COLLATE_IGNOREWIDTH_NAME, UpperString(0, BaseCollationName)) > 0)
			{
				BaseCollationName = ReplaceString(BaseCollationName, COLLATE_IGNOREWIDTH_NAME, "", true);
				IgnoreWidth = true;
			}
			else
				IgnoreWidth = false;
		}

		/// <summary>Build an origin string</summary>
		public static String BuildOrigin(/* [In] */ String DatabaseName, /* [In] */ String SchemaName, /* [In] */ String TableName, /* [In] */ String ColumnName, /* [In] */ String DefaultSchemaName)
		{
			// Joins the non-empty parts with '.'. DefaultSchemaName is used only when a database
			// is given without a schema. Table and column are always appended.
			String Result = "";

			if (!String.IsNullOrEmpty(DatabaseName))
			{
				AppendString(DatabaseName, ref Result, ".");

				if (!String.IsNullOrEmpty(SchemaName))
					AppendString(SchemaName, ref Result, ".");
				else
					AppendString(DefaultSchemaName, ref Result, ".");
			}
			else if (!String.IsNullOrEmpty(SchemaName))
				AppendString(SchemaName, ref Result, ".");
			AppendString(TableName, ref Result, ".");
			AppendString(ColumnName, ref Result, ".");

			return Result;
		}

		/// <summary>Parse an origin string</summary>
		public static void ParseOrigin(/* [In] */ String Value, ref String DatabaseName, ref String SchemaName, ref String TableName, ref String ColumnName)
		{
			// The parts are right-aligned: "c" is a column, "t.c" is table and column, "s.t.c"
			// adds a schema, and four parts fill all fields. Parts beyond four are consumed but
			// ignored.
			DatabaseName = "";
			SchemaName = "";
			TableName = "";
			ColumnName = "";

			int I = 0;

			String TVal = Value;
			while (!String.IsNullOrEmpty(TVal))
			{
				switch (I)
				{
					case 0:
						DatabaseName = Extract(ref TVal, ".");
						break;

					case 1:
						SchemaName = Extract(ref TVal, ".");
						break;

					case 2:
						TableName = Extract(ref TVal, ".");
						break;

					case 3:
						ColumnName = Extract(ref TVal, ".");
						break;
				}
				I++;
			}

			switch (I)
			{
				case 1:
					ColumnName = DatabaseName;
					DatabaseName = "";
					SchemaName = "";
					TableName = "";
					break;

				case 2:
					ColumnName = SchemaName;
					TableName = DatabaseName;
					DatabaseName = "";
					SchemaName = "";
					break;

				case 3:
					ColumnName = TableName;
					TableName = SchemaName;
					SchemaName = DatabaseName;
					DatabaseName = "";
					break;
			}
		}

		/// <summary>String Pattern Matching</summary>
		public static bool LikeString(int Collation, /* [In] */ String Value, /* [In] */ String Pattern, /* [In] */ Char EscapeCharacter)
		{
			// LIKE matching where '%' matches any run, '_' matches one character and
			// EscapeCharacter makes the next pattern character literal. Characters are compared
			// one at a time through CompareStrings under Collation. Each pass of the outer loop
			// retries from the most recent '%', with the value start moved one character further.
			int ValueIndex;
			int PatternIndex;
			int PatternLength;
			int ValueLength;
			int LastStarValueIndex;
			int LastStarPatternIndex;
			bool Matched;

			LastStarValueIndex = 0;
			LastStarPatternIndex = 1;
			Matched = false;
			ValueIndex = 1;
			ValueLength = StringLength(Value);
			PatternIndex = 1;
			PatternLength = StringLength(Pattern);
			// ValueIndex == 0 means no '%' was reached in the last pass, so there is no earlier
			// point to backtrack to and the match has failed.
			while (!Matched && (ValueIndex != 0) && (LastStarPatternIndex != 0))
			{
				// Note: This next line MUST be set to ValueIndex and no arithmatic performed here!
				// Otherwise, we will fall into the alignment issue whenever we need to back track
				// and rescan from a previous match we may have made!

				// Example... pattern "_%aa" on value "cccca" would fail as shown below...
				// ....@@
				// cccca
				// ........@
				// cccca
				//     ^ D'oh!

				LastStarValueIndex = ValueIndex;
				// Restart at the '%' itself, not after it. It is read again and records the next
				// retry point, one value character later.
				PatternIndex = LastStarPatternIndex;

				ValueIndex = 0;
				LastStarPatternIndex = 0;
				while (PatternIndex <= PatternLength)
				{
					// A trailing '%' matches the rest of the value, including nothing.
					if ((PatternIndex == PatternLength) && (Pattern[PatternIndex - 1] == WILDCARD_PERCENT))
					{
						Matched = true;
						break;
					}

					// The value ran out while pattern characters remain, so this attempt fails.
					// The outer loop may still retry from an earlier '%'.
					if (LastStarValueIndex > ValueLength)
					{
						// This means our "value" is too short to do the entire match...
						if (PatternIndex <= PatternLength)
							Matched = false;
						else
							Matched = true;
						break;
					}

					// An escape at the very end of the pattern has nothing to escape, so it falls
					// through and is compared as an ordinary character.
					if ((Pattern[PatternIndex - 1] == EscapeCharacter) && (PatternIndex < PatternLength))
					{
						if (CompareStrings(Collation, Value[LastStarValueIndex - 1].ToString(), Pattern[PatternIndex + 1 - 1].ToString(), 1, false) == 0)
						{
							// matched on this iteration...move string up by one...
							LastStarValueIndex++;
							PatternIndex = PatternIndex + 2;
						}
						else
						{
							Matched = false;
							break;
						}

					}
					else if (Pattern[PatternIndex - 1] == WILDCARD_PERCENT)
					{
						// This is the equiv of a wildcard asterisk...
						ValueIndex = LastStarValueIndex;
						ValueIndex++;
						LastStarPatternIndex = PatternIndex;
						PatternIndex++;
					}
					else if (Pattern[PatternIndex - 1] == UNDERSCORE)
					{
						LastStarValueIndex++;
						PatternIndex++;
						if (LastStarValueIndex > ValueLength && PatternIndex > PatternLength)
						{
							Matched = true;
							break;
						}
					}
					else if (CompareStrings(Collation, Value[LastStarValueIndex - 1].ToString(), Pattern[PatternIndex - 1].ToString(), 1, false) == 0)
					{
						LastStarValueIndex++;
						PatternIndex++;
						// A match is declared only when both value and pattern are used up at the
						// same step. If the value has characters left when the pattern ends, the
						// outer loop retries or fails.
						if (LastStarValueIndex > ValueLength && PatternIndex > PatternLength)
						{
							Matched = true;
							break;
						}
					}
					else
					{
						Matched = false;
						break;
					}
				}
			}
			return Matched;
		}

		/// <summary>String Pattern Matching</summary>
		public static bool MatchString(/* [In] */ String Value, /* [In] */ String Pattern, /* [In] */ Char EscapeCharacter, bool CaseSensitive)
		{
			// Same backtracking scheme as LikeString, with '*' as the only wildcard (no
			// single-character wildcard). Characters are compared through CompareString or
			// CompareStringSensitive, so locale 0 applies.
			int ValueIndex;
			int PatternIndex;
			int PatternLength;
			int ValueLength;
			int LastStarValueIndex;
			int LastStarPatternIndex;
			bool Matched;
			bool Compared;

			LastStarValueIndex = 0;
			LastStarPatternIndex = 1;
			Matched = false;
			ValueIndex = 1;
			ValueLength = StringLength(Value);
			PatternIndex = 1;
			PatternLength = StringLength(Pattern);
			while (!Matched && (ValueIndex != 0) && (LastStarPatternIndex != 0))
			{
				// Note: This next line MUST be set to ValueIndex and no arithmetic performed here!
				// Otherwise, we will fall into the alignment issue whenever we need to back track
				// and rescan from a previous match we may have made!

				// Example... pattern "?*aa" on value "cccca" would fail as shown below...
				// ....@@
				// cccca
				// ........@
				// cccca
				//     ^ D'oh!

				LastStarValueIndex = ValueIndex;
				PatternIndex = LastStarPatternIndex;

				ValueIndex = 0;
				LastStarPatternIndex = 0;
				while (PatternIndex <= PatternLength)
				{
					if ((PatternIndex == PatternLength) && (Pattern[PatternIndex - 1] == WILDCARD))
					{
						Matched = true;
						break;
					}

					if (LastStarValueIndex > ValueLength)
					{
						// This means our "value" is too short to do the entire match...
						if (PatternIndex <= PatternLength)
							Matched = false;
						else
							Matched = true;
						break;
					}

					if ((Pattern[PatternIndex - 1] == EscapeCharacter) && (PatternIndex < PatternLength))
					{
						if (CaseSensitive)
							Compared = CompareStringSensitive(Value[LastStarValueIndex - 1].ToString(), Pattern[PatternIndex + 1 - 1].ToString()) == 0;
						else
							Compared = CompareString(Value[LastStarValueIndex - 1].ToString(), Pattern[PatternIndex + 1 - 1].ToString()) == 0;
						if (Compared)
						{
							// matched on this iteration...move string up by one...
							LastStarValueIndex++;
							PatternIndex = PatternIndex + 2;
						}
						else
						{
							Matched = false;
							break;
						}

					}
					else if (Pattern[PatternIndex - 1] == WILDCARD)
					{
						// This is the equiv of a wildcard asterisk...
						ValueIndex = LastStarValueIndex;
						ValueIndex++;
						LastStarPatternIndex = PatternIndex;
						PatternIndex++;
					}
					else
					{
						if (CaseSensitive)
							Compared = CompareStringSensitive(Value[LastStarValueIndex - 1].ToString(), Pattern[PatternIndex - 1].ToString()) == 0;
						else
							Compared = CompareString(Value[LastStarValueIndex - 1].ToString(), Pattern[PatternIndex - 1].ToString()) == 0;

						if (Compared)
						{
							LastStarValueIndex++;
							PatternIndex++;
							if (LastStarValueIndex > ValueLength && PatternIndex > PatternLength)
							{
								Matched = true;
								break;
							}
						}
						else
						{
							Matched = false;
							break;
						}
					}
				}
			}
			return Matched;
		}

		/// <summary>String Pattern Matching</summary>
		public static int FindString(/* [In] */ String Value, /* [In] */ String Pattern, bool CaseSensitive, /* [DefaultParameterValue(true)] */ bool GoForward = true, /* [DefaultParameterValue(1)] */ int StartPos = 1, /* [DefaultParameterValue(-1)] */ int EndPos = -1)
		{
			// Returns the 1-based start of a literal Pattern within Value[StartPos..EndPos], or 0.
			// EndPos -1 means the end of the string. Going backward only changes the order of
			// start positions tried. Each candidate is still matched forward and must fit before
			// EndPos.
			int Position;
			int Length;
			int ValueIndex;
			bool Matched;
			int Result = 0;

			if (GoForward)
			{
				if (EndPos == -1)
					EndPos = StringLength(Value);

				Length = StringLength(Pattern);

				Position = StartPos;
				while (Result == 0 && Position <= EndPos)
				{
					ValueIndex = Position;
					int PatternIndex = 1;

					while ((PatternIndex <= Length) && (ValueIndex <= EndPos))
					{
						if (CaseSensitive)
							Matched = CompareStringSensitive(Value[ValueIndex - 1].ToString(), Pattern[PatternIndex - 1].ToString()) == 0;
						else
							Matched = CompareString(Value[ValueIndex - 1].ToString(), Pattern[PatternIndex - 1].ToString()) == 0;

						if (Matched)
						{
							ValueIndex++;
							PatternIndex++;
						}
						else
						{
							Result = 0;
							break;
						}
					}

					if (PatternIndex > Length)
						Result = Position;
					else
						Position++;
				}
			}
			else
			{
				if (EndPos == -1)
					EndPos = StringLength(Value);

				Length = StringLength(Pattern);

				Position = EndPos;
				while (Result == 0 && Position >= StartPos)
				{
					ValueIndex = Position;
					int PatternIndex = 1;
					while ((PatternIndex <= Length) && (ValueIndex <= EndPos))
					{
						if (CaseSensitive)
							Matched = CompareStringSensitive(Value[ValueIndex - 1].ToString(), Pattern[PatternIndex - 1].ToString()) == 0;
						else
							Matched = CompareString(Value[ValueIndex - 1].ToString(), Pattern[PatternIndex - 1].ToString()) == 0;

						if (Matched)
						{
							ValueIndex++;
							PatternIndex++;
						}
						else
						{
							Result = 0;
							break;
						}
					}

					if (PatternIndex > Length)
						Result = Position;
					else
						Position--;
				}
			}

			return Result;
		}

		public static void FormatError(String FormatStr, /* [In] */ String Msg)
		{
			// Raises error 1400 with the format string and reason filled into the two %s slots.
			throw new edberror.EEDBException(1400, FormatString("Error in the format string %s (%s)", FormatStr, Msg));
		}

		/// <summary>
		/// DateComponent is the upper-cased run from GetDateFormat. Month and day must be 1 or 2
		/// copies of their letter, and the year 2 to 4 copies. An empty component is an error
		/// unless Optional.
		/// </summary>
		public static void ValidateDateComponent(/* [In] */ String DateFormat, /* [In] */ String DateComponent, /* [DefaultParameterValue(false)] */ bool Optional = false)
		{
			int I;
			int N;
			int Z;

			if (String.IsNullOrEmpty(DateComponent))
			{
				if (!Optional)
					FormatError(DateFormat, "Missing year (y), month (m), or day (d) component");
				return;
			}
			switch (DateComponent[0])
			{
				case MONTH_FORMAT_CHAR:
					if (DateComponent.Length < 1 || DateComponent.Length > 2)
						FormatError(DateFormat, "Invalid month (m) component");
					Z = 2;
					N = DateComponent.Length;
					I = Z;
					if (N >= I)
					{
						N++;
						do
						{
							if (DateComponent[I - 1] != MONTH_FORMAT_CHAR)
								FormatError(DateFormat, "Invalid month (m) component");
							I++;
						} while (!(I == N));
					}
					break;

				case DAY_FORMAT_CHAR:
					if (DateComponent.Length < 1 || DateComponent.Length > 2)
						FormatError(DateFormat, "Invalid day (d) component");
					Z = 2;
					N = DateComponent.Length;
					I = Z;
					if (N >= I)
					{
						N++;
						do
						{
							if (DateComponent[I - 1] != DAY_FORMAT_CHAR)
								FormatError(DateFormat, "Invalid day (d) component");
							I++;
						} while (!(I == N));
					}
					break;

				case YEAR_FORMAT_CHAR:
					if (DateComponent.Length < 2 || DateComponent.Length > 4)
						FormatError(DateFormat, "Invalid year (y) component");

					Z = 2;
					N = DateComponent.Length;
					I = Z;
					if (N >= I)
					{
						N++;
						do
						{
							if (DateComponent[I - 1] != YEAR_FORMAT_CHAR)
								FormatError(DateFormat, "Invalid year (y) component");
							I++;
						} while (!(I == N));
					}
					break;
			}
		}

		/// <summary>
		/// Turns a layout such as "yyyy-mm-dd" into Components {"YYYY","MM","DD"} and FormatString
		/// "%Y-%M-%D". Exactly three components are required.
		/// </summary>
		public static TEDBDateFormat GetDateFormat(/* [In] */ String DateFormat)
		{
			int I;
			int N;
			int F;
			String C;
			TEDBDateFormat Result = default;

			Result.__Initialize__();
			C = "";
			Result.FormatString = "";
			F = 1;
			N = 1;
			I = StringLength(DateFormat);
			if (I >= N)
			{
				I++;
				do
				{
					if (!DateFormatChars.CharInSet(DateFormat[N - 1]))
					{
						if (C != "")
						{
							if (F > 3)
								FormatError(DateFormat, "Too many date components");

							Result.Components[F - 1] = UpperCaseString(C);
							// Only the character right after a component is kept as its separator.
							// Other non-component characters are dropped unless they are the
							// single space handled below, so "yyyy--mm" records only one '-'.
							Result.FormatString = Result.FormatString + FORMAT_WILDCARD + UpperCaseString(C[0].ToString()) + DateFormat[N - 1];
							F++;
							C = "";
						}
						else if (DateFormat[N - 1] == ANSI_DAY_SEPARATOR)
						{
							// Only allow a single space as a date/time component...
							Result.FormatString = Result.FormatString + ANSI_DAY_SEPARATOR;
						}
					}
					else
						C = C + DateFormat[N - 1];
					N++;
				} while (!(N == I));
			}
			if (C != "")
			{
				if (F > 3)
					FormatError(DateFormat, "Too many date components");

				Result.Components[F - 1] = UpperCaseString(C);
				Result.FormatString = Result.FormatString + FORMAT_WILDCARD + UpperCaseString(C[0].ToString());
			}

			ValidateDateComponent(DateFormat, Result.Components[0], false);
			ValidateDateComponent(DateFormat, Result.Components[1], false);
			ValidateDateComponent(DateFormat, Result.Components[2], false);

			return Result;
		}

		/// <summary>
		/// Hour and minute must be 1 or 2 letters, seconds 1 or 2, milliseconds 1 or 3, and AM/PM a
		/// single 'N'. Seconds, milliseconds and AM/PM may be absent.
		/// </summary>
		public static void ValidateTimeComponent(/* [In] */ String TimeFormat, /* [In] */ String TimeComponent, /* [DefaultParameterValue(false)] */ bool Optional = false)
		{
			int I;
			int N;

			if (String.IsNullOrEmpty(TimeComponent))
			{
				if (!Optional)
					FormatError(TimeFormat, "Missing hour (h) or minute (m) component");
				return;
			}
			switch (TimeComponent[0])
			{
				case HOUR_FORMAT_CHAR:
					if (TimeComponent.Length < 1 || TimeComponent.Length > 2)
						FormatError(TimeFormat, "Invalid hour (h) component");
					int Z = 2;
					N = TimeComponent.Length;
					I = Z;
					if (N >= I)
					{
						N++;
						do
						{
							if (TimeComponent[I - 1] != HOUR_FORMAT_CHAR)
								FormatError(TimeFormat, "Invalid hour (h) component");
							I++;
						} while (!(I == N));
					}
					break;

				case MIN_FORMAT_CHAR:
					if (TimeComponent.Length < 1 || TimeComponent.Length > 2)
						FormatError(TimeFormat, "Invalid minute (m) component");
					int Z1 = 2;
					N = TimeComponent.Length;
					I = Z1;
					if (N >= I)
					{
						N++;
						do
						{
							if (TimeComponent[I - 1] != MIN_FORMAT_CHAR)
								FormatError(TimeFormat, "Invalid minute (m) component");
							I++;
						} while (!(I == N));
					}
					break;

				case SEC_FORMAT_CHAR:
					if (!Optional || TimeComponent.Length != 0)
					{
						if (TimeComponent.Length < 1 || TimeComponent.Length > 2)
							FormatError(TimeFormat, "Invalid second (s) component");
						int Z2 = 2;
						N = TimeComponent.Length;
						I = Z2;
						if (N >= I)
						{
							N++;
							do
							{
								if (TimeComponent[I - 1] != SEC_FORMAT_CHAR)
									FormatError(TimeFormat, "Invalid second (s) component");
								I++;
							} while (!(I == N));
						}
					}
					break;

				case MSEC_FORMAT_CHAR:
					if (!Optional || TimeComponent.Length != 0)
					{
						if (TimeComponent.Length != 1 && TimeComponent.Length != 3)
							FormatError(TimeFormat, "Invalid millisecond (z) component");
						int Z3 = 2;
						N = TimeComponent.Length;
						I = Z3;
						if (N >= I)
						{
							N++;
							do
							{
								if (TimeComponent[I - 1] != MSEC_FORMAT_CHAR)
									FormatError(TimeFormat, "Invalid millisecond (z) component");
								I++;
							} while (!(I == N));
						}
					}
					break;

				case AMPM_FORMAT_CHAR:
					if (Optional && TimeComponent.Length == 0)
						break;
					else if (TimeComponent.Length != 1)
						FormatError(TimeFormat, "Invalid 12-hour (a) component");

					break;
			}
		}

		/// <summary>
		/// Like GetDateFormat but for up to five components. Here every literal character is kept
		/// in FormatString, so "hh:mm:ss.zzz n" gives "%H:%M:%S.%Z %N". The first two components
		/// are required.
		/// </summary>
		public static TEDBTimeFormat GetTimeFormat(/* [In] */ String TimeFormat, /* [In] */ String AMLiteral, /* [In] */ String PMLiteral)
		{
			int I;
			int N;
			int TimePos;
			String C;
			TEDBTimeFormat Result = default;

			Result.__Initialize__();
			Result.AM = AMLiteral;
			Result.PM = PMLiteral;
			C = "";
			Result.FormatString = "";
			TimePos = 1;
			I = 1;
			N = StringLength(TimeFormat);
			if (N >= I)
			{
				N++;
				do
				{
					if (!TimeFormatChars.CharInSet(TimeFormat[I - 1]))
					{
						if (C != "")
						{
							if (TimePos > 5)
								FormatError(TimeFormat, "Too many time components");

							Result.Components[TimePos - 1] = UpperCaseString(C);
							Result.FormatString = Result.FormatString +  FORMAT_WILDCARD + UpperCaseString(C[0].ToString()) + TimeFormat[I - 1];
							TimePos++;
							C = "";
						}
						else
							Result.FormatString = Result.FormatString + TimeFormat[I - 1];
					}
					else
						C = C + TimeFormat[I - 1];
					I++;
				} while (!(I == N));
			}
			if (C != "")
			{
				if (TimePos > 5)
					FormatError(TimeFormat, "Too many time components");

				Result.Components[TimePos - 1] = UpperCaseString(C);
				Result.FormatString = Result.FormatString + FORMAT_WILDCARD + UpperCaseString(C[0].ToString());
			}
			ValidateTimeComponent(TimeFormat, Result.Components[0], false);
			ValidateTimeComponent(TimeFormat, Result.Components[1], false);
			ValidateTimeComponent(TimeFormat, Result.Components[2], true);
			ValidateTimeComponent(TimeFormat, Result.Components[3], true);
			ValidateTimeComponent(TimeFormat, Result.Components[4], true);
			return Result;
		}

		/// <summary>This procedure takes a day formatted string and converts it to a date value</summary>
		public static bool FormattedStrToDate(/* [In] */ String Value, /* [In] */ TEDBDateFormat DateFormat, ref int DateValue)
		{
			// Walks FormatString and Value together. Each "%X" takes a run of digits for the next
			// component, and every other character must match exactly. Any mismatch or empty run
			// returns false with DateValue 0.
			int I;
			int N;
			int F;
			int Z;
			String C;
			bool Result;

			Result = false;
			DateValue = 0;
			edbdatetime.TEDBParsedDate Parts = default;
			Parts.Year = 0;
			Parts.Month = 0;
			Parts.Day = 0;
			F = 1;
			N = 1;
			I = 1;

			while ((N <= StringLength(DateFormat.FormatString)) && (I <= StringLength(Value)))
			{
				if (DateFormat.FormatString[N - 1] == FORMAT_WILDCARD)
				{
					C = "";
					while (I <= Value.Length && (NumericChars.CharInSet(Value[I - 1])))
					{
						C = C + Value[I - 1];
						I++;
					}
					// TrimInteger keeps at least one digit, so "00" reads as 0 and is left for
					// MakeDate to reject as a month or day.
					C = TrimInteger(C);
					if (C != "")
					{
						if (DateFormat.Components[F - 1] == FULL_YEAR_FORMAT)
							Parts.Year = StringToInt(C);
						else if (DateFormat.Components[F - 1] == PART_YEAR_FORMAT)
						{
							Parts.Year = StringToInt(C);
							// Two-digit years fall in the hundred-year window that starts 50 years
							// before the current year. With Z = 1974, "80" becomes 1980 and "10"
							// becomes 1910, which is below Z, so 2010.
							Z = edbdatetime.Units.edbdatetime.GetCurrentYear() - 50;
							Parts.Year = Parts.Year + (Z / 100) * 100;
							if (Parts.Year < Z)
								Parts.Year = Parts.Year + 100;
						}
						else if (DateFormat.Components[F - 1] == FULL_MONTH_FORMAT || DateFormat.Components[F - 1] == PART_MONTH_FORMAT)
							Parts.Month = StringToInt(C);
						else if (DateFormat.Components[F - 1] == FULL_DAY_FORMAT || DateFormat.Components[F - 1] == PART_DAY_FORMAT)
							Parts.Day = StringToInt(C);
						F++;
						// Skips both the '%' and the component letter in FormatString.
						N = N + 2;
					}
					else
						return Result;
				}
				else if (DateFormat.FormatString[N - 1] == Value[I - 1])
				{
					N++;
					I++;
				}
				else
					return Result;
			}
			// If Value ends before the format does, the components not yet read stay 0 and
			// MakeDate decides whether that is valid.
			Result = edbdatetime.Units.edbdatetime.MakeDate(Parts, ref DateValue, false);

			return Result;
		}

		/// <summary>This procedure takes a time formatted string and converts it to a time value</summary>
		public static bool FormattedStrToTime(/* [In] */ String Value, /* [In] */ TEDBTimeFormat TimeFormat, ref int TimeValue)
		{
			int I;
			int N;
			int F;
			String C;
			bool Result;

			Result = false;
			TimeValue = 0;
			edbdatetime.TEDBParsedTime Parts = default;
			Parts.Hour = 0;
			Parts.Minute = 0;
			Parts.Second = 0;
			Parts.MSecond = 0;
			F = 1;
			N = 1;
			I = 1;
			while ((N <= StringLength(TimeFormat.FormatString)) && (I <= StringLength(Value)))
			{
				if (TimeFormat.FormatString[N - 1] == FORMAT_WILDCARD)
				{
					// Numeric components take a run of digits. The AM/PM component takes a run of
					// the letters A, M and P in either case.
					if (TimeFormat.Components[F - 1] == FULL_HOUR_FORMAT || TimeFormat.Components[F - 1] == PART_HOUR_FORMAT || TimeFormat.Components[F - 1] == FULL_MIN_FORMAT || TimeFormat.Components[F - 1] == PART_MIN_FORMAT || TimeFormat.Components[F - 1] == FULL_SEC_FORMAT || TimeFormat.Components[F - 1] == PART_SEC_FORMAT || TimeFormat.Components[F - 1] == FULL_MSEC_FORMAT || TimeFormat.Components[F - 1] == PART_MSEC_FORMAT)
					{
						C = "";
						while ((I <= Value.Length) && NumericChars.CharInSet(Value[I - 1]))
						{
							C = C + Value[I - 1];
							I++;
						}
						C = TrimInteger(C);
					}
					else
					{
						C = "";
						while (I <= Value.Length && (AMPMChars.CharInSet(Value[I - 1])))
						{
							C = C + Value[I - 1];
							I++;
						}
					}
					if (C != "")
					{
						if (TimeFormat.Components[F - 1] == FULL_HOUR_FORMAT || TimeFormat.Components[F - 1] == PART_HOUR_FORMAT)
							Parts.Hour = StringToInt(C);
						else if (TimeFormat.Components[F - 1] == FULL_MIN_FORMAT || TimeFormat.Components[F - 1] == PART_MIN_FORMAT)
							Parts.Minute = StringToInt(C);
						else if (TimeFormat.Components[F - 1] == FULL_SEC_FORMAT || TimeFormat.Components[F - 1] == PART_SEC_FORMAT)
							Parts.Second = StringToInt(C);
						else if (TimeFormat.Components[F - 1] == FULL_MSEC_FORMAT || TimeFormat.Components[F - 1] == PART_MSEC_FORMAT)
							Parts.MSecond = StringToInt(C);
						else if (TimeFormat.Components[F - 1] == FULL_AMPM_FORMAT)
						{
							// AM/PM adjusts an hour already read, so the hour must come before N
							// in the layout. "12 AM" gives 0 and "1 PM" gives 13. An hour of 12 or
							// more stays as is under PM.
							if (SameString(C, TimeFormat.AM))
							{
								if (Parts.Hour == 12)
									Parts.Hour = 0;
							}
							else if (SameString(C, TimeFormat.PM))
							{
								if (Parts.Hour < 12)
									Parts.Hour = Parts.Hour + 12;
							}
							else
								return Result;
						}
						F++;
						N = N + 2;
					}
					else
						return Result;
				}
				else if (TimeFormat.FormatString[N - 1] == Value[I - 1])
				{
					N++;
					I++;
				}
				else
					return Result;
			}
			Result = edbdatetime.Units.edbdatetime.MakeTime(Parts, ref TimeValue);

			return Result;
		}

		/// <summary>This procedure takes a time stamp formatted string and converts it to a time stamp value</summary>
		public static bool FormattedStrToTimeStamp(/* [In] */ String Value, /* [In] */ TEDBDateFormat DateFormat, /* [In] */ TEDBTimeFormat TimeFormat, ref long TimeStampValue)
		{
			bool Result;
			int DateVal = 0;
			int TimeVal = 0;
			Result = false;
			TimeStampValue = 0;

			// The value is split at its first space, which therefore must not appear inside the
			// date layout.
			if ((StringPos(ANSI_DAY_SEPARATOR.ToString(), Value) > 0) && FormattedStrToDate(ReferenceStringMemAt(Value, 1, StringPos(ANSI_DAY_SEPARATOR.ToString(), Value) - 1), DateFormat, ref DateVal))
			{
				if (FormattedStrToTime(ReferenceStringMemAt(Value, StringPos(ANSI_DAY_SEPARATOR.ToString(), Value) + 1, StringLength(Value)), TimeFormat, ref TimeVal))
				{
					TimeStampValue = edbdatetime.Units.edbdatetime.DateToTimeStamp(DateVal) + TimeVal;
					Result = true;
				}
			}

			return Result;
		}

		/// <summary>This procedure takes a formatted string and returns a float</summary>
		public static double FormattedStrToFloat(/* [In] */ String Value, Char DecSeparator)
		{
			double Result;
			String VTempStr;
			// Every occurrence of DecSeparator is replaced, so group separators that match it
			// would also be rewritten.
			VTempStr = ReplaceString(Value, DecSeparator.ToString(), NumberDecimalChar, false);
			Result = StringToFloat(VTempStr);
			return Result;
		}

		/// <summary>This procedure takes a formatted string and returns a decimal (currency)</summary>
		public static Currency FormattedStrToDecimal(/* [In] */ String Value, Char DecSeparator)
		{
			Currency Result;
			String VTempStr;
			VTempStr = ReplaceString(Value, DecSeparator.ToString(), CurrencyDecimalChar, false);
			Result = StringToDecimal(VTempStr);
			return Result;
		}

		/// <summary>This procedure takes a formatted string and returns a boolean</summary>
		public static bool FormattedStrToBoolean(/* [In] */ String Value, String TrueStr, String FalseStr)
		{
			bool Result;
			Result = false;
			// Any value other than TrueStr (case- and trailing-space-insensitive) gives false,
			// including FalseStr and invalid text.
			if (SameString(Value, TrueStr))
				Result = true;
			return Result;
		}

		/// <summary>This function takes a date value and returns a date formatted string</summary>
		public static String DateToFormattedStr(int Value, /* [In] */ TEDBDateFormat DateFormat)
		{
			int I;
			String Result;
			edbdatetime.TEDBParsedDate Parts = edbdatetime.Units.edbdatetime.ParseDate(Value);

			Result = DateFormat.FormatString;
			I = 1;
			// Components are substituted by their letter's placeholder (%Y, %M, %D). The loop
			// covers exactly the three slots GetDateFormat fills.
			do
			{
				if (DateFormat.Components[I - 1] == FULL_YEAR_FORMAT)
					Result = ReplaceString(Result, FORMAT_WILDCARD + YEAR_FORMAT_CHAR.ToString(), IntToString(Parts.Year), false);
				else if (DateFormat.Components[I - 1] == PART_YEAR_FORMAT)
					Result = ReplaceString(Result, FORMAT_WILDCARD + YEAR_FORMAT_CHAR.ToString(), RCopy(IntToString(Parts.Year), 2), false);
				else if (DateFormat.Components[I - 1] == FULL_MONTH_FORMAT)
					Result = ReplaceString(Result, FORMAT_WILDCARD + MONTH_FORMAT_CHAR.ToString(), PadL(IntToString(Parts.Month), 2, ANSI_ZERO_CHAR), false);
				else if (DateFormat.Components[I - 1] == PART_MONTH_FORMAT)
					Result = ReplaceString(Result, FORMAT_WILDCARD + MONTH_FORMAT_CHAR.ToString(), IntToString(Parts.Month), false);
				else if (DateFormat.Components[I - 1] == FULL_DAY_FORMAT)
					Result = ReplaceString(Result, FORMAT_WILDCARD + DAY_FORMAT_CHAR.ToString(), PadL(IntToString(Parts.Day), 2, ANSI_ZERO_CHAR), false);
				else if (DateFormat.Components[I - 1] == PART_DAY_FORMAT)
					Result = ReplaceString(Result, FORMAT_WILDCARD + DAY_FORMAT_CHAR.ToString(), IntToString(Parts.Day), false);
				I++;
			} while (!(I == 4));
			return Result;
		}

		/// <summary>This function takes a time value and returns a time formatted string</summary>
		public static String TimeToFormattedStr(int Value, /* [In] */ TEDBTimeFormat TimeFormat)
		{
			int I;
			bool PMHour;
			String Result;
			edbdatetime.TEDBParsedTime Parts = edbdatetime.Units.edbdatetime.ParseTime(Value);

			PMHour = false;
			I = 1;
			do
			{
				// The hour is converted to 12-hour form only when the layout contains N: 0 becomes
				// 12 AM, 12 is PM and 13 becomes 1 PM. Without N the 24-hour value is printed.
				if (TimeFormat.Components[I - 1] == FULL_AMPM_FORMAT)
				{
					if (Parts.Hour == 0)
						Parts.Hour = 12;
					else if (Parts.Hour == 12)
						PMHour = true;
					else if (Parts.Hour > 12)
					{
						Parts.Hour -= 12;
						PMHour = true;
					}
					break;
				}
				I++;
			} while (!(I == 6));
			Result = TimeFormat.FormatString;
			I = 1;
			do
			{
				if (TimeFormat.Components[I - 1] == FULL_HOUR_FORMAT)
					Result = ReplaceString(Result, FORMAT_WILDCARD + HOUR_FORMAT_CHAR.ToString(), PadL(IntToString(Parts.Hour), 2, ANSI_ZERO_CHAR), false);
				else if (TimeFormat.Components[I - 1] == PART_HOUR_FORMAT)
					Result = ReplaceString(Result, FORMAT_WILDCARD + HOUR_FORMAT_CHAR.ToString(), IntToString(Parts.Hour), false);
				else if (TimeFormat.Components[I - 1] == FULL_MIN_FORMAT)
					Result = ReplaceString(Result, FORMAT_WILDCARD + MIN_FORMAT_CHAR.ToString(), PadL(IntToString(Parts.Minute), 2, ANSI_ZERO_CHAR), false);
				else if (TimeFormat.Components[I - 1] == PART_MIN_FORMAT)
					Result = ReplaceString(Result, FORMAT_WILDCARD + MIN_FORMAT_CHAR.ToString(), IntToString(Parts.Minute), false);
				else if (TimeFormat.Components[I - 1] == FULL_SEC_FORMAT)
					Result = ReplaceString(Result, FORMAT_WILDCARD + SEC_FORMAT_CHAR.ToString(), PadL(IntToString(Parts.Second), 2, ANSI_ZERO_CHAR), false);
				else if (TimeFormat.Components[I - 1] == PART_SEC_FORMAT)
					Result = ReplaceString(Result, FORMAT_WILDCARD + SEC_FORMAT_CHAR.ToString(), IntToString(Parts.Second), false);
				else if (TimeFormat.Components[I - 1] == FULL_MSEC_FORMAT)
					Result = ReplaceString(Result, FORMAT_WILDCARD + MSEC_FORMAT_CHAR.ToString(), PadL(IntToString(Parts.MSecond), 3, ANSI_ZERO_CHAR), false);
				else if (TimeFormat.Components[I - 1] == PART_MSEC_FORMAT)
					Result = ReplaceString(Result, FORMAT_WILDCARD + MSEC_FORMAT_CHAR.ToString(), IntToString(Parts.MSecond), false);
				else if (TimeFormat.Components[I - 1] == FULL_AMPM_FORMAT)
				{
					if (PMHour)
						Result = ReplaceString(Result, FORMAT_WILDCARD + AMPM_FORMAT_CHAR.ToString(), TimeFormat.PM, false);
					else
						Result = ReplaceString(Result, FORMAT_WILDCARD + AMPM_FORMAT_CHAR.ToString(), TimeFormat.AM, false);
				}
				I++;
			} while (!(I == 6));
			return Result;
		}

		/// <summary>This function takes a time stamp value and returns a time stamp formatted string</summary>
		public static String TimeStampToFormattedStr(long Value, /* [In] */ TEDBDateFormat DateFormat, /* [In] */ TEDBTimeFormat TimeFormat)
		{
			// The date and time parts are joined with a single space, the same split
			// FormattedStrToTimeStamp expects.
			String Result = DateToFormattedStr(edbdatetime.Units.edbdatetime.DateFromTimeStamp(Value), DateFormat) + ANSI_DAY_SEPARATOR + TimeToFormattedStr(edbdatetime.Units.edbdatetime.TimeFromTimeStamp(Value), TimeFormat);
			return Result;
		}

		/// <summary>This function takes a float and returns a float representation in native format with the specified decimal separator</summary>
		public static String FloatToFormattedStr(double Value, Char DecSeparator)
		{
			String Result;
			Result = FloatToString(Value);
			Result = ReplaceString(Result, NumberDecimalChar, DecSeparator.ToString(), false);
			return Result;
		}

		/// <summary>This function takes a decimal (currency) and returns a currency representation in native format with the specified decimal separator</summary>
		public static String DecimalToFormattedStr(Currency Value, Char DecSeparator)
		{
			String Result;
			Result = DecimalToString(Value);
			Result = ReplaceString(Result, CurrencyDecimalChar, DecSeparator.ToString(), false);
			return Result;
		}

		/// <summary>This function takes a boolean value and returns a boolean formatted string</summary>
		public static String BooleanToFormattedStr(bool Value, String TrueStr, String FalseStr)
		{
			String Result;
			if (Value)
				Result = TrueStr;
			else
				Result = FalseStr;
			return Result;
		}

		/// <summary>
		/// True when Value ends in an unescaped run of WildcardChar and no other WildcardChar
		/// appears earlier in the string. An escape character just before the run gives false.
		/// </summary>
		public static bool EndsWithWildCard(/* [In] */ String Value, /* [In] */ Char WildcardChar, Char EscapeChar)
		{
			int Pos;
			bool Result;
			Pos = StringLength(Value);
			if (Pos > 0 && Value[Pos - 1] == WildcardChar)
			{
				Result = true;
				while (Pos > 0 && Value[Pos - 1] == WildcardChar)
				{
					Pos--;
					if (Pos > 0)
					{
						if (Value[Pos - 1] == EscapeChar)
						{
							Result = false;
							break;
						}
						else if (Value[Pos - 1] != WildcardChar)
						{
							if (StringPos(WildcardChar.ToString(), ReferenceStringMemAt(Value, 1, Pos - 0)) > 0)
								Result = false;
							break;
						}
					}
					else
						break;
				}
			}
			else
				Result = false;
			return Result;
		}

		/// <summary>Returns the length of the wildcard, stripping the wildcard off</summary>
		public static int GetEndingWildCardLength(ref String Value, /* [In] */ Char WildcardChar, Char EscapeChar)
		{
			// Returns the length of Value without its trailing wildcard run, so "abc%%" gives 3. A
			// wildcard preceded by EscapeChar counts as part of the text. Value must not be empty,
			// since its last character is read directly.
			int Pos;
			int Result;

			Pos = StringLength(Value);
			if (Value[Pos - 1] == WildcardChar)
			{
				Result = Pos;
				while (Pos > 0 && Value[Pos - 1] == WildcardChar)
				{
					if (Pos >= 2 && Value[Pos - 1 - 1] == EscapeChar)
					{
						SetStringChar(ref Value, Pos - 1 - 1, Value[Pos - 1]);
						Pos = Pos - 2;
					}
					else
						Pos--;
					Result--;
				}
			}
			else
				Result = 0;
			return Result;
		}




		////////////////////////////////////////////////////////////////////////////////////////////////////////////
		// Low level string helper functions, don't use these unless you are part of the backend!!
		////////////////////////////////////////////////////////////////////////////////////////////////////////////


		// Compares two strings the way that TelriTia dictates
		public static int CompareStrings(int Locale, /* [In] */ String FirstString, /* [In] */ String SecondString, /* [DefaultParameterValue(0)] */ int PartialLength = 0, /* [DefaultParameterValue(false)] */ bool CaseInsensitive = false)
		{
			CompareOptions Options;
			int Result;
			int I;
			int J;

			// A non-zero locale may carry ignore-case, accent, kana and width flags. They are
			// turned into CompareOptions, then cleared so the remaining number is a plain culture
			// id.
			if (Locale != 0)
			{
				Options = CompareOptions.StringSort;
				if (CaseInsensitive || edbenv.Units.edbenv.GetLocaleFlag(Locale, LCF_IGNORECASE))
				{
					Options = Options | CompareOptions.IgnoreCase;
					// CaseInsensitive is forced on so that the ordinal branch folds case too. That
					// branch still runs when clearing the flags leaves Locale at 0.
					CaseInsensitive = true;
				}
				if (edbenv.Units.edbenv.GetLocaleFlag(Locale, LCF_IGNOREACCENT))
					Options = Options | CompareOptions.IgnoreNonSpace;
				if (edbenv.Units.edbenv.GetLocaleFlag(Locale, LCF_IGNOREKANA))
					Options = Options | CompareOptions.IgnoreKanaType;
				if (edbenv.Units.edbenv.GetLocaleFlag(Locale, LCF_IGNOREWIDTH))
					Options = Options | CompareOptions.IgnoreWidth;
				edbenv.Units.edbenv.ClearLocaleFlags(ref Locale);
			}
			else
				Options = CompareOptions.None;

			if (Locale == 0)
				Result = CompareStringsOrdinal(FirstString, SecondString, PartialLength, CaseInsensitive);
			else
			{
				// With PartialLength, only the first PartialLength characters of each string are
				// compared. Otherwise trailing spaces are ignored, so "ab " equals "ab".
				if (PartialLength != 0)
				{
					I = StringLength(FirstString);
					J = StringLength(SecondString);
					I = edbmath.Units.edbmath.Min(I, PartialLength);
					J = edbmath.Units.edbmath.Min(J, PartialLength);
				}
				else
				{
					I = TrimmedStringLength(FirstString);
					J = TrimmedStringLength(SecondString);
				}
				CultureInfo Culture = new CultureInfo(Locale);
				// A new CultureInfo is built on every call. Callers that compare one character at
				// a time pay this cost for every character.
				Result = Culture.CompareInfo.Compare(FirstString, 0, I, SecondString, 0, J, Options);
			}
			return Result;
		}

		public static Char UpperCharOrdinal(Char Value)
		{
			Char Result;

			// Folds LowerChars by subtracting 32, plus four explicit pairs outside that range.
			// LowerCharOrdinal must hold the exact inverse pairs to stay symmetric.
			if (LowerChars.CharInSet(Value))
				Result = (char)(Value - (byte)32);
			else if (Value == 154)
				Result = (char)138;
			else if (Value == 156)
				Result = (char)140;
			else if (Value == 158)
				Result = (char)142;
			else if (Value == 255)
				Result = (char)159;
			else
				Result = Value;
			return Result;
		}

		public static Char LowerCharOrdinal(Char Value)
		{
			Char Result;

			if (UpperChars.CharInSet(Value))
				Result = (char)(Value + (byte)32);
			else if (Value == 138)
				Result = (char)154;
			else if (Value == 140)
				Result = (char)156;
			else if (Value == 142)
				Result = (char)158;
			else if (Value == 159)
				Result = (char)255;
			else
				Result = Value;
			return Result;
		}

		/// <summary>
		/// Character-by-character comparison on code values. The result is -1, 0 or 1, never the
		/// difference between the characters.
		/// </summary>
		public static int CompareStringsOrdinal(/* [In] */ String FirstString, /* [In] */ String SecondString, /* [DefaultParameterValue(0)] */ int PartialLength = 0, /* [DefaultParameterValue(false)] */ bool CaseInsensitive = false)
		{
			int I;
			int Result;
			int Max;
			int Len1;
			int Len2;
			Result = 0;

			if (PartialLength != 0)
			{
				Len1 = StringLength(FirstString);
				Len2 = StringLength(SecondString);
				Max = edbmath.Units.edbmath.Min(Len1, Len2);
				Max = edbmath.Units.edbmath.Min(Max, PartialLength);
			}
			else
			{
				Len1 = TrimmedStringLength(FirstString);
				Len2 = TrimmedStringLength(SecondString);
				Max = edbmath.Units.edbmath.Min(Len1, Len2);
			}

			if (CaseInsensitive)
			{
				I = 1;
				while ((I <= Max) && (UpperCharOrdinal(SecondString[I - 1]) == UpperCharOrdinal(FirstString[I - 1])))
					I++;
				if (I <= Max)
				{
					if (UpperCharOrdinal(FirstString[I - 1]) > UpperCharOrdinal(SecondString[I - 1]))
						Result = 1;
					else
						Result = -1;
				}
			}
			else
			{
				I = 1;
				while ((I <= Max) && (SecondString[I - 1] == FirstString[I - 1]))
					I++;
				if (I <= Max)
				{
					if (FirstString[I - 1] > SecondString[I - 1])
						Result = 1;
					else
						Result = -1;
				}
			}

			// When the common prefix is equal, the longer string sorts after. With PartialLength
			// this applies only if a string ended before the partial length: "AB" and "ABC"
			// compare equal at length 2 but "AB" is less at length 3.
			if (Result == 0 && (PartialLength == 0 || Max < PartialLength))
			{
				if (Len1 > Len2)
					Result = 1;
				else if (Len1 < Len2)
					Result = -1;
			}

			return Result;
		}

		public static String UpperStringOrdinal(/* [In] */ String Value)
		{
			int I;
			int N;
			String S =  "";
			
			// The output is pre-sized to the input length so each folded character can be written
			// in place.
			int TempLength = StringLength(Value);
			if (S == null)
				S = String.Empty;
			if (TempLength > S.Length)
				S = S.PadRight(TempLength);
			else
				S = S.Substring(0, TempLength);
			
			I = 1;
			N = StringLength(Value);
			if (N >= I)
			{
				N++;
				do
				{
					SetStringChar(ref S, I - 1, UpperCharOrdinal(Value[I - 1]));
					I++;
				} while (!(I == N));
			}
			return S;
		}

		public static String LowerStringOrdinal(/* [In] */ String Value)
		{
			int I;
			int N;
			String S =  "";
			
			int TempLength = StringLength(Value);
			if (S == null)
				S = String.Empty;
			if (TempLength > S.Length)
				S = S.PadRight(TempLength);
			else
				S = S.Substring(0, TempLength);
			
			I = 1;
			N = StringLength(Value);
			if (N >= I)
			{
				N++;
				do
				{
					SetStringChar(ref S, I - 1, LowerCharOrdinal(Value[I - 1]));
					I++;
				} while (!(I == N));
			}
			return S;
		}


		public static String UpperString(int Locale, /* [In] */ String Value)
		{
			String Result;
			// Clearing the flags first means a value that holds only flags falls back to ordinal
			// folding.
			edbenv.Units.edbenv.ClearLocaleFlags(ref Locale);
			if (Locale == 0)
				Result = UpperStringOrdinal(Value);
			else
				Result = Value.ToUpper(new CultureInfo(Locale));
			return Result;
		}

		public static String LowerString(int Locale, /* [In] */ String Value)
		{
			String Result;
			edbenv.Units.edbenv.ClearLocaleFlags(ref Locale);
			if (Locale == 0)
				Result = LowerStringOrdinal(Value);
			else
				Result = Value.ToLower(new CultureInfo(Locale));
			return Result;
		}

		/// <summary>Generates a new globally unique identifier</summary>
		public static String GUIDAsString()
		{
			String Result;
			Result = Guid.NewGuid().ToString();
			return Result;
		}

		/// <summary>Converts a standard strings object to a strings array</summary>
		public static void AssignStringsToStringsArray(ref String[] Value, TEDBStringsList SourceStrings)
		{
			int I;
			int N;

			// The array is resized to exactly Count, keeping existing entries up to that size and
			// overwriting them in order.
			Array.Resize<String>(ref Value, SourceStrings.Count);
			N = 0;
			I = SourceStrings.Count - 1;
			if (I >= N)
			{
				I++;
				do
				{
					Value[N] = SourceStrings.Strings[N];
					N++;
				} while (N != I);
			}
		}

		/// <summary>Converts a strings array to a standard strings object</summary>
		public static void AssignStringsArrayToStrings(ref TEDBStringsList Value, /* [In] */ String[] SourceArray)
		{
			int N;
			int T;

			// The list is cleared first, so the array replaces its contents. A null array leaves
			// it empty.
			Value.Clear();
			T = 0;
			N = (SourceArray != null ? SourceArray.Length : 0) - 1;
			if (N >= T)
			{
				N++;
				do
				{
					Value.Add(SourceArray[T]);
					T++;
				} while (T != N);
			}
		}

		/// <summary>Converts a strings array to a single string value using a carriage-return/linefeed</summary>
		public static String StringsArrayToString(/* [In] */ String[] Value, int Count)
		{
			// Joins the first Count entries with CR LF and no trailing terminator. A Count of 0 or
			// less gives "".
			int I;
			int N;
			String Result;
			Result = "";
			N = 0;
			I = Count - 1;
			if (I >= N)
			{
				I++;
				do
				{
					if (N > 0)
						Result = Result + CR + LF + Value[N];
					else
						Result = Value[N];
					N++;
				} while (!(N == I));
			}
			return Result;
		}

		/// <summary>Converts a single string value to a strings array using the identified separator</summary>
		public static void StringToStringsArray(/* [In] */ String SourceValue, ref String[] Value, String Separator)
		{
			// Splits on every Separator, growing the array by one each time. A trailing separator
			// yields a trailing empty entry. Null or empty input gives a zero-length array.
			if (!String.IsNullOrEmpty(SourceValue))
			{
				int I;
				int P;
				String SrcValue;

				SrcValue = SourceValue;
				I = 0;

				while (true)
				{
					I++;
					Array.Resize<String>(ref Value, I);
					P = StringPos(Separator, SrcValue);
					if (P > 0)
					{
						Value[I - 1] = ReferenceStringMemAt(SrcValue, 1, P - 1);
						SrcValue = ReferenceStringMemAt(SrcValue, P + Separator.Length, SrcValue.Length);
					}
					else
					{
						Value[I - 1] = SrcValue;
						break;
					}
				}
			}
			else
				Value = new String[]{};
		}

		/// <summary>Returns part of a string, using a 1-based index</summary>
		private static String ReferenceStringMemAt(String Value, int Index, int Count)
		{
			// The index is clamped to 1. An index past the end, or a count of 0 or less, gives "".
			// A count running past the end is cut to the rest of the string. Callers rely on this
			// clamping instead of checking bounds.
			int Length = StringLength(Value);

			if (Index < 1)
				Index = 1;
			if ((Index > Length) || (Count <= 0))
				return "";
			if (Count > Length - Index + 1)
				Count = Length - Index + 1;
			return Value.Substring(Index - 1, Count);
		}

		/// <summary>Deletes part of a string, using a 1-based index</summary>
		private static void Remove(ref String Value, int Index, int Count)
		{
			// Out-of-range positions are ignored instead of raising, so the removal loops can call
			// this with a failed position.
			int Length = StringLength(Value);

			if ((Index >= 1) && (Index <= Length) && (Count > 0))
			{
				if (Count > Length - Index + 1)
					Count = Length - Index + 1;
				Value = Value.Remove(Index - 1, Count);
			}
		}

		/// <summary>Inserts a substring into a string, using a 1-based index</summary>
		private static void Insert(String SubString, ref String Value, int Index)
		{
			// An empty SubString does nothing. The index is clamped into 1..Length+1, so inserting
			// past the end appends.
			if (String.IsNullOrEmpty(SubString))
				return;
			if (Value == null)
				Value = String.Empty;
			if (Index < 1)
				Index = 1;
			if (Index > Value.Length + 1)
				Index = Value.Length + 1;
			Value = Value.Insert(Index - 1, SubString);
		}

		/// <summary>Replaces a single character in a string, using a 0-based index</summary>
		private static void SetStringChar(ref String Value, int Index, Char Character)
		{
			// Strings are immutable, so the whole string is rebuilt. Index is 0-based, unlike the
			// other helpers, and must lie inside the string.
			Value = Value.Substring(0, Index) + Character + Value.Substring(Index + 1);
		}

		private static void FreeCharSet(ref TEDBCharSet CharSet)
		{
			// FreeAndNil takes its argument by ref as object, so the field goes through a local
			// and is then written back as null.
			object Temp = CharSet;
			edbcommon.Units.edbcommon.FreeAndNil(ref Temp);
			CharSet = Temp as TEDBCharSet;
		}

		public static void Finalization()
		{
			FreeCharSet(ref DateFormatChars);
			FreeCharSet(ref TimeFormatChars);
			FreeCharSet(ref AMPMChars);
			FreeCharSet(ref PrintableChars);
			FreeCharSet(ref IdentifierChars);
			FreeCharSet(ref AlphaChars);
			FreeCharSet(ref LowerChars);
			FreeCharSet(ref UpperChars);
			FreeCharSet(ref HexChars);
			FreeCharSet(ref NumericChars);
			FreeCharSet(ref IncludeChars);
			FreeCharSet(ref SpaceChars);
			FreeCharSet(ref LineFeedChars);
			FreeCharSet(ref ExponentChars);
			FreeCharSet(ref SignChars);
			FreeCharSet(ref FormatChars);
			FreeCharSet(ref CommaTextChars);
		}

		public static void Initialization()
		{
			// Read once at type initialization from the current culture. Every SQL/native number
			// conversion depends on these staying in step with the culture Double.Parse and
			// Currency.Parse use.
			CurrencyDecimalChar = NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator;
			NumberDecimalChar = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
			DateFormatChars = new TEDBCharSet();
			DateFormatChars.AddChar('d');
			DateFormatChars.AddChar('D');
			DateFormatChars.AddChar('m');
			DateFormatChars.AddChar('M');
			DateFormatChars.AddChar('y');
			DateFormatChars.AddChar('Y');
			TimeFormatChars = new TEDBCharSet();
			TimeFormatChars.AddChar('h');
			TimeFormatChars.AddChar('H');
			TimeFormatChars.AddChar('m');
			TimeFormatChars.AddChar('M');
			TimeFormatChars.AddChar('s');
			TimeFormatChars.AddChar('S');
			TimeFormatChars.AddChar('z');
			TimeFormatChars.AddChar('Z');
			TimeFormatChars.AddChar('n');
			TimeFormatChars.AddChar('N');
			AMPMChars = new TEDBCharSet();
			AMPMChars.AddChar('a');
			AMPMChars.AddChar('A');
			AMPMChars.AddChar('m');
			AMPMChars.AddChar('M');
			AMPMChars.AddChar('p');
			AMPMChars.AddChar('P');
			PrintableChars = new TEDBCharSet();
			PrintableChars.AddCharRange('!', 'ÿ');
			IdentifierChars = new TEDBCharSet();
			// The space is an identifier character, which is why IsIdentifier excludes it
			// separately.
			IdentifierChars.AddChar(' ');
			IdentifierChars.AddChar('_');
			IdentifierChars.AddChar('-');
			IdentifierChars.AddCharRange('A', 'Z');
			IdentifierChars.AddCharRange('a', 'z');
			IdentifierChars.AddCharRange('0', '9');
			IdentifierChars.AddChar('\u0083');
			IdentifierChars.AddChar('\u008A');
			IdentifierChars.AddChar('\u008C');
			IdentifierChars.AddChar('\u008E');
			IdentifierChars.AddChar('\u009A');
			IdentifierChars.AddChar('\u009C');
			IdentifierChars.AddCharRange('\u009E', '\u009F');
			IdentifierChars.AddCharRange('À', 'Ö');
			IdentifierChars.AddCharRange('Ø', 'ö');
			IdentifierChars.AddCharRange('ø', 'ÿ');
			AlphaChars = new TEDBCharSet();
			AlphaChars.AddChar('_');
			AlphaChars.AddCharRange('A', 'Z');
			AlphaChars.AddCharRange('a', 'z');
			AlphaChars.AddChar('\u0083');
			AlphaChars.AddChar('\u008A');
			AlphaChars.AddChar('\u008C');
			AlphaChars.AddChar('\u008E');
			AlphaChars.AddChar('\u009A');
			AlphaChars.AddChar('\u009C');
			AlphaChars.AddCharRange('\u009E', '\u009F');
			AlphaChars.AddCharRange('À', 'Ö');
			AlphaChars.AddCharRange('Ø', 'ö');
			AlphaChars.AddCharRange('ø', 'ÿ');
			LowerChars = new TEDBCharSet();
			LowerChars.AddCharRange('a', 'z');
			LowerChars.AddCharRange('à', 'ö');
			LowerChars.AddCharRange('ø', 'þ');
			UpperChars = new TEDBCharSet();
			UpperChars.AddCharRange('A', 'Z');
			UpperChars.AddCharRange('À', 'Ö');
			UpperChars.AddCharRange('Ø', 'Þ');
			HexChars = new TEDBCharSet();
			HexChars.AddCharRange('A', 'F');
			HexChars.AddCharRange('a', 'f');
			HexChars.AddCharRange('0', '9');
			NumericChars = new TEDBCharSet();
			NumericChars.AddCharRange('0', '9');
			IncludeChars = new TEDBCharSet();
			IncludeChars.AddCharRange('A', 'Z');
			IncludeChars.AddCharRange('a', 'z');
			IncludeChars.AddChar('\u0083');
			IncludeChars.AddChar('\u008A');
			IncludeChars.AddChar('\u008C');
			IncludeChars.AddChar('\u008E');
			IncludeChars.AddChar('\u009A');
			IncludeChars.AddChar('\u009C');
			IncludeChars.AddCharRange('\u009E', '\u009F');
			IncludeChars.AddCharRange('À', 'Ö');
			IncludeChars.AddCharRange('Ø', 'ö');
			IncludeChars.AddCharRange('ø', 'ÿ');
			SpaceChars = new TEDBCharSet();
			// Everything that is neither a letter nor a digit counts as a separator for text
			// indexing, including punctuation, symbols and '*'. GetNextTextIndexWord handles '*'
			// itself for that reason.
			SpaceChars.AddCharRange('\0', '/');
			SpaceChars.AddCharRange(':', '@');
			SpaceChars.AddCharRange('[', '`');
			SpaceChars.AddCharRange('{', '\u0082');
			SpaceChars.AddCharRange('\u0084', '\u0089');
			SpaceChars.AddChar('\u008B');
			SpaceChars.AddChar('\u008D');
			SpaceChars.AddCharRange('\u008F', '\u0099');
			SpaceChars.AddChar('\u009B');
			SpaceChars.AddChar('\u009D');
			SpaceChars.AddCharRange('\u00A0', '¿');
			SpaceChars.AddChar('×');
			SpaceChars.AddChar('÷');
			LineFeedChars = new TEDBCharSet();
			LineFeedChars.AddChar(LF);
			LineFeedChars.AddChar(CR);
			ExponentChars = new TEDBCharSet();
			ExponentChars.AddChar(ANSI_EXPONENT_SEPARATOR_UPPER);
			ExponentChars.AddChar(ANSI_EXPONENT_SEPARATOR_LOWER);
			SignChars = new TEDBCharSet();
			SignChars.AddChar(ANSI_POSITIVE_SIGN);
			SignChars.AddChar(ANSI_NEGATIVE_SIGN);
			FormatChars = new TEDBCharSet();
			// Only 's' and 'S' may follow '%' as a placeholder in FormatString.
			FormatChars.AddChar('s');
			FormatChars.AddChar('S');
			CommaTextChars = new TEDBCharSet();
			CommaTextChars.AddCharRange('\0', SPACE);
			CommaTextChars.AddChar(SEPARATOR);
		}
	}
}
