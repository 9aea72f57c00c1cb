using System;
using System.Globalization;
using System.Text;
using Borland.Delphi;
using DelphiSystem = Borland.Delphi.Units.System;
namespace Evberel.TelriTia.Data.Engine.Units
{
	public sealed class edbstring
	{
		/// <summary>
		/// Separators and literals for the ANSI text forms. TimeToSQLStr writes ANSI_12HOUR_AM and
		/// ANSI_12HOUR_PM after a space, and SQLStrToTime reads them back without regard to case.
		/// </summary>
		public const char ANSI_DAY_SEPARATOR = ' ';
		public const char ANSI_DATE_SEPARATOR = '-';
		public const char ANSI_TIME_SEPARATOR = ':';
		public const char ANSI_MSEC_SEPARATOR = ':';
		public const char ANSI_TIMESTAMP_SEPARATOR = ' ';
		public const char ANSI_AMPM_SEPARATOR = ' ';
		public const string ANSI_12HOUR_AM = "AM";
		public const string ANSI_12HOUR_PM = "PM";
		public const string ANSI_12HOUR_AMPM = "AMPM";
		public const string ANSI_DATE_FORMAT = "yyyy-mm-dd";
		public const string ANSI_TIME_FORMAT = "hh:mm:ss.zzz";
		/// <summary>
		/// Component strings as GetDateFormat and GetTimeFormat store them after upper-casing.
		/// FULL_MONTH_FORMAT and FULL_MIN_FORMAT are both "MM", so which one a component means
		/// depends only on whether it sits in a date format or a time format.
		/// </summary>
		public const string FULL_YEAR_FORMAT = "YYYY";
		public const string PART_YEAR_FORMAT = "YY";
		public const string FULL_MONTH_FORMAT = "MM";
		public const char PART_MONTH_FORMAT = 'M';
		public const string FULL_DAY_FORMAT = "DD";
		public const char PART_DAY_FORMAT = 'D';
		public const char YEAR_FORMAT_CHAR = 'Y';
		public const char MONTH_FORMAT_CHAR = 'M';
		public const char DAY_FORMAT_CHAR = 'D';
		public const string FULL_HOUR_FORMAT = "HH";
		public const char PART_HOUR_FORMAT = 'H';
		public const string FULL_MIN_FORMAT = "MM";
		public const char PART_MIN_FORMAT = 'M';
		public const string FULL_SEC_FORMAT = "SS";
		public const char PART_SEC_FORMAT = 'S';
		public const string FULL_MSEC_FORMAT = "ZZZ";
		public const char PART_MSEC_FORMAT = 'Z';
		public const char FULL_AMPM_FORMAT = 'N';
		public const char HOUR_FORMAT_CHAR = 'H';
		public const char MIN_FORMAT_CHAR = 'M';
		public const char SEC_FORMAT_CHAR = 'S';
		public const char MSEC_FORMAT_CHAR = 'Z';
		public const char AMPM_FORMAT_CHAR = 'N';
		public const char ANSI_ZERO_CHAR = '0';
		public const char ANSI_DECIMAL_SEPARATOR = '.';
		public const char ANSI_EXPONENT_SEPARATOR_LOWER = 'e';
		public const char ANSI_EXPONENT_SEPARATOR_UPPER = 'E';
		public const char ANSI_POSITIVE_SIGN = '+';
		public const char ANSI_NEGATIVE_SIGN = '-';
		/// <summary>
		/// SQLStrToFloat and FormattedStrToFloat compare these after trimming and without regard to
		/// case, mapping them to double.NaN and the two infinities.
		/// </summary>
		public const string ANSI_NAN = "NAN";
		public const string ANSI_INF = "INF";
		public const string ANSI_POSITIVE_INF = "+INF";
		public const string ANSI_NEGATIVE_INF = "-INF";
		public const string ANSI_TRUE = "TRUE";
		public const string ANSI_FALSE = "FALSE";
		/// <summary>
		/// WILDCARD '*' is the character GetNextTextIndexWord keeps inside a word when
		/// AllowWildCard is set, and the multi-character wildcard that MatchString hardcodes.
		/// </summary>
		public const char FORMAT_WILDCARD = '%';
		public const char WILDCARD = '*';
		public const char WILDCARD_PERCENT = '%';
		public const char CR = '\r';
		public const char LF = '\n';
		public const string CRLF = "\r\n";
		public const char BACKSPACE = '\u0008';
		public const char TAB = '\t';
		public const char DOUBLE_QUOTE = '"';
		public const char SINGLE_QUOTE = '\'';
		public const char QUALIFIER = '.';
		public const char SEPARATOR = ',';
		public const char SLASH = '/';
		public const char BACKSLASH = '\\';
		public const char POUND = '#';
		public const char SPACE = ' ';
		public const char UNDERSCORE = '_';
		public const char COLON = ':';
		public const char SEMICOLON = ';';
		public const char EQUAL = '=';
		public const char AMPERSAND = '&';
		public const char QUESTION = '?';
		public const char PERCENT = '%';
		public const char PLUS = '+';
		public const char LESS_THAN = '<';
		public const char GREATER_THAN = '>';
		public const char STATEMENT_TERM = '!';
		/// <summary>
		/// EscapeXMLString writes these entity texts. UnEscapeXMLString removes StringLength of the
		/// matched one, so their lengths decide how far each replacement shrinks the text.
		/// </summary>
		public const string XML_LT = "&lt;";
		public const string XML_GT = "&gt;";
		public const string XML_QUOT = "&quot;";
		public const string XML_APOS = "&apos;";
		public const string XML_AMP = "&amp;";
		/// <summary>
		/// Escape letters in this code's own line-break mapping, used by EscapeJSON and
		/// UnEscapeJSON: a lone CR pairs with 'r', a lone LF with 'f', and a CR LF pair with 'n'.
		/// </summary>
		public const char JSON_CR = 'r';
		public const char JSON_LF = 'f';
		public const char JSON_CRLF = 'n';
		public const char JSON_TAB = 't';
		public const char JSON_BACKSPACE = 'b';
		public const char JSON_UNICODE = 'u';
		public const char JSON_TERM = '\0';
		public const char JSON_SYMBOL = '\u0001';
		public const char JSON_STRING = '\u0002';
		public const char JSON_INTEGER = '\u0003';
		public const char JSON_FLOAT = '\u0004';
		/// <summary>
		/// MIN_WORD_SIZE equals the literal 3 that GetNextTextIndexWord uses as the shortest word
		/// it keeps.
		/// </summary>
		public const byte MIN_WORD_SIZE = 3;
		public const byte MAX_WORD_SIZE = 30;
		public const byte NUM_STOP_WORDS = 144;
		/// <summary>
		/// IsStopWord binary-searches this array over indices 0 to 143 with CompareStrings, so both
		/// the length and the order of the entries are part of that search.
		/// </summary>
		public static readonly string[] STOP_WORDS = new string[] {"ABOUT", "ABOVE", "AFAIK", "ALL", "ALONG", "ALSO", "ALTHOUGH", "AND", "ARE", "ARENT", "BECAUSE", "BEEN", "BTW", "BUT", "CAN", "CANNOT", "CANT", "COULD", "COULDNT", "DID", "DIDNT", "DOES", "DOESNT", "DUH", "EITHER", "ETC", "EVEN", "EVER", "FOR", "FROM", "FURTHERMORE", "FYI", "GET", "GETS", "GOT", "GOTTEN", "HAD", "HADNT", "HARDLY", "HAS", "HASNT", "HAVING", "HENCE", "HER", "HERE", "HERS", "HEREBY", "HEREIN", "HEREOF", "HEREON", "HERETO", "HEREWITH", "HIM", "HIS", "HOW", "HOWEVER", "IMHO", "IMO", "INTO", "ISNT", "ITS", "LOL", "MINE", "NOR", "NOT", "ONTO", "OTHER", "OTOH", "OUR", "OURS", "OUT", "OVER", "REALLY", "ROTFL", "SAID", "SAME", "SHE", "SHOULD", "SHOULDNT", "SINCE", "SOMEWHAT", "SUCH", "THAN", "THAT", "THATLL", "THATS", "THE", "THEIR", "THEIRS", "THEM", "THEN", "THERE", "THEREBY", "THEREFORE", "THEREFROM", "THEREIN", "THEREOF", "THEREON", "THERETO", "THEREWITH", "THESE", "THEY", "THEYLL", "THEYRE", "THIS", "THOSE", "THROUGH", "THROUGHOUT", "THUS", "TIA", "TOO", "UNDER", "UNTIL", "UNTO", "UPON", "VERY", "WAS", "WASNT", "WERE", "WERENT", "WHAT", "WHEN", "WHERE", "WHEREBY", "WHEREIN", "WHETHER", "WHICH", "WHILE", "WHO", "WHOM", "WHOS", "WHOSE", "WHY", "WITH", "WITHIN", "WITHOUT", "WONT", "WOULD", "WOULDNT", "YOU", "YOULL", "YOUR", "YOURE", "YOURS"};
		public const byte WORD_EXPAND_COUNT = 64;
		/// <summary>
		/// Suffixes that ParseCollation finds in any case, anywhere in a collation name, and
		/// removes while setting the matching ignore flag.
		/// </summary>
		public const string COLLATE_IGNORECASE_NAME = "_CI";
		public const string COLLATE_IGNOREACCENT_NAME = "_AI";
		public const string COLLATE_IGNOREKANA_NAME = "_KI";
		public const string COLLATE_IGNOREWIDTH_NAME = "_WI";
		public const byte STRING_EXPAND_COUNT = 32;
		/// <summary>
		/// Codes returned by SQLStatementType, which writes the numbers directly rather than naming
		/// these constants. STMT_UNKNOWN (0) is what it returns for text it does not recognize.
		/// </summary>
		public const byte STMT_UNKNOWN = 0;
		public const byte STMT_SELECT = 1;
		public const byte STMT_INSERT = 2;
		public const byte STMT_UPDATE = 3;
		public const byte STMT_DELETE = 4;
		public const byte STMT_CREATEDATABASE = 5;
		public const byte STMT_CREATEUSER = 6;
		public const byte STMT_CREATEROLE = 7;
		public const byte STMT_CREATEJOB = 8;
		public const byte STMT_CREATESTORE = 9;
		public const byte STMT_CREATEMODULE = 10;
		public const byte STMT_CREATETEXTFILTER = 11;
		public const byte STMT_CREATEWORDGENERATOR = 12;
		public const byte STMT_CREATEMIGRATOR = 13;
		public const byte STMT_CREATETABLE = 14;
		public const byte STMT_CREATEVIEW = 15;
		public const byte STMT_CREATEINDEX = 16;
		public const byte STMT_CREATETRIGGER = 17;
		public const byte STMT_CREATETEXTINDEX = 18;
		public const byte STMT_CREATEFUNCTION = 19;
		public const byte STMT_CREATEPROCEDURE = 20;
		public const byte STMT_DROPDATABASE = 21;
		public const byte STMT_DROPUSER = 22;
		public const byte STMT_DROPROLE = 23;
		public const byte STMT_DROPJOB = 24;
		public const byte STMT_DROPSTORE = 25;
		public const byte STMT_DROPMODULE = 26;
		public const byte STMT_DROPTEXTFILTER = 27;
		public const byte STMT_DROPWORDGENERATOR = 28;
		public const byte STMT_DROPMIGRATOR = 29;
		public const byte STMT_DROPTABLE = 30;
		public const byte STMT_DROPVIEW = 31;
		public const byte STMT_DROPINDEX = 32;
		public const byte STMT_DROPTRIGGER = 33;
		public const byte STMT_DROPFUNCTION = 34;
		public const byte STMT_DROPPROCEDURE = 35;
		public const byte STMT_ALTERDATABASE = 36;
		public const byte STMT_ALTERUSER = 37;
		public const byte STMT_ALTERROLE = 38;
		public const byte STMT_ALTERJOB = 39;
		public const byte STMT_ALTERSTORE = 40;
		public const byte STMT_ALTERMODULE = 41;
		public const byte STMT_ALTERTEXTFILTER = 42;
		public const byte STMT_ALTERWORDGENERATOR = 43;
		public const byte STMT_ALTERMIGRATOR = 44;
		public const byte STMT_ALTERTABLE = 45;
		public const byte STMT_ALTERVIEW = 46;
		public const byte STMT_ALTERINDEX = 47;
		public const byte STMT_ALTERTRIGGER = 48;
		public const byte STMT_ALTERFUNCTION = 49;
		public const byte STMT_ALTERPROCEDURE = 50;
		public const byte STMT_RENAMEDATABASE = 51;
		public const byte STMT_RENAMEUSER = 52;
		public const byte STMT_RENAMEROLE = 53;
		public const byte STMT_RENAMEJOB = 54;
		public const byte STMT_RENAMESTORE = 55;
		public const byte STMT_RENAMEMODULE = 56;
		public const byte STMT_RENAMETEXTFILTER = 57;
		public const byte STMT_RENAMEWORDGENERATOR = 58;
		public const byte STMT_RENAMEMIGRATOR = 59;
		public const byte STMT_RENAMETABLE = 60;
		public const byte STMT_RENAMEVIEW = 61;
		public const byte STMT_RENAMEINDEX = 62;
		public const byte STMT_RENAMETRIGGER = 63;
		public const byte STMT_RENAMEFUNCTION = 64;
		public const byte STMT_RENAMEPROCEDURE = 65;
		public const byte STMT_GRANT = 66;
		public const byte STMT_REVOKE = 67;
		public const byte STMT_REPAIRTABLE = 68;
		public const byte STMT_VERIFYTABLE = 69;
		public const byte STMT_OPTIMIZETABLE = 70;
		public const byte STMT_EMPTYTABLE = 71;
		public const byte STMT_EXPORTTABLE = 72;
		public const byte STMT_IMPORTTABLE = 73;
		public const byte STMT_SETBACKUPSSTORE = 74;
		public const byte STMT_BACKUPDATABASE = 75;
		public const byte STMT_RESTOREDATABASE = 76;
		public const byte STMT_SETUPDATESSTORE = 77;
		public const byte STMT_SAVEDATABASEUPDATES = 78;
		public const byte STMT_LOADDATABASEUPDATES = 79;
		public const byte STMT_PUBLISHDATABASE = 80;
		public const byte STMT_UNPUBLISHDATABASE = 81;
		public const byte STMT_MIGRATEDATABASE = 82;
		public const byte STMT_DISCONNECTSERVERSESSION = 83;
		public const byte STMT_REMOVESERVERSESSION = 84;
		public const byte STMT_SETFILESSTORE = 85;
		public const byte STMT_COPYFILE = 86;
		public const byte STMT_RENAMEFILE = 87;
		public const byte STMT_DELETEFILE = 88;
		public const byte STMT_SETINFORMATIONCOLLATE = 89;
		public const byte STMT_COMPAREDATABASE = 90;
		public const byte STMT_SCRIPT = 91;
		public const byte STMT_PROCEDURE = 92;
		/// <summary>
		/// Culture decimal separators, captured once by edbstringInit from
		/// NumberFormatInfo.CurrentInfo. The SQL and formatted number conversions swap them with
		/// '.' or with a caller's separator, so a later change of culture is not seen.
		/// </summary>
		public static char CurrencyDecimalChar;
		public static char NumberDecimalChar;
		/// <summary>
		/// Character classes filled by edbstringInit and released by Finalization; most membership
		/// tests in this class read them through CharInSet.
		/// </summary>
		public static TEDBCharSet DateFormatChars;
		public static TEDBCharSet TimeFormatChars;
		public static TEDBCharSet AMPMChars;
		public static TEDBCharSet NonPrintableChars;
		public static TEDBCharSet IdentifierChars;
		public static TEDBCharSet SecurityIdentifierChars;
		public static TEDBCharSet AlphaChars;
		public static TEDBCharSet LowerChars;
		public static TEDBCharSet UpperChars;
		public static TEDBCharSet HexChars;
		public static TEDBCharSet NumericChars;
		public static TEDBCharSet IncludeChars;
		public static TEDBCharSet SpaceChars;
		public static TEDBCharSet LineFeedChars;
		public static TEDBCharSet QuoteChars;
		public static TEDBCharSet ExponentChars;
		public static TEDBCharSet SignChars;
		public static TEDBCharSet FormatChars;
		public static TEDBCharSet CommaTextChars;
		public static TEDBCharSet TagChars;
		/// <summary>
		/// Case maps indexed by a character's code. LowerCharMap and UpperCharMap refer to the
		/// 65536-entry Unicode maps, which change only codes below 256 and map every higher code to
		/// itself.
		/// </summary>
		public static char[] LowerCharMap;
		public static char[] UpperCharMap;
		public static AnsiChar[] AnsiLowerCharMap;
		public static AnsiChar[] AnsiUpperCharMap;
		public static char[] UnicodeLowerCharMap;
		public static char[] UnicodeUpperCharMap;
		/// <summary>
		/// Byte sequence that ContainsUnicodePreamble compares with the start of a buffer.
		/// </summary>
		internal static readonly byte[] UNICODE_PREAMBLE = new byte[] { 255, 254 };

		/// <summary>
		/// Cursor and working buffer of UnEscapeXMLString, kept in a struct so CharIs can peek at
		/// State.I + Offset through a ref parameter.
		/// </summary>
		internal struct TEDBUnEscapeXMLState
		{
			public int I;
			public StringBuilder TempStringBuilder;
		}

		/// <summary>
		/// Scanner state shared by ParseSQL, ScanSQL, SkipComments, SkipNonPrintable and
		/// NextSQLChar. It is passed by ref so that all helpers append to one TempStringBuilder and
		/// read the same mode flags. TempLength caches the length of SQLText for every bounds test.
		/// </summary>
		internal struct TEDBParseSQLState
		{
			public string SQLText;
			public int TempLength;
			public StringBuilder TempStringBuilder;
			public StringBuilder TempName;
			public bool NextToken;
			public bool NextSymbol;
			public bool NextStatement;
			public bool ConvertEscapes;
			public char StatementTerminator;
			public object ParameterData;
			public TEDBParamFoundEvent ParamFoundEvent;
		}

		/// <summary>
		/// Runs on first use of the class. It registers Finalization with the Delphi runtime and
		/// then builds the character sets and case maps that the other methods read.
		/// </summary>
		static edbstring()
		{
			DelphiSystem.AddFinalization(new _FinalizeHandler(Finalization));
			edbstringInit();
		}

		internal static void SetDecimalSeparator()
		{
		}

		/// <summary>
		/// Builds the lower-case maps from UpperChars, so it must run after edbstringInit has
		/// filled that set. Codes in UpperChars move up by 32 (65 'A' becomes 97 'a'), and codes
		/// 138, 140, 142 and 159 have their own targets. All other codes below 256 map to
		/// themselves. The Unicode map gets the same low entries, and codes 256 to 65535 map to
		/// themselves, so LowerStringOrdinal changes only the first 256 codes.
		/// </summary>
		internal static void BuildLowerCharMaps()
		{
			int i;
			AnsiChar c;
			// Any previous map contents are carried into the new array, but the loops below then
			// overwrite every entry.
			AnsiChar[] TempAnsiLowerCharMap = AnsiLowerCharMap;
			AnsiLowerCharMap = new AnsiChar[256];
			if (TempAnsiLowerCharMap != null)
			{
				int TempLength = TempAnsiLowerCharMap.Length;
				if (TempLength > 256)
					TempLength = 256;
				if (TempLength > 0)
					Array.Copy(TempAnsiLowerCharMap, AnsiLowerCharMap, TempLength);
			}
			char[] TempUnicodeLowerCharMap = UnicodeLowerCharMap;
			UnicodeLowerCharMap = new char[65536];
			if (TempUnicodeLowerCharMap != null)
			{
				int TempLength = TempUnicodeLowerCharMap.Length;
				if (TempLength > 65536)
					TempLength = 65536;
				if (TempLength > 0)
					Array.Copy(TempUnicodeLowerCharMap, UnicodeLowerCharMap, TempLength);
			}
			i = 0;
			do {
				c = (AnsiChar) (byte) (i);
				if (UpperChars.CharInSet(c))
				  c = (AnsiChar) (byte) (i + 32);
				else
					switch (i)
					{
						case 138 :
							c = (AnsiChar) (154);
							break;
						case 140 :
							c = (AnsiChar) (156);
							break;
						case 142 :
							c = (AnsiChar) (158);
							break;
						case 159 :
							c = (AnsiChar) (255);
							break;
					}
				AnsiLowerCharMap[i] = c;
				UnicodeLowerCharMap[i] = (char) (byte) (c);
				i ++;
			} while (!(i == 256));
			i = 256;
			do {
				UnicodeLowerCharMap[i] = (char) (i);
				i ++;
			} while (!(i == 65536));
			LowerCharMap = UnicodeLowerCharMap;
		}

		/// <summary>
		/// Mirror of BuildLowerCharMaps, driven by LowerChars. Codes in that set move down by 32
		/// (97 'a' to 65 'A'), and 154, 156, 158 and 255 map back to 138, 140, 142 and 159, so the
		/// two maps invert each other for these pairs. It must run after LowerChars is built.
		/// </summary>
		internal static void BuildUpperCharMaps()
		{
			int i;
			AnsiChar c;
			AnsiChar[] TempAnsiUpperCharMap = AnsiUpperCharMap;
			AnsiUpperCharMap = new AnsiChar[256];
			if (TempAnsiUpperCharMap != null)
			{
				int TempLength = TempAnsiUpperCharMap.Length;
				if (TempLength > 256)
					TempLength = 256;
				if (TempLength > 0)
					Array.Copy(TempAnsiUpperCharMap, AnsiUpperCharMap, TempLength);
			}
			char[] TempUnicodeUpperCharMap = UnicodeUpperCharMap;
			UnicodeUpperCharMap = new char[65536];
			if (TempUnicodeUpperCharMap != null)
			{
				int TempLength = TempUnicodeUpperCharMap.Length;
				if (TempLength > 65536)
					TempLength = 65536;
				if (TempLength > 0)
					Array.Copy(TempUnicodeUpperCharMap, UnicodeUpperCharMap, TempLength);
			}
			i = 0;
			do {
				c = (AnsiChar) (byte) (i);
				if (LowerChars.CharInSet(c))
				  c = (AnsiChar) (byte) (i - 32);
				else
					switch (i)
					{
						case 154 :
							c = (AnsiChar) (138);
							break;
						case 156 :
							c = (AnsiChar) (140);
							break;
						case 158 :
							c = (AnsiChar) (142);
							break;
						case 255 :
							c = (AnsiChar) (159);
							break;
					}
				AnsiUpperCharMap[i] = c;
				UnicodeUpperCharMap[i] = (char) (byte) (c);
				i ++;
			} while (!(i == 256));
			i = 256;
			do {
				UnicodeUpperCharMap[i] = (char) (i);
				i ++;
			} while (!(i == 65536));
			UpperCharMap = UnicodeUpperCharMap;
		}

		/// <summary>
		/// The first character must be in AlphaChars (letters, underscore and some codes above 127,
		/// with no digit), and every later one must be in IdentifierChars, which also allows
		/// digits, space, hyphen and parentheses. So "My-Table (2)" passes and "2abc" fails. Value
		/// must hold at least one character, because the first is read before the length is taken.
		/// </summary>
		public static bool ValidIdentifier(string Value)
		{
			bool Result;
			int i, L;
			if (! AlphaChars.CharInSet(Value[1 - 1]))
			  Result = false;
			else
			{
				Result = true;
				// i walks the 1-based positions 2 to Length. L is raised by one so that the
				// do-while stops right after the last character.
				i = 2;
				L = Value?.Length ?? 0;
				if (i <= L)
				{
					L ++;
					do {
						if (! IdentifierChars.CharInSet(Value[i - 1]))
						{
							Result = false;
							break;
						}
						i ++;
					} while (!(i == L));
				}
			}
			return Result;
		}

		/// <summary>
		/// Same test as ValidIdentifier, but later characters are checked against
		/// SecurityIdentifierChars, which adds '.'. So "first.last" passes here and fails
		/// ValidIdentifier.
		/// </summary>
		public static bool ValidSecurityIdentifier(string Value)
		{
			bool Result;
			int i, L;
			if (! AlphaChars.CharInSet(Value[1 - 1]))
			  Result = false;
			else
			{
				Result = true;
				i = 2;
				L = Value?.Length ?? 0;
				if (i <= L)
				{
					L ++;
					do {
						if (! SecurityIdentifierChars.CharInSet(Value[i - 1]))
						{
							Result = false;
							break;
						}
						i ++;
					} while (!(i == L));
				}
			}
			return Result;
		}

		/// <summary>
		/// Repairs a name instead of rejecting it. A first character outside AlphaChars, and any
		/// character outside IdentifierChars, becomes '_', so "1a#b" gives "_a_b". The length is
		/// kept, and a null or empty Value gives "". A non-empty result passes ValidIdentifier,
		/// because AlphaChars and '_' both lie inside IdentifierChars.
		/// </summary>
		public static string MakeValidIdentifier(string Value)
		{
			string Result;
			int i, L;
			StringBuilder Str = new StringBuilder(Value);
			try {
				if (Str.Length > 0)
				{
					if (! AlphaChars.CharInSet(Str[1 - 1]))
					  Str[1 - 1] = '_';
					L = Str.Length - 1;
					// The loop starts again at index 0. By now the first character is in
					// AlphaChars or is '_', and IdentifierChars accepts both, so the loop leaves
					// it alone.
					i = 0;
					if (i <= L)
					{
						L ++;
						do {
							if (! IdentifierChars.CharInSet(Str[i]))
							  Str[i] = '_';
							i ++;
						} while (!(i == L));
					}
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				// The finally block passes the builder to edbcommon.FreeAndNil through an object
				// variable and casts the result back; most methods below close with the same
				// release pattern.
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Returns the next word to index from Value, starting at the 1-based Position, and moves
		/// Position past it; "" means the text ran out. A word is a run of IncludeChars letters
		/// ended by any SpaceChars character. Words shorter than 3 letters, or found by IsStopWord,
		/// are dropped and the scan moves on. With AllowWildCard, '*' is kept inside the word, and
		/// such a word is returned whatever its length or stop-word status, so "TH*" comes back as
		/// is.
		/// </summary>
		public static string GetNextTextIndexWord(int Collation, string Value, ref int Position, bool AllowWildCard = false)
		{
			bool IsWildCard;
			string Word = "", TempWord = "";
			IsWildCard = false;
			while (Word == "" && (Position <= (Value?.Length ?? 0)))
			{
				while (Word == "" && (Position <= (Value?.Length ?? 0)))
				{
					// '*' is in SpaceChars (codes 0 to 47), so it ends a word unless AllowWildCard
					// is set. In that case it falls through and is appended below.
					if (SpaceChars.CharInSet(Value[Position - 1]))
					{
						if (! AllowWildCard || Value[Position - 1] != '*')
						{
							Position = Position + 1;
							break;
						}
					}
					// A character in neither set, such as a digit, is skipped without ending the
					// word: "AB1C" gives "ABC".
					if (IncludeChars.CharInSet(Value[Position - 1]))
					  TempWord = TempWord + Value[Position - 1].ToString();
					else if (AllowWildCard && (Value[Position - 1] == '*'))
					{
						TempWord = TempWord + Value[Position - 1].ToString();
						IsWildCard = true;
					}
					Position = Position + 1;
				}
				if (AllowWildCard & IsWildCard)
				  Word = TempWord;
				else if (! AllowWildCard || (AllowWildCard && ! IsWildCard))
				{
					// With collation 0 the stop-word check is ordinal and case-sensitive, so only
					// upper-case text such as "THE" is dropped; "the" is kept.
					if (((TempWord?.Length ?? 0) >= 3) && ! IsStopWord(Collation, TempWord))
					  Word = TempWord;
					else
					  TempWord = "";
				}
				else
				  TempWord = "";
			}
			return Word;
		}

		/// <summary>
		/// Binary search of STOP_WORDS through CompareStrings with the given collation and no
		/// partial length. Trailing spaces in Value are therefore ignored, and case follows the
		/// collation. The search narrows on results -1 and 1 and stops on 0. It finds an entry only
		/// while the list is in the order that this comparison gives.
		/// </summary>
		public static bool IsStopWord(int Collation, string Value)
		{
			bool Result = false;
			int iLow, iHigh, iMiddle, Compare;
			iLow = 0;
			iHigh = 143;
			if (iLow <= iHigh)
			{
				do {
					iMiddle = (iLow + iHigh) / 2;
					// The list entry is the first argument, so -1 means the entry sorts before
					// Value and the low bound moves up.
					Compare = CompareStrings(Collation, STOP_WORDS[iMiddle], Value, 0, false);
					if (Compare == - 1)
					  iLow = iMiddle + 1;
					else if (Compare == 1)
					  iHigh = iMiddle - 1;
					else if (Compare == 0)
					{
						Result = true;
						break;
					}
				} while (!((iLow > iHigh)));
			}
			return Result;
		}

		public static bool IsAlpha(char Value)
		{
			bool Result = AlphaChars.CharInSet(Value);
			return Result;
		}

		public static bool IsNumeric(char Value)
		{
			bool Result = NumericChars.CharInSet(Value);
			return Result;
		}

		public static bool IsAlphaNumeric(char Value)
		{
			bool Result = AlphaChars.CharInSet(Value) || NumericChars.CharInSet(Value);
			return Result;
		}

		public static bool IsIdentifier(char Value)
		{
			// IdentifierChars contains space for whole-name checks, but this single-character test
			// excludes it.
			bool Result = (Value != ' ') && IdentifierChars.CharInSet(Value);
			return Result;
		}

		public static bool IsSpace(char Value)
		{
			bool Result = SpaceChars.CharInSet(Value);
			return Result;
		}

		public static bool IsNonPrintable(char Value)
		{
			bool Result = NonPrintableChars.CharInSet(Value);
			return Result;
		}

		public static bool IsLineFeed(char Value)
		{
			bool Result = LineFeedChars.CharInSet(Value);
			return Result;
		}

		public static bool IsSign(char Value)
		{
			bool Result = SignChars.CharInSet(Value);
			return Result;
		}

		public static bool IsExponent(char Value)
		{
			bool Result = ExponentChars.CharInSet(Value);
			return Result;
		}

		public static string IntToString(int Value)
		{
			string Result = System.Convert.ToString(Value);
			return Result;
		}

		public static string IntToString(long Value)
		{
			string Result = System.Convert.ToString(Value);
			return Result;
		}

		public static string LargeIntToString(long Value)
		{
			string Result = System.Convert.ToString(Value);
			return Result;
		}

		/// <summary>
		/// The hex text is not padded: 10 gives "a", not "0a". BinaryToSQLStr and EscapeJSON pad it
		/// themselves.
		/// </summary>
		public static string ByteToHexString(byte Value)
		{
			string Result = System.Convert.ToString(Value, 16);
			return Result;
		}

		public static string WordToHexString(ushort Value)
		{
			string Result = System.Convert.ToString((int) Value, 16);
			return Result;
		}

		public static string IntToHexString(int Value)
		{
			string Result = System.Convert.ToString(Value, 16);
			return Result;
		}

		/// <summary>
		/// Currency is formatted with its own ToString. DecimalToSQLStr and DecimalToFormattedStr
		/// then swap CurrencyDecimalChar for the separator they need.
		/// </summary>
		public static string DecimalToString(Currency Value)
		{
			string Result = Value.ToString();
			return Result;
		}

		public static string FloatToString(double Value)
		{
			string Result = Value.ToString();
			return Result;
		}

		/// <summary>
		/// Picks the largest unit that the value reaches and divides by the matching power of 1024,
		/// passing the quotient to edbmath.RoundCurr with 2. So 500 is shown in B, 1536 is divided
		/// to 1.5 and shown in KB, and 1048576 is the first value shown in MB. Anything from 1024
		/// GB upward is shown in TB.
		/// </summary>
		public static string BytesToString(long Value)
		{
			string Result;
			if (Value < 1024)
			  Result = DecimalToString((Currency) Value) + "B";
			else if (Value < 1048576)
			  Result = DecimalToString(edbmath.RoundCurr((double) Value / 1024, 2)) + "KB";
			else if (Value < 1073741824)
			  Result = DecimalToString(edbmath.RoundCurr((double) Value / 1048576, 2)) + "MB";
			else if (Value < 1099511627776)
			  Result = DecimalToString(edbmath.RoundCurr((double) Value / 1073741824, 2)) + "GB";
			else
			  Result = DecimalToString(edbmath.RoundCurr((double) Value / 1099511627776, 2)) + "TB";
			return Result;
		}

		/// <summary>
		/// StringToInt, StringToLargeInt, StringToDecimal and StringToFloat throw on bad text. The
		/// SQLStrTo* methods check the characters first and report failure with false.
		/// </summary>
		public static int StringToInt(string Value)
		{
			int Result = System.Convert.ToInt32(Value);
			return Result;
		}

		/// <summary>
		/// Convert.ToByte with base 16 accepts an optional "0x" prefix, which SQLStrToBinary adds
		/// before each pair of digits.
		/// </summary>
		public static byte HexStringToByte(string Value)
		{
			byte Result = System.Convert.ToByte(Value, 16);
			return Result;
		}

		public static ushort HexStringToWord(string Value)
		{
			ushort Result = System.Convert.ToUInt16(Value, 16);
			return Result;
		}

		public static long StringToLargeInt(string Value)
		{
			long Result = System.Convert.ToInt64(Value);
			return Result;
		}

		public static Currency StringToDecimal(string Value)
		{
			Currency Result = Currency.Parse(Value);
			return Result;
		}

		public static double StringToFloat(string Value)
		{
			double Result = double.Parse(Value);
			return Result;
		}

		/// <summary>
		/// Accepts an optional leading '-' followed only by the digits 0-9. "+5", " 5" and "-"
		/// alone return false, and so does "". LargeIntResult is set to 0 on failure. A digit
		/// string too large for a long also returns false.
		/// </summary>
		public static bool SQLStrToLargeInt(string Value, ref long LargeIntResult)
		{
			int i;
			bool ValueIsInt = true;
			i = 1;
			if ((Value?.Length ?? 0) > 0)
			{
				if ((Value[1 - 1] != '-') || ((Value?.Length ?? 0) > 1))
				{
					if (Value[i - 1] == '-')
					  i ++;
					while (i <= (Value?.Length ?? 0))
					{
						if (! NumericChars.CharInSet(Value[i - 1]))
						{
							ValueIsInt = false;
							break;
						}
						i ++;
					}
				}
				else
				  ValueIsInt = false;
			}
			else
			  ValueIsInt = false;
			if (ValueIsInt)
			  ValueIsInt = long.TryParse(Value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out LargeIntResult);
			else
			  LargeIntResult = 0;
			return ValueIsInt;
		}

		/// <summary>
		/// Writes each byte as two lower-case hex digits, with no prefix and no separator, so {10,
		/// 255} gives "0aff". The builder's length is set to twice the byte count up front and
		/// filled by index rather than by appending. An empty array gives "".
		/// </summary>
		public static string BinaryToSQLStr(byte[] Value)
		{
			string Result;
			int i, j, L;
			StringBuilder Str = new StringBuilder();
			try {
				Str.Length = edbcommon.ByteLength(Value) << 1;
				i = 0;
				L = edbcommon.ByteLength(Value) - 1;
				j = 0;
				if (j <= L)
				{
					L ++;
					do {
						string TempString = ByteToHexString(Value[j]).PadLeft(2, '0');
						Str[i] = TempString[0];
						i ++;
						Str[i] = TempString[1];
						i ++;
						j ++;
					} while (!(j == L));
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Reverse of BinaryToSQLStr. It reads the text two hex digits at a time into a new array
		/// of Length/2 bytes, so "0AFF" gives {10, 255}, and the case of the hex letters does not
		/// matter. An odd length or any non-hex character returns false. On a bad character the
		/// bytes already decoded stay in the array, and the rest hold what was copied from the old
		/// array, or zero. Empty text gives an empty array and true.
		/// </summary>
		public static bool SQLStrToBinary(string Value, ref byte[] ResultBinary)
		{
			bool Result;
			int i, L, j;
			L = Value?.Length ?? 0;
			if (L % 2 == 0)
			{
				byte[] TempArray = ResultBinary;
				int TempLength = L / 2;
				ResultBinary = new byte[TempLength < 0 ? 0 : TempLength];
				if (TempLength > 0 && TempArray != null)
				{
					int TempSize = TempArray.Length;
					if (TempSize > TempLength)
						TempSize = TempLength;
					if (TempSize > 0)
						Array.Copy(TempArray, ResultBinary, TempSize);
				}
				Result = true;
				// i is the 1-based position of the first digit of a pair and j is the output
				// index; each pass consumes two characters.
				i = 1;
				j = 0;
				if (i < L)
				{
					do {
						if (HexChars.CharInSet(Value[i - 1]))
						{
							i ++;
							if (HexChars.CharInSet(Value[i - 1]))
							  ResultBinary[j] = HexStringToByte("0x" + Value[i - 1 - 1] + Value[i - 1]);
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
						i ++;
						j ++;
					} while (!(i >= L));
				}
			}
			else
			  Result = false;
			return Result;
		}

		/// <summary>
		/// Writes year-month-day joined by hyphens. The year is padded to four digits and the month
		/// and day to two, so month 3 is written "03". The fields come from edbdatetime.ParseDate.
		/// </summary>
		public static string DateToSQLStr(int Value)
		{
			string Result;
			StringBuilder Str = new StringBuilder();
			try {
				TEDBParsedDate LParsedDate = edbdatetime.ParseDate(Value);
				Str.Append(PadInteger(IntToString(LParsedDate.Year), 4));
				Str.Append('-');
				Str.Append(PadInteger(IntToString(LParsedDate.Month), 2));
				Str.Append('-');
				Str.Append(PadInteger(IntToString(LParsedDate.Day), 2));
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Parses trimmed year-month-day text split at its first two hyphens. Each part loses its
		/// leading zeros through TrimInteger and must pass IsAnInteger, so a month written "07" is
		/// read as 7. edbdatetime.MakeDate then decides whether the date exists. A leading '-'
		/// leaves the year empty, so negative years fail. ResultDate is 0 whenever the text itself
		/// is rejected.
		/// </summary>
		public static bool SQLStrToDate(string Value, ref int ResultDate)
		{
			bool Result;
			string DateStr, YearStr, MonthStr, DayStr;
			ResultDate = 0;
			DateStr = TrimString(Value);
			// Extract leaves the remainder in DateStr, so the day is whatever follows the second
			// hyphen. A missing hyphen leaves the later parts empty, and IsAnInteger rejects them.
			YearStr = TrimInteger(Extract(ref DateStr, "-"));
			MonthStr = TrimInteger(Extract(ref DateStr, "-"));
			DayStr = TrimInteger(DateStr);
			if (IsAnInteger(YearStr, true) && IsAnInteger(MonthStr, true) && IsAnInteger(DayStr, true))
			{
				TEDBParsedDate Date;
				Date.Year = StringToInt(YearStr);
				Date.Month = StringToInt(MonthStr);
				Date.Day = StringToInt(DayStr);
				Result = edbdatetime.MakeDate(Date, ref ResultDate, false);
			}
			else
			  Result = false;
			return Result;
		}

		/// <summary>
		/// Writes hh:mm. It adds :ss only when the seconds or milliseconds are non-zero, and .zzz
		/// only when the milliseconds are non-zero, so 9:05:00.000 gives "09:05" and 9:05:07.040
		/// gives "09:05:07.040". With MilitaryTime false the hour becomes 1 to 12 and " AM" or "
		/// PM" follows: hour 0 shows as 12 AM, hour 12 as 12 PM and hour 13 as 01 PM.
		/// </summary>
		public static string TimeToSQLStr(int Value, bool MilitaryTime = true)
		{
			bool AfterNoon;
			string Result;
			StringBuilder Str = new StringBuilder();
			try {
				TEDBParsedTime LParsedTime = edbdatetime.ParseTime(Value);
				AfterNoon = false;
				if (! MilitaryTime)
				{
					// The assignment inside the condition records the afternoon before the hour is
					// reduced.
					if (AfterNoon = LParsedTime.Hour >= 12)
					  LParsedTime.Hour = LParsedTime.Hour - 12;
					if (LParsedTime.Hour == 0)
					  LParsedTime.Hour = 12;
				}
				Str.Append(PadInteger(IntToString(LParsedTime.Hour), 2));
				Str.Append(':');
				Str.Append(PadInteger(IntToString(LParsedTime.Minute), 2));
				if ((LParsedTime.Second != 0) || (LParsedTime.MSecond != 0))
				{
					Str.Append(':');
					Str.Append(PadInteger(IntToString(LParsedTime.Second), 2));
					if (LParsedTime.MSecond != 0)
					{
						Str.Append('.');
						Str.Append(PadInteger(IntToString(LParsedTime.MSecond), 3));
					}
				}
				if (! MilitaryTime)
				{
					if (AfterNoon)
					{
						Str.Append(' ');
						Str.Append(ANSI_12HOUR_PM);
					}
					else
					{
						Str.Append(' ');
						Str.Append(ANSI_12HOUR_AM);
					}
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Parses h:m[:s[.z]] with an optional AM or PM after a space. Every missing part counts as
		/// zero. The milliseconds are read as a plain integer, so ".5" is 5 ms, not 500.
		/// edbdatetime.MakeTime makes the final range check. "1:30 PM" becomes 13:30, "12:15 AM"
		/// becomes 0:15, and "12:15 PM" stays 12:15; any other suffix fails.
		/// </summary>
		public static bool SQLStrToTime(string Value, ref int ResultTime)
		{
			int TimeOffSet = 0;
			bool IsAMTime = true;
			bool ValidTime = true;
			string TimeStr, HourStr, MinuteStr, SecondStr, MSecondStr, AmPmStr;
			TEDBParsedTime LParsedTime = default;
			ResultTime = 0;
			TimeStr = TrimString(Value);
			HourStr = TrimInteger(Extract(ref TimeStr, ":"));
			// Seconds are present only if a second colon appears in what is left after the hour,
			// and milliseconds only if a '.' appears after that.
			if (StringPos(":", TimeStr) > 0)
			{
				MinuteStr = TrimInteger(Extract(ref TimeStr, ":"));
				if (StringPos(".", TimeStr) > 0)
				{
					SecondStr = TrimInteger(Extract(ref TimeStr, "."));
					MSecondStr = TrimInteger(Extract(ref TimeStr, " "));
				}
				else
				{
					SecondStr = TrimInteger(Extract(ref TimeStr, " "));
					MSecondStr = "";
				}
			}
			else
			{
				MinuteStr = TrimInteger(Extract(ref TimeStr, " "));
				SecondStr = "";
				MSecondStr = "";
			}
			AmPmStr = TimeStr;
			TimeOffSet = 0;
			IsAMTime = true;
			// IsAMTime stays true only when there is no suffix. Both AM and PM clear it so that
			// the 12-hour rules below apply, and PM also sets the offset of 12.
			if (! string.IsNullOrEmpty(AmPmStr))
			{
				if (SameString(AmPmStr, ANSI_12HOUR_AM))
				  IsAMTime = false;
				else if (SameString(AmPmStr, ANSI_12HOUR_PM))
				{
					TimeOffSet = 12;
					IsAMTime = false;
				}
				else
				  ValidTime = false;
			}
			if (ValidTime)
			{
				// Each part must be empty or pass IsAnInteger; empty parts then default to 0
				// below.
				if (((HourStr == "") || (HourStr != "") && IsAnInteger(HourStr, true)) && ((MinuteStr == "") || (MinuteStr != "") && IsAnInteger(MinuteStr, true)) && ((SecondStr == "") || (SecondStr != "") && IsAnInteger(SecondStr, true)) && ((MSecondStr == "") || (MSecondStr != "") && IsAnInteger(MSecondStr, true)))
				{
					if (HourStr != "")
					  LParsedTime.Hour = StringToInt(HourStr);
					else
					  LParsedTime.Hour = 0;
					if (! IsAMTime)
					{
						if (LParsedTime.Hour == 12)
						{
							if (TimeOffSet == 0)
							  LParsedTime.Hour = 0;
						}
						else if (TimeOffSet != 0)
						  LParsedTime.Hour = LParsedTime.Hour + TimeOffSet;
					}
					if (MinuteStr != "")
					  LParsedTime.Minute = StringToInt(MinuteStr);
					else
					  LParsedTime.Minute = 0;
					if (SecondStr != "")
					  LParsedTime.Second = StringToInt(SecondStr);
					else
					  LParsedTime.Second = 0;
					if (MSecondStr != "")
					  LParsedTime.MSecond = StringToInt(MSecondStr);
					else
					  LParsedTime.MSecond = 0;
					ValidTime = edbdatetime.MakeTime(LParsedTime, ref ResultTime);
				}
				else
				  ValidTime = false;
			}
			else
			  ValidTime = false;
			return ValidTime;
		}

		/// <summary>
		/// Joins DateToSQLStr and TimeToSQLStr with one space, which is the point where
		/// SQLStrToTimeStamp splits the text again.
		/// </summary>
		public static string TimeStampToSQLStr(long Value, bool MilitaryTime = true)
		{
			string Result;
			StringBuilder Str = new StringBuilder();
			try {
				Str.Append(DateToSQLStr(edbdatetime.DateFromTimeStamp(Value)));
				Str.Append(' ');
				Str.Append(TimeToSQLStr(edbdatetime.TimeFromTimeStamp(Value), MilitaryTime));
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Splits the trimmed text at its first space into a date and a time, and the time part
		/// keeps any inner space, so "1:30 PM" after the date reaches SQLStrToTime whole. A missing
		/// time part means time 0, and an empty date part fails. The result is DateToTimeStamp of
		/// the date plus the time value. ResultTimeStamp stays 0 on failure.
		/// </summary>
		public static bool SQLStrToTimeStamp(string Value, ref long ResultTimeStamp)
		{
			bool Result;
			int TempDate = 0, TempTime = 0;
			string TimeStampStr, DateStr, TimeStr;
			ResultTimeStamp = 0;
			TimeStampStr = TrimString(Value);
			DateStr = Extract(ref TimeStampStr, " ");
			if (! string.IsNullOrEmpty(DateStr))
			{
				Result = SQLStrToDate(DateStr, ref TempDate);
				if (Result)
				{
					TimeStr = TimeStampStr;
					if (! string.IsNullOrEmpty(TimeStr))
					  Result = SQLStrToTime(TimeStr, ref TempTime);
					else
					  TempTime = 0;
					if (Result)
					  ResultTimeStamp = edbdatetime.DateToTimeStamp(TempDate, false) + TempTime;
				}
			}
			else
			  Result = false;
			return Result;
		}

		/// <summary>
		/// YearMonthIntervalType 4 writes years only, 6 writes years-months, and 2 writes months
		/// only. Any other type gives "". The sign is written once, before the leading field, so
		/// -1 year -6 months gives "-1-06" and -5 months as years-months "-0-05".
		/// </summary>
		public static string YearMonthIntervalToSQLStr(int Value, int YearMonthIntervalType)
		{
			string Result;
			StringBuilder Str = new StringBuilder();
			try {
				if (Value < 0)
				{
					Str.Append('-');
					Value = - Value;
				}
				switch (YearMonthIntervalType)
				{
					case 4 :
						TEDBParsedYearMonthInterval LParsedYearMonthInterval = edbdatetime.ParseYearMonthInterval(Value, YearMonthIntervalType);
						Str.Append(IntToString(LParsedYearMonthInterval.Years));
						break;
					case 6 :
						TEDBParsedYearMonthInterval LParsedYearMonthInterval0 = edbdatetime.ParseYearMonthInterval(Value, YearMonthIntervalType);
						Str.Append(IntToString(LParsedYearMonthInterval0.Years));
						Str.Append('-');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedYearMonthInterval0.Months)), 2));
						break;
					case 2 :
						TEDBParsedYearMonthInterval LParsedYearMonthInterval1 = edbdatetime.ParseYearMonthInterval(Value, YearMonthIntervalType);
						Str.Append(IntToString(LParsedYearMonthInterval1.Months));
						break;
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Reverse of YearMonthIntervalToSQLStr. In type 6 the months must be unsigned, and they
		/// take the sign of the years' text. So "-1-06" gives Years -1 and Months -6, and "-0-05"
		/// Months -5.
		/// </summary>
		public static bool SQLStrToYearMonthInterval(string Value, int YearMonthIntervalType, ref int ResultYearMonthInterval)
		{
			bool Result;
			string TempValue, StrYears, StrMonths;
			TEDBParsedYearMonthInterval LParsedYearMonthInterval;
			TempValue = TrimString(Value);
			ResultYearMonthInterval = 0;
			Result = false;
			LParsedYearMonthInterval.Years = 0;
			LParsedYearMonthInterval.Months = 0;
			// An unlisted YearMonthIntervalType leaves Result false, so MakeYearMonthInterval is
			// never called and the method returns false.
			switch (YearMonthIntervalType)
			{
				case 4 :
					StrYears = TempValue;
					if (IsAnInteger(StrYears, true))
					{
						LParsedYearMonthInterval.Years = StringToInt(StrYears);
						Result = true;
					}
					break;
				case 6 :
					if (TempValue[0] == '-')
					{
						DelphiSystem.Delete(ref TempValue, 1, 1);
						StrYears = "-" + Extract(ref TempValue, "-");
					}
					else
					  StrYears = Extract(ref TempValue, "-");
					StrMonths = TrimInteger(TempValue);
					if (IsAnInteger(StrYears, true) && IsAnInteger(StrMonths, false))
					{
						LParsedYearMonthInterval.Years = StringToInt(StrYears);
						LParsedYearMonthInterval.Months = StringToInt(StrMonths);
						if (StrYears[0] == '-')
						  LParsedYearMonthInterval.Months = - LParsedYearMonthInterval.Months;
						Result = true;
					}
					break;
				case 2 :
					StrMonths = TempValue;
					if (IsAnInteger(StrMonths, true))
					{
						LParsedYearMonthInterval.Months = StringToInt(StrMonths);
						Result = true;
					}
					break;
			}
			// The parsed fields go to MakeYearMonthInterval, which has the final say on their
			// ranges.
			if (Result)
			  Result = edbdatetime.MakeYearMonthInterval(LParsedYearMonthInterval, ref ResultYearMonthInterval);
			return Result;
		}

		/// <summary>
		/// DayTimeIntervalType is a bit mask: days 128, hours 64, minutes 32, seconds 16,
		/// milliseconds 8. Combinations are sums; for example, 112 = 64 + 32 + 16 gives "h:mm:ss".
		/// The sign is written once, before the leading field (so -1 ms as type 248 gives
		/// "-0 0:00:00.001"), and trailing fields are zero-padded. Unlisted combinations give "".
		/// </summary>
		public static string DayTimeIntervalToSQLStr(long Value, int DayTimeIntervalType)
		{
			string Result;
			StringBuilder Str = new StringBuilder();
			try {
				if (Value < 0)
				{
					Str.Append('-');
					Value = - Value;
				}
				switch (DayTimeIntervalType)
				{
					case 128 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval.Days));
						break;
					case 64 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval0 = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval0.Hours));
						break;
					case 32 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval1 = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval1.Minutes));
						break;
					case 16 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval2 = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval2.Seconds));
						break;
					case 8 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval3 = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval3.MSeconds));
						break;
					case 96 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval4 = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval4.Hours));
						Str.Append(':');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval4.Minutes)), 2));
						break;
					case 112 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval5 = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval5.Hours));
						Str.Append(':');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval5.Minutes)), 2));
						Str.Append(':');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval5.Seconds)), 2));
						break;
					case 120 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval6 = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval6.Hours));
						Str.Append(':');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval6.Minutes)), 2));
						Str.Append(':');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval6.Seconds)), 2));
						Str.Append('.');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval6.MSeconds)), 3));
						break;
					case 48 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval11 = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval11.Minutes));
						Str.Append(':');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval11.Seconds)), 2));
						break;
					case 56 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval12 = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval12.Minutes));
						Str.Append(':');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval12.Seconds)), 2));
						Str.Append('.');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval12.MSeconds)), 3));
						break;
					case 24 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval13 = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval13.Seconds));
						Str.Append('.');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval13.MSeconds)), 3));
						break;
					case 192 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval7 = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval7.Days));
						Str.Append(' ');
						Str.Append(IntToString(System.Math.Abs(LParsedDayTimeInterval7.Hours)));
						break;
					case 224 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval8 = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval8.Days));
						Str.Append(' ');
						Str.Append(IntToString(System.Math.Abs(LParsedDayTimeInterval8.Hours)));
						Str.Append(':');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval8.Minutes)), 2));
						break;
					case 240 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval9 = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval9.Days));
						Str.Append(' ');
						Str.Append(IntToString(System.Math.Abs(LParsedDayTimeInterval9.Hours)));
						Str.Append(':');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval9.Minutes)), 2));
						Str.Append(':');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval9.Seconds)), 2));
						break;
					case 248 :
						TEDBParsedDayTimeInterval LParsedDayTimeInterval10 = edbdatetime.ParseDayTimeInterval(Value, DayTimeIntervalType);
						Str.Append(IntToString(LParsedDayTimeInterval10.Days));
						Str.Append(' ');
						Str.Append(IntToString(System.Math.Abs(LParsedDayTimeInterval10.Hours)));
						Str.Append(':');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval10.Minutes)), 2));
						Str.Append(':');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval10.Seconds)), 2));
						Str.Append('.');
						Str.Append(PadInteger(IntToString(System.Math.Abs(LParsedDayTimeInterval10.MSeconds)), 3));
						break;
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Reverse of DayTimeIntervalToSQLStr for the same masks. Only the leading field may be
		/// negative. Trailing fields must be unsigned and are negated when the leading one has a
		/// '-'. For example, type 96 "-2:30" gives Hours -2 and Minutes -30, and "-0:01" Minutes -1.
		/// MakeDayTimeInterval has the final say on ranges.
		/// </summary>
		public static bool SQLStrToDayTimeInterval(string Value, int DayTimeIntervalType, ref long ResultDayTimeInterval)
		{
			bool Result;
			string TempValue, StrDays, StrHours, StrMinutes, StrSeconds, StrMSeconds;
			TEDBParsedDayTimeInterval LParsedDayTimeInterval;
			TempValue = TrimString(Value);
			ResultDayTimeInterval = 0;
			Result = false;
			LParsedDayTimeInterval.Days = 0;
			LParsedDayTimeInterval.Hours = 0;
			LParsedDayTimeInterval.Minutes = 0;
			LParsedDayTimeInterval.Seconds = 0;
			LParsedDayTimeInterval.MSeconds = 0;
			// An unlisted DayTimeIntervalType leaves Result false, so MakeDayTimeInterval is never
			// called.
			switch (DayTimeIntervalType)
			{
				case 128 :
					StrDays = TempValue;
					if (IsAnInteger(StrDays, true))
					{
						LParsedDayTimeInterval.Days = StringToInt(StrDays);
						Result = true;
					}
					break;
				case 64 :
					StrHours = TempValue;
					if (IsAnInteger(StrHours, true))
					{
						LParsedDayTimeInterval.Hours = StringToInt(StrHours);
						Result = true;
					}
					break;
				case 32 :
					StrMinutes = TempValue;
					if (IsAnInteger(StrMinutes, true))
					{
						LParsedDayTimeInterval.Minutes = StringToInt(StrMinutes);
						Result = true;
					}
					break;
				case 16 :
					StrSeconds = TempValue;
					if (IsAnInteger(StrSeconds, true))
					{
						LParsedDayTimeInterval.Seconds = StringToInt(StrSeconds);
						Result = true;
					}
					break;
				case 8 :
					StrMSeconds = TempValue;
					if (IsAnInteger(StrMSeconds, true))
					{
						LParsedDayTimeInterval.MSeconds = StringToInt(StrMSeconds);
						Result = true;
					}
					break;
				case 96 :
					// TrimInteger strips only leading zeros, so a '-' on a trailing field survives
					// to IsAnInteger with AllowNegative false and is rejected there.
					StrHours = Extract(ref TempValue, ":");
					StrMinutes = TrimInteger(TempValue);
					if (IsAnInteger(StrHours, true) && IsAnInteger(StrMinutes, false))
					{
						LParsedDayTimeInterval.Hours = StringToInt(StrHours);
						LParsedDayTimeInterval.Minutes = StringToInt(StrMinutes);
						if (StrHours[0] == '-')
						  LParsedDayTimeInterval.Minutes = - LParsedDayTimeInterval.Minutes;
						Result = true;
					}
					break;
				case 112 :
					StrHours = Extract(ref TempValue, ":");
					StrMinutes = TrimInteger(Extract(ref TempValue, ":"));
					StrSeconds = TrimInteger(TempValue);
					if (IsAnInteger(StrHours, true) && IsAnInteger(StrMinutes, false) && IsAnInteger(StrSeconds, false))
					{
						LParsedDayTimeInterval.Hours = StringToInt(StrHours);
						LParsedDayTimeInterval.Minutes = StringToInt(StrMinutes);
						LParsedDayTimeInterval.Seconds = StringToInt(StrSeconds);
						if (StrHours[0] == '-')
						{
							LParsedDayTimeInterval.Minutes = - LParsedDayTimeInterval.Minutes;
							LParsedDayTimeInterval.Seconds = - LParsedDayTimeInterval.Seconds;
						}
						Result = true;
					}
					break;
				case 120 :
					StrHours = Extract(ref TempValue, ":");
					StrMinutes = TrimInteger(Extract(ref TempValue, ":"));
					StrSeconds = TrimInteger(Extract(ref TempValue, "."));
					StrMSeconds = TrimInteger(TempValue);
					if (IsAnInteger(StrHours, true) && IsAnInteger(StrMinutes, false) && IsAnInteger(StrSeconds, false) && IsAnInteger(StrMSeconds, false))
					{
						LParsedDayTimeInterval.Hours = StringToInt(StrHours);
						LParsedDayTimeInterval.Minutes = StringToInt(StrMinutes);
						LParsedDayTimeInterval.Seconds = StringToInt(StrSeconds);
						LParsedDayTimeInterval.MSeconds = StringToInt(StrMSeconds);
						if (StrHours[0] == '-')
						{
							LParsedDayTimeInterval.Minutes = - LParsedDayTimeInterval.Minutes;
							LParsedDayTimeInterval.Seconds = - LParsedDayTimeInterval.Seconds;
							LParsedDayTimeInterval.MSeconds = - LParsedDayTimeInterval.MSeconds;
						}
						Result = true;
					}
					break;
				case 48 :
					StrMinutes = Extract(ref TempValue, ":");
					StrSeconds = TrimInteger(TempValue);
					if (IsAnInteger(StrMinutes, true) && IsAnInteger(StrSeconds, false))
					{
						LParsedDayTimeInterval.Minutes = StringToInt(StrMinutes);
						LParsedDayTimeInterval.Seconds = StringToInt(StrSeconds);
						if (StrMinutes[0] == '-')
						  LParsedDayTimeInterval.Seconds = - LParsedDayTimeInterval.Seconds;
						Result = true;
					}
					break;
				case 56 :
					StrMinutes = Extract(ref TempValue, ":");
					StrSeconds = TrimInteger(Extract(ref TempValue, "."));
					StrMSeconds = TrimInteger(TempValue);
					if (IsAnInteger(StrMinutes, true) && IsAnInteger(StrSeconds, false) && IsAnInteger(StrMSeconds, false))
					{
						LParsedDayTimeInterval.Minutes = StringToInt(StrMinutes);
						LParsedDayTimeInterval.Seconds = StringToInt(StrSeconds);
						LParsedDayTimeInterval.MSeconds = StringToInt(StrMSeconds);
						if (StrMinutes[0] == '-')
						{
							LParsedDayTimeInterval.Seconds = - LParsedDayTimeInterval.Seconds;
							LParsedDayTimeInterval.MSeconds = - LParsedDayTimeInterval.MSeconds;
						}
						Result = true;
					}
					break;
				case 24 :
					StrSeconds = Extract(ref TempValue, ".");
					StrMSeconds = TrimInteger(TempValue);
					if (IsAnInteger(StrSeconds, true) && IsAnInteger(StrMSeconds, false))
					{
						LParsedDayTimeInterval.Seconds = StringToInt(StrSeconds);
						LParsedDayTimeInterval.MSeconds = StringToInt(StrMSeconds);
						if (StrSeconds[0] == '-')
						  LParsedDayTimeInterval.MSeconds = - LParsedDayTimeInterval.MSeconds;
						Result = true;
					}
					break;
				case 192 :
					StrDays = Extract(ref TempValue, " ");
					StrHours = TrimInteger(TempValue);
					if (IsAnInteger(StrDays, true) && IsAnInteger(StrHours, false))
					{
						LParsedDayTimeInterval.Days = StringToInt(StrDays);
						LParsedDayTimeInterval.Hours = StringToInt(StrHours);
						if (StrDays[0] == '-')
						  LParsedDayTimeInterval.Hours = - LParsedDayTimeInterval.Hours;
						Result = true;
					}
					break;
				case 224 :
					StrDays = Extract(ref TempValue, " ");
					StrHours = TrimInteger(Extract(ref TempValue, ":"));
					StrMinutes = TrimInteger(TempValue);
					if (IsAnInteger(StrDays, true) && IsAnInteger(StrHours, false) && IsAnInteger(StrMinutes, false))
					{
						LParsedDayTimeInterval.Days = StringToInt(StrDays);
						LParsedDayTimeInterval.Hours = StringToInt(StrHours);
						LParsedDayTimeInterval.Minutes = StringToInt(StrMinutes);
						if (StrDays[0] == '-')
						{
							LParsedDayTimeInterval.Hours = - LParsedDayTimeInterval.Hours;
							LParsedDayTimeInterval.Minutes = - LParsedDayTimeInterval.Minutes;
						}
						Result = true;
					}
					break;
				case 240 :
					StrDays = Extract(ref TempValue, " ");
					StrHours = TrimInteger(Extract(ref TempValue, ":"));
					StrMinutes = TrimInteger(Extract(ref TempValue, ":"));
					StrSeconds = TrimInteger(TempValue);
					if (IsAnInteger(StrDays, true) && IsAnInteger(StrHours, false) && IsAnInteger(StrMinutes, false) && IsAnInteger(StrSeconds, false))
					{
						LParsedDayTimeInterval.Days = StringToInt(StrDays);
						LParsedDayTimeInterval.Hours = StringToInt(StrHours);
						LParsedDayTimeInterval.Minutes = StringToInt(StrMinutes);
						LParsedDayTimeInterval.Seconds = StringToInt(StrSeconds);
						if (StrDays[0] == '-')
						{
							LParsedDayTimeInterval.Hours = - LParsedDayTimeInterval.Hours;
							LParsedDayTimeInterval.Minutes = - LParsedDayTimeInterval.Minutes;
							LParsedDayTimeInterval.Seconds = - LParsedDayTimeInterval.Seconds;
						}
						Result = true;
					}
					break;
				case 248 :
					StrDays = Extract(ref TempValue, " ");
					StrHours = TrimInteger(Extract(ref TempValue, ":"));
					StrMinutes = TrimInteger(Extract(ref TempValue, ":"));
					StrSeconds = TrimInteger(Extract(ref TempValue, "."));
					StrMSeconds = TrimInteger(TempValue);
					if (IsAnInteger(StrDays, true) && IsAnInteger(StrHours, false) && IsAnInteger(StrMinutes, false) && IsAnInteger(StrSeconds, false) && IsAnInteger(StrMSeconds, false))
					{
						LParsedDayTimeInterval.Days = StringToInt(StrDays);
						LParsedDayTimeInterval.Hours = StringToInt(StrHours);
						LParsedDayTimeInterval.Minutes = StringToInt(StrMinutes);
						LParsedDayTimeInterval.Seconds = StringToInt(StrSeconds);
						LParsedDayTimeInterval.MSeconds = StringToInt(StrMSeconds);
						if (StrDays[0] == '-')
						{
							LParsedDayTimeInterval.Hours = - LParsedDayTimeInterval.Hours;
							LParsedDayTimeInterval.Minutes = - LParsedDayTimeInterval.Minutes;
							LParsedDayTimeInterval.Seconds = - LParsedDayTimeInterval.Seconds;
							LParsedDayTimeInterval.MSeconds = - LParsedDayTimeInterval.MSeconds;
						}
						Result = true;
					}
					break;
			}
			if (Result)
			  Result = edbdatetime.MakeDayTimeInterval(LParsedDayTimeInterval, ref ResultDayTimeInterval);
			return Result;
		}

		/// <summary>
		/// Accepts '#' followed by a plain decimal code, so "#65" gives character 65. Text without
		/// the leading '#' returns false and leaves UnsignedCharResult unchanged. IsAnUnsignedChar
		/// applies the 0 to 65535 test to the same text.
		/// </summary>
		public static bool SQLStrToUnsignedChar(string Value, ref char UnsignedCharResult)
		{
			bool Result = false;
			long LargeIntResult = 0;
			if (DelphiSystem.Copy(Value, 1, 1) == "#")
			{
				Result = SQLStrToLargeInt(DelphiSystem.Copy(Value, 2, Value?.Length ?? 0), ref LargeIntResult);
				if (Result)
				  UnsignedCharResult = (char) (LargeIntResult);
			}
			return Result;
		}

		/// <summary>
		/// Writes the upper-case literals. SQLStrToBoolean accepts them in any case, but not with
		/// spaces around them.
		/// </summary>
		public static string BooleanToSQLStr(bool Value)
		{
			string Result = ANSI_FALSE;
			if (Value)
			  Result = ANSI_TRUE;
			return Result;
		}

		public static bool SQLStrToBoolean(string Value, ref bool BooleanResult)
		{
			bool Result = true;
			if (SameString(Value, ANSI_TRUE))
			  BooleanResult = true;
			else if (SameString(Value, ANSI_FALSE))
			  BooleanResult = false;
			else
			  Result = false;
			return Result;
		}

		/// <summary>
		/// Formats with double.ToString in the current culture and then replaces every
		/// NumberDecimalChar with '.', so the text uses '.' even under a culture whose separator is
		/// ','.
		/// </summary>
		public static string FloatToSQLStr(double Value)
		{
			string Result;
			SetDecimalSeparator();
			Result = FloatToString(Value);
			Result = ReplaceString(Result, NumberDecimalChar.ToString(), ".", false);
			return Result;
		}

		/// <summary>
		/// Accepts NAN, INF, +INF and -INF in any case. Otherwise it allows an optional leading
		/// '-', digits, at most one '.', at most one E or e, and at most one sign after the E. A
		/// leading '+' or any other character fails. The '.' is swapped for NumberDecimalChar so
		/// that double.TryParse in the current culture can read it: "1.5e-3" parses, while "1.2.3"
		/// and "" do not.
		/// </summary>
		public static bool SQLStrToFloat(string Value, ref double FloatResult)
		{
			int i;
			bool Result, FoundDecimal, FoundE, FoundSign;
			string FloatStr;
			FloatStr = TrimString(Value);
			if (SameString(FloatStr, ANSI_NAN))
			{
				FloatResult = double.NaN;
				Result = true;
			}
			else if (SameString(FloatStr, ANSI_INF) || SameString(FloatStr, ANSI_POSITIVE_INF))
			{
				FloatResult = double.PositiveInfinity;
				Result = true;
			}
			else if (SameString(FloatStr, ANSI_NEGATIVE_INF))
			{
				FloatResult = double.NegativeInfinity;
				Result = true;
			}
			else
			{
				SetDecimalSeparator();
				Result = false;
				StringBuilder LStr = new StringBuilder(FloatStr);
				try {
					if (LStr.Length != 0)
					{
						Result = true;
						i = 0;
						if (LStr[i] == '-')
						  i ++;
						FoundDecimal = false;
						FoundE = false;
						FoundSign = false;
						while (i < LStr.Length)
						{
							if (! NumericChars.CharInSet(LStr[i]))
							{
								if ((LStr[i] == '.') && ! FoundDecimal)
								{
									// The dot is overwritten in place, so the length and positions
									// in the builder stay the same.
									LStr[i] = NumberDecimalChar;
									FoundDecimal = true;
								}
								else if (ExponentChars.CharInSet(LStr[i]) && ! FoundE)
								  FoundE = true;
								else if (FoundE && SignChars.CharInSet(LStr[i]) && ! FoundSign)
								  FoundSign = true;
								else
								{
									Result = false;
									break;
								}
							}
							i ++;
						}
						if (Result)
						  Result = double.TryParse(LStr.ToString(), out FloatResult);
					}
				}
				finally {
					object TempLStr = LStr;
					edbcommon.FreeAndNil(ref TempLStr);
					LStr = TempLStr as StringBuilder;
				}
			}
			return Result;
		}

		/// <summary>
		/// Formats the Currency and swaps CurrencyDecimalChar for '.'. With a non-zero Scale it
		/// pads with zeros through PadDecimal, so 12.5 with Scale 3 becomes "12.500". Padding only
		/// adds digits; it never rounds or cuts.
		/// </summary>
		public static string DecimalToSQLStr(Currency Value, int Scale = 0)
		{
			string Result;
			SetDecimalSeparator();
			Result = DecimalToString(Value);
			Result = ReplaceString(Result, CurrencyDecimalChar.ToString(), ".", false);
			if (Scale != 0)
			  Result = PadDecimal(Result, Scale, ".");
			return Result;
		}

		/// <summary>
		/// Same character rules as SQLStrToFloat, but with no exponent, no NaN or infinity, and no
		/// trimming: an optional leading '-', digits, and at most one '.'. At least one digit is
		/// required, so "-", "." and "-." fail while "5." and ".5" pass. The '.' becomes
		/// CurrencyDecimalChar before StringToDecimal parses the text.
		/// </summary>
		public static bool SQLStrToDecimal(string Value, ref Currency DecimalResult)
		{
			int i;
			bool DecimalIsValid;
			bool FoundDecimal;
			SetDecimalSeparator();
			DecimalIsValid = false;
			StringBuilder LStr = new StringBuilder(Value);
			try {
				if (LStr.Length != 0)
				{
					DecimalIsValid = true;
					i = 0;
					if (LStr[i] == '-')
					  i ++;
					FoundDecimal = false;
					while (i < LStr.Length)
					{
						if (! NumericChars.CharInSet(LStr[i]))
						{
							if ((LStr[i] == '.') && ! FoundDecimal)
							{
								LStr[i] = CurrencyDecimalChar;
								FoundDecimal = true;
							}
							else
							{
								DecimalIsValid = false;
								break;
							}
						}
						i ++;
					}
					// The length minus the sign and the dot is the number of digits, which must be
					// positive.
					if (DecimalIsValid && (LStr.Length > (LStr[0] == '-' ? 1 : 0) + (FoundDecimal ? 1 : 0)))
					  DecimalResult = StringToDecimal(LStr.ToString());
					else
					  DecimalIsValid = false;
				}
			}
			finally {
				object TempLStr = LStr;
				edbcommon.FreeAndNil(ref TempLStr);
				LStr = TempLStr as StringBuilder;
			}
			return DecimalIsValid;
		}

		/// <summary>
		/// Range check on top of SQLStrToLargeInt: -127 to 127 inclusive.
		/// </summary>
		public static bool IsASignedChar(string Value)
		{
			bool Result;
			long LargeIntResult = 0;
			Result = SQLStrToLargeInt(Value, ref LargeIntResult);
			if (Result)
			{
				if ((LargeIntResult < - 127) || (LargeIntResult > 127))
				  Result = false;
			}
			return Result;
		}

		/// <summary>
		/// Accepts the "#65" form as well as a plain "65", and requires the 0 to 65535 range.
		/// </summary>
		public static bool IsAnUnsignedChar(string Value)
		{
			bool Result;
			long LargeIntResult = 0;
			if (DelphiSystem.Copy(Value, 1, 1) == "#")
			  Result = SQLStrToLargeInt(DelphiSystem.Copy(Value, 2, Value?.Length ?? 0), ref LargeIntResult);
			else
			  Result = SQLStrToLargeInt(Value, ref LargeIntResult);
			if (Result)
			{
				if ((LargeIntResult < ushort.MinValue) || (LargeIntResult > ushort.MaxValue))
				  Result = false;
			}
			return Result;
		}

		public static bool IsAByte(string Value)
		{
			bool Result;
			long LargeIntResult = 0;
			Result = SQLStrToLargeInt(Value, ref LargeIntResult);
			if (Result)
			{
				if ((LargeIntResult < byte.MinValue) || (LargeIntResult > byte.MaxValue))
				  Result = false;
			}
			return Result;
		}

		public static bool IsASmallInt(string Value)
		{
			bool Result;
			long LargeIntResult = 0;
			Result = SQLStrToLargeInt(Value, ref LargeIntResult);
			if (Result)
			{
				if ((LargeIntResult < short.MinValue) || (LargeIntResult > short.MaxValue))
				  Result = false;
			}
			return Result;
		}

		public static bool IsAWord(string Value)
		{
			bool Result;
			long LargeIntResult = 0;
			Result = SQLStrToLargeInt(Value, ref LargeIntResult);
			if (Result)
			{
				if ((LargeIntResult < ushort.MinValue) || (LargeIntResult > ushort.MaxValue))
				  Result = false;
			}
			return Result;
		}

		/// <summary>
		/// With AllowNegative false any value below 0 is rejected. Both cases then require the int
		/// range. The date, time and interval parsers use this check on each numeric part.
		/// </summary>
		public static bool IsAnInteger(string Value, bool AllowNegative = true)
		{
			bool Result;
			long LargeIntResult = 0;
			Result = SQLStrToLargeInt(Value, ref LargeIntResult);
			if (Result)
			{
				if (! AllowNegative && (LargeIntResult < 0))
				  Result = false;
				else if ((LargeIntResult < int.MinValue) || (LargeIntResult > int.MaxValue))
				  Result = false;
			}
			return Result;
		}

		public static bool IsALargeInt(string Value)
		{
			bool Result;
			long LargeIntResult = 0;
			Result = SQLStrToLargeInt(Value, ref LargeIntResult);
			return Result;
		}

		/// <summary>
		/// Each IsA* method here and below runs the matching SQLStrTo* parser into a local variable
		/// and returns only its success flag.
		/// </summary>
		public static bool IsABoolean(string Value)
		{
			bool Result, BooleanResult = default;
			Result = SQLStrToBoolean(Value, ref BooleanResult);
			return Result;
		}

		public static bool IsAFloat(string Value)
		{
			bool Result;
			double FloatResult = 0;
			Result = SQLStrToFloat(Value, ref FloatResult);
			return Result;
		}

		public static bool IsADecimal(string Value)
		{
			bool Result;
			Currency DecimalResult = (Currency) 0;
			Result = SQLStrToDecimal(Value, ref DecimalResult);
			return Result;
		}

		public static bool IsADate(string Value)
		{
			bool Result;
			int ResultDate = 0;
			Result = SQLStrToDate(Value, ref ResultDate);
			return Result;
		}

		public static bool IsATime(string Value)
		{
			bool Result;
			int ResultTime = 0;
			Result = SQLStrToTime(Value, ref ResultTime);
			return Result;
		}

		public static bool IsATimeStamp(string Value)
		{
			bool Result;
			long ResultTimeStamp = 0;
			Result = SQLStrToTimeStamp(Value, ref ResultTimeStamp);
			return Result;
		}

		public static bool IsAYearMonthInterval(string Value, int YearMonthIntervalType)
		{
			bool Result;
			int ResultYearMonthInterval = 0;
			Result = SQLStrToYearMonthInterval(Value, YearMonthIntervalType, ref ResultYearMonthInterval);
			return Result;
		}

		public static bool IsADayTimeInterval(string Value, int DayTimeIntervalType)
		{
			bool Result;
			long ResultDayTimeInterval = 0;
			Result = SQLStrToDayTimeInterval(Value, DayTimeIntervalType, ref ResultDayTimeInterval);
			return Result;
		}

		/// <summary>
		/// Removes every CR and LF anywhere in the text, not only at line ends. i does not advance
		/// after a removal, so adjacent breaks are all caught.
		/// </summary>
		public static string StripCRLFs(string Value)
		{
			string Result;
			int i;
			StringBuilder Str = new StringBuilder(Value);
			try {
				i = 0;
				while (i < Str.Length)
				{
					if (LineFeedChars.CharInSet(Str[i]))
					{
						Str.Remove(i, 1);
					}
					else
					  i ++;
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Removes every single and double quote anywhere in the text, including doubled quotes
		/// inside a literal.
		/// </summary>
		public static string StripQuotes(string Value)
		{
			string Result;
			int i;
			StringBuilder Str = new StringBuilder(Value);
			try {
				i = 0;
				while (i < Str.Length)
				{
					if (QuoteChars.CharInSet(Str[i]))
					{
						Str.Remove(i, 1);
					}
					else
					  i ++;
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		public static string ReplaceTabs(string Value, string NewTabValue)
		{
			string Result;
			int i, L;
			StringBuilder Str = new StringBuilder("");
			try {
				// The capacity is set to the original length as a starting size; the builder grows
				// when tabs expand.
				Str.Capacity = StringLength(Value);
				L = StringLength(Value);
				for (i = 1; i <= L; i++)
				{
					if (Value[i - 1] == '\t')
					  Str.Append(NewTabValue);
					else
					  Str.Append(Value[i - 1]);
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Returns the 1-based position of the first SubString in Value as DelphiSystem.Pos reports
		/// it; the callers here treat 0 as not found.
		/// </summary>
		public static int StringPos(string SubString, string Value)
		{
			int Result = DelphiSystem.Pos(SubString, Value);
			return Result;
		}

		/// <summary>
		/// StringLength and UnicodeStringLength count a null string as length 0.
		/// </summary>
		public static int StringLength(string Value)
		{
			int Result = Value?.Length ?? 0;
			return Result;
		}

		public static int AnsiStringLength(AnsiString Value)
		{
			int Result;
			byte[] TempArray = Value.Data;
			Result = TempArray != null ? TempArray.Length : 0;
			return Result;
		}

		public static int UnicodeStringLength(string Value)
		{
			int Result = Value?.Length ?? 0;
			return Result;
		}

		/// <summary>
		/// Byte size at two bytes per char. AnsiStringSize counts the AnsiString's data bytes
		/// instead.
		/// </summary>
		public static int StringSize(string Value)
		{
			int Result = StringLength(Value) << 1;
			return Result;
		}

		public static int AnsiStringSize(AnsiString Value)
		{
			int Result = AnsiStringLength(Value);
			return Result;
		}

		public static int UnicodeStringSize(string Value)
		{
			int Result = UnicodeStringLength(Value) << 1;
			return Result;
		}

		/// <summary>
		/// Length without trailing spaces only; tabs and line breaks at the end still count.
		/// CompareStrings uses this when no partial length is given, so "AB  " and "AB" compare as
		/// equal.
		/// </summary>
		public static int TrimmedStringLength(string Value)
		{
			int Result = StringLength(Value);
			while ((Result > 0) && (Value[Result - 1] == ' '))
			  Result --;
			return Result;
		}

		/// <summary>
		/// SameString and CompareString use locale 0 without regard to case, which is the ordinal
		/// path through UpperCharMap. The Sensitive variants compare char codes directly. None of
		/// them passes a partial length, so trailing spaces are ignored.
		/// </summary>
		public static bool SameString(string FirstString, string SecondString)
		{
			bool Result = CompareStrings(0, FirstString, SecondString, 0, true) == 0;
			return Result;
		}

		public static bool SameStringSensitive(string FirstString, string SecondString)
		{
			bool Result = CompareStrings(0, FirstString, SecondString, 0, false) == 0;
			return Result;
		}

		public static int CompareString(string FirstString, string SecondString)
		{
			int Result = CompareStrings(0, FirstString, SecondString, 0, true);
			return Result;
		}

		public static int CompareStringSensitive(string FirstString, string SecondString)
		{
			int Result = CompareStrings(0, FirstString, SecondString, 0, false);
			return Result;
		}

		/// <summary>
		/// Doubles each QuoteChar in Value and wraps the result in QuoteChar, so it's becomes
		/// 'it''s'. The loop runs from the end, so an inserted quote is never visited again.
		/// </summary>
		public static string QuotedString(string Value, char QuoteChar = '\'')
		{
			int i;
			StringBuilder Str = new StringBuilder(Value);
			try {
				i = Str.Length - 1;
				if (i >= 0)
				{
					do {
						if (Str[i] == QuoteChar)
						  Str.Insert(i, QuoteChar);
						i --;
					} while (!(i == - 1));
				}
				Str.Insert(0, QuoteChar);
				Str.Append(QuoteChar);
				return Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
		}

		/// <summary>
		/// Undoes QuotedString only when Value both starts and ends with QuoteChar. ConvertQuotes
		/// first collapses doubled quotes, then the outer pair is cut off, so 'it''s' gives it's.
		/// Any other text, null or "" included, is returned unchanged.
		/// </summary>
		public static string UnQuotedString(string Value, char QuoteChar = '\'')
		{
			string Result;
			if (! string.IsNullOrEmpty(Value) && Value[0] == QuoteChar)
			{
				if (Value[(Value?.Length ?? 0) - 1] == QuoteChar)
				{
					Result = ConvertQuotes(QuoteChar, Value);
					Result = DelphiSystem.Copy(Result, 2, (Result?.Length ?? 0) - 2);
				}
				else
				  Result = Value;
			}
			else
			  Result = Value;
			return Result;
		}

		/// <summary>
		/// Replaces each &lt;, &gt;, ', " and &amp; with its XML_* entity and jumps past the
		/// inserted entity, so the '&amp;' it writes is not escaped again: a&amp;b becomes
		/// a&amp;amp;b.
		/// </summary>
		public static string EscapeXMLString(string Value)
		{
			int i;
			StringBuilder Str = new StringBuilder(Value);
			try {
				i = 0;
				while (i < Str.Length)
				{
					switch (Str[i])
					{
						case '<' :
							Str.Remove(i, 1);
							Str.Insert(i, XML_LT);
							i = i + StringLength(XML_LT);
							break;
						case '>' :
							Str.Remove(i, 1);
							Str.Insert(i, XML_GT);
							i = i + StringLength(XML_GT);
							break;
						case '\'' :
							Str.Remove(i, 1);
							Str.Insert(i, XML_APOS);
							i = i + StringLength(XML_APOS);
							break;
						case '"' :
							Str.Remove(i, 1);
							Str.Insert(i, XML_QUOT);
							i = i + StringLength(XML_QUOT);
							break;
						case '&' :
							Str.Remove(i, 1);
							Str.Insert(i, XML_AMP);
							i = i + StringLength(XML_AMP);
							break;
						default :
							i ++;
							break;
					}
				}
				return Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
		}

		/// <summary>
		/// Bounds-checked peek at State.I + Offset. Positions past the end compare as false, so a
		/// cut-off entity such as "&amp;l" is left in place.
		/// </summary>
		internal static bool CharIs(ref TEDBUnEscapeXMLState State, int Offset, char Value)
		{
			bool Result;
			if (State.I + Offset < State.TempStringBuilder.Length)
			  Result = State.TempStringBuilder[State.I + Offset] == Value;
			else
			  Result = false;
			return Result;
		}

		/// <summary>
		/// Turns the five entities written by EscapeXMLString back into characters and leaves any
		/// other '&amp;' text untouched. After a replacement the cursor moves just past the new
		/// character, so "&amp;amp;lt;" becomes "&amp;lt;" rather than "&lt;". Entity names are
		/// matched case-sensitively.
		/// </summary>
		public static string UnEscapeXMLString(string Value)
		{
			TEDBUnEscapeXMLState State = default;
			State.TempStringBuilder = new StringBuilder(Value);
			try {
				State.I = 0;
				while (State.I < State.TempStringBuilder.Length)
				{
					if ((State.TempStringBuilder[State.I] == '&') && (State.I + 1 < State.TempStringBuilder.Length))
					{
						int TempStart = State.I;
						State.I = State.I + 1;
						switch (State.TempStringBuilder[State.I])
						{
							case 'l' :
								if (CharIs(ref State, 1, 't') && CharIs(ref State, 2, ';'))
								{
									// TempStart points at the '&'. Removing the entity's full
									// length and inserting one character there shrinks the text in
									// place.
									State.TempStringBuilder.Remove(TempStart, StringLength(XML_LT));
									State.TempStringBuilder.Insert(TempStart, '<');
									State.I = TempStart + 1;
								}
								else
								  State.I = State.I + 1;
								break;
							case 'g' :
								if (CharIs(ref State, 1, 't') && CharIs(ref State, 2, ';'))
								{
									State.TempStringBuilder.Remove(TempStart, StringLength(XML_GT));
									State.TempStringBuilder.Insert(TempStart, '>');
									State.I = TempStart + 1;
								}
								else
								  State.I = State.I + 1;
								break;
							case 'a' :
								if (CharIs(ref State, 1, 'm'))
								{
									if (CharIs(ref State, 2, 'p') && CharIs(ref State, 3, ';'))
									{
										State.TempStringBuilder.Remove(TempStart, StringLength(XML_AMP));
										State.TempStringBuilder.Insert(TempStart, '&');
										State.I = TempStart + 1;
									}
									else
									  State.I = State.I + 1;
								}
								else if (CharIs(ref State, 1, 'p'))
								{
									if (CharIs(ref State, 2, 'o') && CharIs(ref State, 3, 's') && CharIs(ref State, 4, ';'))
									{
										State.TempStringBuilder.Remove(TempStart, StringLength(XML_APOS));
										State.TempStringBuilder.Insert(TempStart, '\'');
										State.I = TempStart + 1;
									}
								}
								else
								  State.I = State.I + 1;
								break;
							case 'q' :
								if (CharIs(ref State, 1, 'u') && CharIs(ref State, 2, 'o') && CharIs(ref State, 3, 't') && CharIs(ref State, 4, ';'))
								{
									State.TempStringBuilder.Remove(TempStart, StringLength(XML_QUOT));
									State.TempStringBuilder.Insert(TempStart, '"');
									State.I = TempStart + 1;
								}
								else
								  State.I = State.I + 1;
								break;
							default :
								State.I = State.I + 1;
								break;
						}
					}
					else
					  State.I = State.I + 1;
				}
				return State.TempStringBuilder.ToString();
			}
			finally {
				object TempTempStringBuilder = State.TempStringBuilder;
				edbcommon.FreeAndNil(ref TempTempStringBuilder);
				State.TempStringBuilder = TempTempStringBuilder as StringBuilder;
			}
		}

		public static string EscapeJSON(string Value)
		{
			string Result;
			int i, NewLineOffset;
			char C;
			StringBuilder Str = new StringBuilder(Value);
			try {
				i = 0;
				while (i < Str.Length)
				{
					C = Str[i];
					switch (C)
					{
						// The backslash is inserted before the CR, and the CR itself is
						// overwritten with the letter. If an LF follows, the letter becomes 'n'
						// and the LF is removed, so one pair yields one escape.
						case '\r' :
							Str.Insert(i, '\\');
							NewLineOffset = i + 1;
							Str[NewLineOffset] = 'r';
							i = i + 2;
							if ((i < Str.Length) && (Str[i] == '\n'))
							{
								Str[NewLineOffset] = 'n';
								Str.Remove(i, 1);
							}
							break;
						case '\n' :
							Str.Insert(i, '\\');
							Str[i + 1] = 'f';
							i = i + 2;
							break;
						case '\b' :
							Str.Insert(i, '\\');
							Str[i + 1] = 'b';
							i = i + 2;
							break;
						case '\t' :
							Str.Insert(i, '\\');
							Str[i + 1] = 't';
							i = i + 2;
							break;
						case '"' :
						case '/' :
						case '\\' :
							Str.Insert(i, '\\');
							i = i + 2;
							break;
						default :
							if (Str[i] < 32)
							{
								C = Str[i];
								Str.Remove(i, 1);
								Str.Insert(i, "\\u" + WordToHexString(C).PadLeft(4, '0'));
								i = i + 6;
							}
							else
							  i ++;
							break;
					}
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		public static string UnEscapeJSON(string Value)
		{
			string Result, HexValue;
			int i, j;
			StringBuilder Str = new StringBuilder(Value);
			try {
				i = 0;
				while (i < Str.Length)
				{
					if ((Str[i] == '\\') && (i + 1 < Str.Length))
					{
						if (i < Str.Length)
						{
							i ++;
							switch (Str[i])
							{
								case '"' :
								case '/' :
								case '\\' :
									// Removing the backslash shifts the escaped character to
									// position i - 1 while i now points past it, so in \\ the
									// second backslash is kept and is not read as the start of a
									// new escape.
									Str.Remove(i - 1, 1);
									break;
								case 'r' :
									Str.Remove(i - 1, 1);
									Str[i - 1] = '\r';
									break;
								case 'f' :
									Str.Remove(i - 1, 1);
									Str[i - 1] = '\n';
									break;
								// \n turns its two characters into CR and LF in place. i stays on
								// the LF, which the next pass steps over.
								case 'n' :
									Str[i - 1] = '\r';
									Str[i] = '\n';
									break;
								case 'b' :
									Str.Remove(i - 1, 1);
									Str[i - 1] = '\b';
									break;
								case 't' :
									Str.Remove(i - 1, 1);
									Str[i - 1] = '\t';
									break;
								// The up to four characters after 'u' are parsed by
								// Convert.ToUInt16 in base 16, which throws on a non-hex digit.
								// When fewer than four are left, only those are read.
								case 'u' :
									Str.Remove(i - 1, 1);
									j = i;
									HexValue = "";
									while ((j < Str.Length) && (j < i + 4))
									{
										HexValue += Str[j].ToString();
										j ++;
									}
									Str[i - 1] = (char) HexStringToWord("0x" + HexValue);
									Str.Remove(i, StringLength(HexValue));
									break;
							}
						}
					}
					else
					  i ++;
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		public static string UpperCaseString(string Value)
		{
			string Result = UpperString(0, Value);
			return Result;
		}

		public static string LowerCaseString(string Value)
		{
			string Result = LowerString(0, Value);
			return Result;
		}

		/// <summary>
		/// Upper-cases, through UpperCharMap, the first character of the text and the first
		/// character after each SpaceChars character, and leaves the rest unchanged: "hELLO world"
		/// becomes "HELLO World". SpaceChars includes punctuation, so "o'neil" becomes "O'Neil".
		/// Digits are not separators, so "1st" stays as is.
		/// </summary>
		public static string ProperCaseString(string Value)
		{
			string Result;
			int i, L;
			bool NewWord;
			StringBuilder Str = new StringBuilder(Value);
			try {
				NewWord = true;
				L = Str.Length - 1;
				i = 0;
				if (i <= L)
				{
					do {
						if (SpaceChars.CharInSet(Str[i]))
						{
							NewWord = true;
						}
						else if (NewWord)
						{
							Str[i] = UpperCharMap[(int)Str[i]];
							NewWord = false;
						}
						i ++;
					} while (!(i == L + 1));
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Puts Separator before Value only when TargetValue already holds text, so repeated calls
		/// build "a.b.c" with no leading separator. An empty Value still adds the separator.
		/// </summary>
		public static void AppendString(string Value, StringBuilder TargetValue, string Separator)
		{
			if (TargetValue.Length != 0)
			{
				TargetValue.Append(Separator);
			}
			TargetValue.Append(Value);
		}

		/// <summary>
		/// Replaces every occurrence through Regex.Replace with the old pattern escaped, so
		/// OldPattern is literal. NewPattern is a .NET replacement string, in which '$' starts a
		/// substitution such as $0 while backslashes are literal.
		/// </summary>
		public static string ReplaceString(string Value, string OldPattern, string NewPattern, bool CaseInsensitive = false)
		{
			string Result;
			if (CaseInsensitive)
			{
				Result = System.Text.RegularExpressions.Regex.Replace(Value, System.Text.RegularExpressions.Regex.Escape(OldPattern), NewPattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
			}
			else
			{
				Result = System.Text.RegularExpressions.Regex.Replace(Value, System.Text.RegularExpressions.Regex.Escape(OldPattern), NewPattern, System.Text.RegularExpressions.RegexOptions.None);
			}
			return Result;
		}

		/// <summary>
		/// Word supplies only the number of characters to remove at the 1-based StartPos; its text
		/// is not compared with Value.
		/// </summary>
		public static string ReplaceWord(string Value, string Word, int StartPos, string NewWord)
		{
			string Result;
			StringBuilder Str = new StringBuilder(Value);
			try {
				Str.Remove(StartPos - 1, StringLength(Word));
				Str.Insert(StartPos - 1, NewWord);
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Substitutes the Arguments in order for each %s or %S and leaves other % sequences alone.
		/// The cursor skips over each inserted argument, so a %s inside an argument is not
		/// expanded. Arguments must hold at least as many entries as there are markers.
		/// </summary>
		public static string FormatString(string FormatValue, params string[] Arguments)
		{
			string Result;
			int i, CurArg;
			StringBuilder Str = new StringBuilder(FormatValue);
			try {
				i = 0;
				CurArg = 0;
				while (i < Str.Length)
				{
					if ((Str[i] == '%') && (i + 1 < Str.Length) && FormatChars.CharInSet(Str[i + 1]))
					{
						Str.Remove(i, 2);
						Str.Insert(i, Arguments[CurArg]);
						i = i + StringLength(Arguments[CurArg]);
						CurArg ++;
					}
					else
					  i ++;
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Doubles each OuterQuoteChar without adding outer quotes, so a'b becomes a''b;
		/// ConvertQuotes reverses it.
		/// </summary>
		public static string ExpandQuotes(char OuterQuoteChar, string Value)
		{
			string Result;
			int i;
			StringBuilder Str = new StringBuilder(Value);
			try {
				i = 0;
				while (i < Str.Length)
				{
					if (Str[i] == OuterQuoteChar)
					{
						Str.Insert(i + 1, OuterQuoteChar);
						i = i + 2;
					}
					else
					  i ++;
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Collapses each doubled OuterQuoteChar to one. It scans from the end and steps over the
		/// pair it just merged, so four quotes in a row give two.
		/// </summary>
		public static string ConvertQuotes(char OuterQuoteChar, string Value)
		{
			string Result;
			int i;
			StringBuilder Str = new StringBuilder(Value);
			try {
				for (i = Str.Length - 1; i >= 1; i--)
				{
					if ((Str[i] == OuterQuoteChar) && (Str[i - 1] == OuterQuoteChar))
					{
						Str.Remove(i, 1);
						i --;
					}
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Wraps Value in single quotes with embedded quotes doubled. Control codes other than LF
		/// (10) and CR (13) are written as a '+#code+' concatenation, so a, tab, b gives
		/// 'a'+#9+'b'. A null or empty Value gives ''.
		/// </summary>
		public static string ConvertToLiteral(string Value)
		{
			string Result;
			int i, L;
			char C;
			StringBuilder Str = new StringBuilder();
			try {
				Str.Append('\'');
				L = Value?.Length ?? 0;
				for (i = 1; i <= L; i++)
				{
					C = Value[i - 1];
					if ((C < 10) || ((C >= 11) && (C <= 12)) || ((C >= 14) && (C <= 31)))
					{
						Str.Append('\'');
						Str.Append("+#");
						Str.Append(IntToString((int) C));
						Str.Append('+');
						Str.Append('\'');
					}
					else if (C == '\'')
					{
						Str.Append('\'');
						Str.Append('\'');
					}
					else
					  Str.Append(C);
				}
				Str.Append('\'');
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Doubles each backslash. Backslashes are literal in a Regex replacement string, so the
		/// replacement "\\\\" inserts exactly two.
		/// </summary>
		public static string EscapeBackslash(string Value)
		{
			string Result = ReplaceString(Value, "\\", "\\\\", false);
			return Result;
		}

		/// <summary>
		/// Drops each EscapeChar and keeps the character after it literally, scanning backward from
		/// the end. With '\' as EscapeChar, a\b gives ab and \\ gives a single \. An EscapeChar in
		/// the last position is kept, because only characters that have a successor are tested.
		/// </summary>
		public static string UnEscape(string Value, char EscapeChar)
		{
			string Result;
			int i;
			StringBuilder Str = new StringBuilder(Value);
			try {
				i = Str.Length - 1;
				while (i >= 1)
				{
					if (Str[i - 1] == EscapeChar)
					{
						i --;
						Str.Remove(i, 1);
						i --;
					}
					else
					  i --;
				}
				Result = Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Left-pads with PadChar up to Padding characters, or cuts Value to its first Padding
		/// characters when it is already that long or longer: "7" with 3 and '0' gives "007", and
		/// "12345" with 3 gives "123".
		/// </summary>
		public static string PadL(string Value, int Padding, char PadChar)
		{
			string Result;
			int i, J;
			StringBuilder Temp = new StringBuilder(Value);
			try {
				if (Temp.Length < Padding)
				{
					i = Padding - Temp.Length;
					for (J = 1; J <= i; J++)
					{
						Temp.Insert(0, PadChar);
					}
				}
				else
				  Temp.Length = Padding;
				Result = Temp.ToString();
			}
			finally {
				object TempTemp = Temp;
				edbcommon.FreeAndNil(ref TempTemp);
				Temp = TempTemp as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Right-pads with PadChar up to Padding characters, or cuts Value to its first Padding
		/// characters. Growing Length appends null characters, which the loop then overwrites from
		/// the end back to the old length; "ab" padded to 5 fills indexes 4, 3 and 2.
		/// </summary>
		public static string PadR(string Value, int Padding, char PadChar)
		{
			string Result;
			int i, J, L;
			StringBuilder Temp = new StringBuilder(Value);
			try {
				if (Temp.Length < Padding)
				{
					i = Padding - Temp.Length;
					Temp.Length = Padding;
					L = Temp.Length - 1;
					J = Padding - i;
					if (J <= L)
					{
						J -= 1;
						do {
							Temp[L] = PadChar;
							L --;
						} while (!(L == J));
					}
				}
				else
				  Temp.Length = Padding;
				Result = Temp.ToString();
			}
			finally {
				object TempTemp = Temp;
				edbcommon.FreeAndNil(ref TempTemp);
				Temp = TempTemp as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Left-pads with '0' up to Padding characters but never shortens, so "12345" with 2 stays
		/// whole.
		/// </summary>
		public static string PadInteger(string Value, int Padding)
		{
			string Result;
			int i, J;
			StringBuilder Temp = new StringBuilder(Value);
			try {
				if (Temp.Length < Padding)
				{
					i = Padding - Temp.Length;
					for (J = 1; J <= i; J++)
					{
						Temp.Insert(0, '0');
					}
				}
				Result = Temp.ToString();
			}
			finally {
				object TempTemp = Temp;
				edbcommon.FreeAndNil(ref TempTemp);
				Temp = TempTemp as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Appends zeros so that at least Padding digits follow the last DecimalChar, adding
		/// DecimalChar when there is none. For "12.5" with 3, RPos finds the dot at 3, so 4 - 3 = 1
		/// digit is present and 2 zeros are added, giving "12.500"; "12" gives "12.000". Extra
		/// digits are kept and never rounded.
		/// </summary>
		public static string PadDecimal(string Value, int Padding, string DecimalChar = ".")
		{
			string Result;
			int i, J, iPos;
			StringBuilder Temp = new StringBuilder();
			try {
				Temp.Append(Value);
				iPos = RPos(DecimalChar, Value);
				if (iPos == 0)
				{
					Temp.Append(DecimalChar);
					J = Padding;
				}
				else
				  J = Padding - ((Value?.Length ?? 0) - iPos);
				for (i = 1; i <= J; i++)
				{
					Temp.Append('0');
				}
				Result = Temp.ToString();
			}
			finally {
				object TempTemp = Temp;
				edbcommon.FreeAndNil(ref TempTemp);
				Temp = TempTemp as StringBuilder;
			}
			return Result;
		}

		public static string RCopy(string Value, int Count)
		{
			string Result = DelphiSystem.Copy(Value, (Value?.Length ?? 0) - Count + 1, Count);
			return Result;
		}

		/// <summary>
		/// Returns the 1-based start of the last occurrence of SearchFor, found by testing each
		/// position from the end, or 0 when it is absent or Value is empty. RPos(".", "a.b.c") is
		/// 4.
		/// </summary>
		public static int RPos(string SearchFor, string Value)
		{
			int Result = Value?.Length ?? 0;
			while ((Result >= 1) && (DelphiSystem.Copy(Value, Result, SearchFor?.Length ?? 0) != SearchFor))
			  Result --;
			return Result;
		}

		/// <summary>
		/// Drops leading TrimChar characters. A Value made only of TrimChar, or an empty one, gives
		/// "". The loop stops before the last character, which is tested afterwards.
		/// </summary>
		public static string LTrimString(string Value, char TrimChar = ' ')
		{
			string Result;
			int i;
			Result = "";
			if ((Value?.Length ?? 0) > 0)
			{
				i = 1;
				while ((i < (Value?.Length ?? 0)) && (Value[i - 1] == TrimChar))
				  i ++;
				if (Value[i - 1] != TrimChar)
				  Result = DelphiSystem.Copy(Value, i, Value?.Length ?? 0);
			}
			return Result;
		}

		/// <summary>
		/// Drops leading whole copies of TrimString, so with CRLF "\r\n\r\nab" gives "ab", but a
		/// lone "\n" at the start stays.
		/// </summary>
		public static string LTrimString(string Value, string TrimString)
		{
			string Result;
			int i;
			Result = "";
			if ((Value?.Length ?? 0) > 0)
			{
				i = 1;
				while ((i < (Value?.Length ?? 0)) && (DelphiSystem.Copy(Value, i, TrimString?.Length ?? 0) == TrimString))
				  i += TrimString?.Length ?? 0;
				if (DelphiSystem.Copy(Value, i, TrimString?.Length ?? 0) != TrimString)
				  Result = DelphiSystem.Copy(Value, i, Value?.Length ?? 0);
			}
			return Result;
		}

		/// <summary>
		/// Mirror of LTrimString for the end: trailing TrimChar characters are dropped, and a Value
		/// made only of them gives "".
		/// </summary>
		public static string RTrimString(string Value, char TrimChar = ' ')
		{
			string Result;
			int i;
			Result = "";
			if ((Value?.Length ?? 0) > 0)
			{
				i = Value?.Length ?? 0;
				while ((i > 1) && (Value[i - 1] == TrimChar))
				  i --;
				if (Value[i - 1] != TrimChar)
				  Result = DelphiSystem.Copy(Value, 1, i);
			}
			return Result;
		}

		/// <summary>
		/// Drops trailing whole copies of TrimString, and text not ending in one is returned
		/// unchanged. For "ab\r\n\r\n" with CRLF, i starts at 5 and steps to 3 and then to 1, where
		/// "ab" does not match. The result is the first 1 + 2 - 1 = 2 characters, "ab".
		/// </summary>
		public static string RTrimString(string Value, string TrimString)
		{
			string Result;
			int i;
			Result = "";
			if ((Value?.Length ?? 0) > 0)
			{
				i = (Value?.Length ?? 0) - (TrimString?.Length ?? 0) + 1;
				if (DelphiSystem.Copy(Value, i, TrimString?.Length ?? 0) == TrimString)
				{
					while ((i > 1) && (DelphiSystem.Copy(Value, i, TrimString?.Length ?? 0) == TrimString))
					  i -= TrimString?.Length ?? 0;
					if (DelphiSystem.Copy(Value, i, TrimString?.Length ?? 0) != TrimString)
					  Result = DelphiSystem.Copy(Value, 1, i + (TrimString?.Length ?? 0) - 1);
				}
				else
				  Result = Value;
			}
			return Result;
		}

		public static string AllTrimString(string Value, char TrimChar = ' ')
		{
			string Result = RTrimString(LTrimString(Value, TrimChar), TrimChar);
			return Result;
		}

		public static string AllTrimString(string Value, string TrimString)
		{
			string Result = RTrimString(LTrimString(Value, TrimString), TrimString);
			return Result;
		}

		/// <summary>
		/// Trims spaces and then whole CR LF pairs from both ends, one pass each. Spaces that are
		/// exposed by removing a line break stay, so " \r\n x" ends as " x".
		/// </summary>
		public static string TrimString(string Value)
		{
			string Result = AllTrimString(AllTrimString(Value, ' '), CRLF);
			return Result;
		}

		/// <summary>
		/// Strips leading '0' characters but always keeps the last character, so "007" gives "7",
		/// "000" gives "0" and "" stays "". Signs are not examined, so "-05" is returned unchanged.
		/// </summary>
		public static string TrimInteger(string Value)
		{
			string Result;
			int i;
			i = 1;
			while ((i < (Value?.Length ?? 0)) && (Value[i - 1] == '0'))
			  i ++;
			Result = DelphiSystem.Copy(Value, i, Value?.Length ?? 0);
			return Result;
		}

		/// <summary>
		/// Concatenates NumOfCopies copies of Value after reserving the full size; zero copies give
		/// "".
		/// </summary>
		public static string Replicate(string Value, int NumOfCopies)
		{
			string Result;
			int i, L;
			StringBuilder Temp = new StringBuilder();
			try {
				Temp.Capacity = NumOfCopies * (Value?.Length ?? 0);
				L = NumOfCopies;
				for (i = 1; i <= L; i++)
				{
					Temp.Append(Value);
				}
				Result = Temp.ToString();
			}
			finally {
				object TempTemp = Temp;
				edbcommon.FreeAndNil(ref TempTemp);
				Temp = TempTemp as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Copies Value and inserts BreakStr whenever the column reaches LineLength. The break goes
		/// at the most recent character from BreakChars on the current line, and BreakStr replaces
		/// that character. A CR or LF in Value resets the column. For "aaa bbb" with BreakChars "
		/// ", BreakStr "\n" and LineLength 5, the space at 4 is remembered. At the 'b' at 6 the
		/// column is 5, so the space is swapped for the break, the column restarts at 6 - 4 = 2,
		/// and the result is "aaa\nbbb".
		/// </summary>
		public static string WrapString(string Value, string BreakStr, string BreakChars, int LineLength, bool ForceBreak = false)
		{
			int CurCol, LastChar, LastCharIndex;
			string Result;
			int i, L;
			StringBuilder LStringBuilder = new StringBuilder();
			try {
				CurCol = 0;
				LastChar = 0;
				LastCharIndex = 0;
				L = Value?.Length ?? 0;
				for (i = 1; i <= L; i++)
				{
					if (LineFeedChars.CharInSet(Value[i - 1]))
					{
						CurCol = 0;
					}
					else if (StringPos(Value[i - 1].ToString(), BreakChars) > 0)
					{
						// LastCharIndex is where this break character will sit in the output; it
						// is recorded before the character is appended.
						LastChar = i;
						LastCharIndex = LStringBuilder.Length;
					}
					if ((CurCol >= LineLength) && ((LastChar > 0) | ForceBreak))
					{
						// A break character earlier on the line: append the current character, cut
						// the break character out, and insert BreakStr in its place.
						if ((LastChar > 0) && (LastChar != i))
						{
							LStringBuilder.Append(Value[i - 1]);
							LStringBuilder.Remove(LastCharIndex, 1);
						}
						else if (ForceBreak)
						{
							// Reached when no break character is pending, or when the current
							// character is itself the break character. With ForceBreak the current
							// character is kept and BreakStr follows it; without ForceBreak and
							// with no break character, the line simply runs on.
							LastChar = i;
							LStringBuilder.Append(Value[i - 1]);
							LastCharIndex = LStringBuilder.Length;
						}
						// When the current character is the break character and ForceBreak is off,
						// nothing was appended, so BreakStr takes that character's place at the
						// end.
						LStringBuilder.Insert(LastCharIndex, BreakStr);
						CurCol = i - LastChar;
						LastChar = 0;
					}
					else
					{
						LStringBuilder.Append(Value[i - 1]);
					}
					CurCol ++;
				}
				Result = LStringBuilder.ToString();
			}
			finally {
				object TempLStringBuilder = LStringBuilder;
				edbcommon.FreeAndNil(ref TempLStringBuilder);
				LStringBuilder = TempLStringBuilder as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Counts non-overlapping occurrences by searching again after each match: "aa" occurs
		/// twice in "aaaa" and once in "aaa".
		/// </summary>
		public static int Occurs(string SearchFor, string Value)
		{
			int Result;
			int t;
			string TempValue;
			Result = 0;
			TempValue = Value;
			t = StringPos(SearchFor, TempValue);
			if (t != 0)
			{
				do {
					Result += 1;
					TempValue = DelphiSystem.Copy(TempValue, t + (SearchFor?.Length ?? 0), TempValue?.Length ?? 0);
					t = StringPos(SearchFor, TempValue);
				} while (!(t == 0));
			}
			return Result;
		}

		/// <summary>
		/// Cuts Value at the first Separator, returning the text before it and leaving the text
		/// after it in Value. Without a separator, the whole Value is returned and Value becomes
		/// "". With "-", "a-b-c" returns "a" and leaves "b-c". The date, time and interval parsers
		/// call it repeatedly to walk through their fields.
		/// </summary>
		public static string Extract(ref string Value, string Separator)
		{
			string Result;
			int J;
			J = StringPos(Separator, Value);
			if (J > 0)
			{
				Result = DelphiSystem.Copy(Value, 1, J - 1);
				Value = DelphiSystem.Copy(Value, J + (Separator?.Length ?? 0), Value?.Length ?? 0);
			}
			else
			{
				Result = Value;
				Value = "";
			}
			return Result;
		}

		/// <summary>
		/// Like Extract, but cuts at the last Separator and returns the part after it: "a.b.c"
		/// returns "c" and leaves "a.b".
		/// </summary>
		public static string RExtract(ref string Value, string Separator)
		{
			string Result;
			int J;
			J = RPos(Separator, Value);
			if (J > 0)
			{
				Result = DelphiSystem.Copy(Value, J + (Separator?.Length ?? 0), Value?.Length ?? 0);
				Value = DelphiSystem.Copy(Value, 1, J - 1);
			}
			else
			{
				Result = Value;
				Value = "";
			}
			return Result;
		}

		/// <summary>
		/// True when any character has a code above 32; null and "" give false.
		/// </summary>
		public static bool ContainsNonWhiteSpace(string Value)
		{
			bool Result;
			int i;
			i = 1;
			while ((i <= (Value?.Length ?? 0)) && (Value[i - 1] <= 32))
			  i ++;
			Result = i <= (Value?.Length ?? 0);
			return Result;
		}

		/// <summary>
		/// Counts the LF characters plus one, so "" gives 1 and a text ending in a line break
		/// counts an empty last line.
		/// </summary>
		public static int NumLines(string Value)
		{
			int Result;
			int i, L;
			Result = 1;
			L = Value?.Length ?? 0;
			for (i = 1; i <= L; i++)
			{
				if (Value[i - 1] == '\n')
				  Result ++;
			}
			return Result;
		}

		/// <summary>
		/// Returns the next alphanumeric word after the 1-based CurPos and moves CurPos past it,
		/// skipping whitespace, comments, quoted strings and punctuation; it returns "" at the end
		/// of the text. SQLStatementType reads its keywords with it.
		/// </summary>
		public static string NextSQLKeyword(string SQLText, ref int CurPos)
		{
			string Result;
			Result = ParseSQL(SQLText, ref CurPos, null, null, false, ';', false, true, false);
			return Result;
		}

		/// <summary>
		/// Token mode of ParseSQL. Whitespace and comments before the token are skipped, and the
		/// scan ends after a word, after a quoted string, which is returned with its quotes, or
		/// after a single punctuation character.
		/// </summary>
		public static string NextSQLToken(string SQLText, ref int CurPos)
		{
			string Result;
			Result = ParseSQL(SQLText, ref CurPos, null, null, false, ';', false, false, true);
			return Result;
		}

		/// <summary>
		/// Returns the text up to the next StatementTerminator outside quotes and comments, keeping
		/// comments, whitespace and :name parameters as written. CurPos moves past the terminator,
		/// which is not included in the result.
		/// </summary>
		public static string NextSQLStatement(string SQLText, ref int CurPos, char StatementTerminator = ';')
		{
			string Result;
			Result = ParseSQL(SQLText, ref CurPos, null, null, true, StatementTerminator, false, false, false);
			return Result;
		}

		/// <summary>
		/// Classifies a statement from its first one to three keywords, compared without regard to
		/// case, and returns the matching STMT_* code. Anything unrecognized, including a known
		/// first word followed by an unknown second, gives 0. For example, "CREATE TEXT INDEX"
		/// gives 18, "CREATE TEMPORARY" counts as a table (14), and "DELETE FILE" gives 88 instead
		/// of 4.
		/// </summary>
		public static int SQLStatementType(string SQLText)
		{
			int Result = 0;
			string Keyword;
			int CurPos;
			CurPos = 1;
			Keyword = NextSQLKeyword(SQLText, ref CurPos);
			if (SameString(Keyword, "SELECT"))
			{
				Result = 1;
			}
			else if (SameString(Keyword, "INSERT"))
			{
				Result = 2;
			}
			else if (SameString(Keyword, "UPDATE"))
			{
				Result = 3;
			}
			else if (SameString(Keyword, "DELETE"))
			{
				Result = 4;
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "FILE"))
				  Result = 88;
			}
			else if (SameString(Keyword, "CREATE"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "DATABASE"))
				{
					Result = 5;
				}
				else if (SameString(Keyword, "USER"))
				{
					Result = 6;
				}
				else if (SameString(Keyword, "ROLE"))
				{
					Result = 7;
				}
				else if (SameString(Keyword, "JOB"))
				{
					Result = 8;
				}
				else if (SameString(Keyword, "STORE"))
				{
					Result = 9;
				}
				else if (SameString(Keyword, "MODULE"))
				{
					Result = 10;
				}
				else if (SameString(Keyword, "TEXT"))
				{
					Keyword = NextSQLKeyword(SQLText, ref CurPos);
					if (SameString(Keyword, "INDEX"))
					  Result = 18;
					else if (SameString(Keyword, "FILTER"))
					  Result = 11;
				}
				else if (SameString(Keyword, "WORD"))
				{
					Result = 12;
				}
				else if (SameString(Keyword, "MIGRATOR"))
				{
					Result = 13;
				}
				else if (SameString(Keyword, "TABLE") || SameString(Keyword, "TEMPORARY"))
				{
					Result = 14;
				}
				else if (SameString(Keyword, "VIEW"))
				{
					Result = 15;
				}
				else if (SameString(Keyword, "INDEX"))
				{
					Result = 16;
				}
				else if (SameString(Keyword, "TRIGGER"))
				{
					Result = 17;
				}
				else if (SameString(Keyword, "FUNCTION"))
				{
					Result = 19;
				}
				else if (SameString(Keyword, "PROCEDURE"))
				{
					Result = 20;
				}
			}
			else if (SameString(Keyword, "DROP"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "DATABASE"))
				{
					Result = 21;
				}
				else if (SameString(Keyword, "USER"))
				{
					Result = 22;
				}
				else if (SameString(Keyword, "ROLE"))
				{
					Result = 23;
				}
				else if (SameString(Keyword, "JOB"))
				{
					Result = 24;
				}
				else if (SameString(Keyword, "STORE"))
				{
					Result = 25;
				}
				else if (SameString(Keyword, "MODULE"))
				{
					Result = 26;
				}
				else if (SameString(Keyword, "TEXT"))
				{
					// After DROP, ALTER and RENAME, the word TEXT decides the code without a third
					// keyword being read, whereas CREATE TEXT needs INDEX or FILTER.
					Result = 27;
				}
				else if (SameString(Keyword, "WORD"))
				{
					Result = 28;
				}
				else if (SameString(Keyword, "MIGRATOR"))
				{
					Result = 29;
				}
				else if (SameString(Keyword, "TABLE"))
				{
					Result = 30;
				}
				else if (SameString(Keyword, "VIEW"))
				{
					Result = 31;
				}
				else if (SameString(Keyword, "INDEX"))
				{
					Result = 32;
				}
				else if (SameString(Keyword, "TRIGGER"))
				{
					Result = 33;
				}
				else if (SameString(Keyword, "FUNCTION"))
				{
					Result = 34;
				}
				else if (SameString(Keyword, "PROCEDURE"))
				{
					Result = 35;
				}
			}
			else if (SameString(Keyword, "ALTER"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "DATABASE"))
				{
					Result = 36;
				}
				else if (SameString(Keyword, "USER"))
				{
					Result = 37;
				}
				else if (SameString(Keyword, "ROLE"))
				{
					Result = 38;
				}
				else if (SameString(Keyword, "JOB"))
				{
					Result = 39;
				}
				else if (SameString(Keyword, "STORE"))
				{
					Result = 40;
				}
				else if (SameString(Keyword, "MODULE"))
				{
					Result = 41;
				}
				else if (SameString(Keyword, "TEXT"))
				{
					Result = 42;
				}
				else if (SameString(Keyword, "WORD"))
				{
					Result = 43;
				}
				else if (SameString(Keyword, "MIGRATOR"))
				{
					Result = 44;
				}
				else if (SameString(Keyword, "TABLE"))
				{
					Result = 45;
				}
				else if (SameString(Keyword, "VIEW"))
				{
					Result = 46;
				}
				else if (SameString(Keyword, "INDEX"))
				{
					Result = 47;
				}
				else if (SameString(Keyword, "TRIGGER"))
				{
					Result = 48;
				}
				else if (SameString(Keyword, "FUNCTION"))
				{
					Result = 49;
				}
				else if (SameString(Keyword, "PROCEDURE"))
				{
					Result = 50;
				}
			}
			else if (SameString(Keyword, "RENAME"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "DATABASE"))
				{
					Result = 51;
				}
				else if (SameString(Keyword, "USER"))
				{
					Result = 52;
				}
				else if (SameString(Keyword, "ROLE"))
				{
					Result = 53;
				}
				else if (SameString(Keyword, "JOB"))
				{
					Result = 54;
				}
				else if (SameString(Keyword, "STORE"))
				{
					Result = 55;
				}
				else if (SameString(Keyword, "MODULE"))
				{
					Result = 56;
				}
				else if (SameString(Keyword, "TEXT"))
				{
					Result = 57;
				}
				else if (SameString(Keyword, "WORD"))
				{
					Result = 58;
				}
				else if (SameString(Keyword, "MIGRATOR"))
				{
					Result = 59;
				}
				else if (SameString(Keyword, "TABLE"))
				{
					Result = 60;
				}
				else if (SameString(Keyword, "VIEW"))
				{
					Result = 61;
				}
				else if (SameString(Keyword, "INDEX"))
				{
					Result = 62;
				}
				else if (SameString(Keyword, "TRIGGER"))
				{
					Result = 63;
				}
				else if (SameString(Keyword, "FUNCTION"))
				{
					Result = 64;
				}
				else if (SameString(Keyword, "PROCEDURE"))
				{
					Result = 65;
				}
				else if (SameString(Keyword, "FILE"))
				{
					Result = 87;
				}
			}
			else if (SameString(Keyword, "GRANT"))
			{
				Result = 66;
			}
			else if (SameString(Keyword, "REVOKE"))
			{
				Result = 67;
			}
			else if (SameString(Keyword, "REPAIR"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "TABLE"))
				{
					Result = 68;
				}
			}
			else if (SameString(Keyword, "VERIFY"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "TABLE"))
				{
					Result = 69;
				}
			}
			else if (SameString(Keyword, "OPTIMIZE"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "TABLE"))
				{
					Result = 70;
				}
			}
			else if (SameString(Keyword, "EMPTY"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "TABLE"))
				{
					Result = 71;
				}
			}
			else if (SameString(Keyword, "EXPORT"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "TABLE"))
				{
					Result = 72;
				}
			}
			else if (SameString(Keyword, "IMPORT"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "TABLE"))
				{
					Result = 73;
				}
			}
			else if (SameString(Keyword, "SET"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "BACKUPS"))
				{
					Result = 74;
				}
				else if (SameString(Keyword, "UPDATES"))
				{
					Result = 77;
				}
				else if (SameString(Keyword, "FILES"))
				{
					Result = 85;
				}
				else if (SameString(Keyword, "INFORMATION"))
				{
					Result = 89;
				}
			}
			else if (SameString(Keyword, "BACKUP"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "DATABASE"))
				{
					Result = 75;
				}
			}
			else if (SameString(Keyword, "RESTORE"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "DATABASE"))
				{
					Result = 76;
				}
			}
			else if (SameString(Keyword, "SAVE"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "UPDATES"))
				{
					Result = 78;
				}
			}
			else if (SameString(Keyword, "LOAD"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "UPDATES"))
				{
					Result = 79;
				}
			}
			else if (SameString(Keyword, "PUBLISH"))
			{
				Result = 80;
			}
			else if (SameString(Keyword, "UNPUBLISH"))
			{
				Result = 81;
			}
			else if (SameString(Keyword, "MIGRATE"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "DATABASE"))
				{
					Result = 82;
				}
			}
			else if (SameString(Keyword, "COMPARE"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "DATABASE"))
				{
					Result = 90;
				}
			}
			else if (SameString(Keyword, "DISCONNECT"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "SERVER"))
				{
					Keyword = NextSQLKeyword(SQLText, ref CurPos);
					if (SameString(Keyword, "SESSION"))
					  Result = 83;
				}
			}
			else if (SameString(Keyword, "REMOVE"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "SERVER"))
				{
					Keyword = NextSQLKeyword(SQLText, ref CurPos);
					if (SameString(Keyword, "SESSION"))
					  Result = 84;
				}
			}
			else if (SameString(Keyword, "COPY"))
			{
				Keyword = NextSQLKeyword(SQLText, ref CurPos);
				if (SameString(Keyword, "FILE"))
				  Result = 86;
			}
			else if (SameString(Keyword, "SCRIPT"))
			{
				Result = 91;
			}
			else if (SameString(Keyword, "CALL"))
			{
				Result = 92;
			}
			return Result;
		}

		/// <summary>
		/// Moves CurPos forward by one character, or by two for a CR LF pair, and appends what it
		/// passes over when AppendChars is set. In keyword or token mode, line breaks are never
		/// appended, and other characters only when InSymbol or InToken marks them as part of the
		/// result. In the other modes everything passed over is appended.
		/// </summary>
		internal static void NextSQLChar(ref int CurPos, ref TEDBParseSQLState State, bool AppendChars = true, bool InSymbol = false, bool InToken = false)
		{
			char c;
			c = State.SQLText[CurPos - 1];
			switch (c)
			{
				case '\n' :
					if (! (State.NextSymbol || State.NextToken))
					{
						if (AppendChars)
						  State.TempStringBuilder.Append(State.SQLText[CurPos - 1]);
					}
					CurPos = CurPos + 1;
					break;
				case '\r' :
					if ((! (State.NextSymbol || State.NextToken)) && AppendChars)
					  State.TempStringBuilder.Append(State.SQLText[CurPos - 1]);
					CurPos = CurPos + 1;
					// A CR directly followed by an LF is passed over in the same call, and both
					// are appended under the same rule.
					if ((CurPos <= State.TempLength) && (State.SQLText[CurPos - 1] == '\n'))
					{
						if ((! (State.NextSymbol || State.NextToken)) && AppendChars)
						  State.TempStringBuilder.Append(State.SQLText[CurPos - 1]);
						CurPos = CurPos + 1;
					}
					break;
				default :
					if ((! (State.NextSymbol || State.NextToken)) || (InSymbol || InToken))
					{
						if (AppendChars)
						  State.TempStringBuilder.Append(State.SQLText[CurPos - 1]);
					}
					CurPos = CurPos + 1;
					break;
			}
		}

		/// <summary>
		/// Steps over codes 0 to 32, which include space and the controls; NextSQLChar decides
		/// whether they reach the output.
		/// </summary>
		internal static void SkipNonPrintable(ref TEDBParseSQLState State, ref int CurPos)
		{
			while ((CurPos <= State.TempLength) && NonPrintableChars.CharInSet(State.SQLText[CurPos - 1]))
			  NextSQLChar(ref CurPos, ref State, true, false, false);
		}

		internal static void SkipComments(ref int CurPos, ref TEDBParseSQLState State)
		{
			for (;;)
			{
				SkipNonPrintable(ref State, ref CurPos);
				if ((CurPos <= State.TempLength) && (State.SQLText[CurPos - 1] == '-') && ((CurPos + 1 <= State.TempLength) && (State.SQLText[CurPos + 1 - 1] == '-')))
				{
					if (! (State.NextSymbol || State.NextToken))
					{
						State.TempStringBuilder.Append(State.SQLText[CurPos - 1]);
						State.TempStringBuilder.Append(State.SQLText[CurPos + 1 - 1]);
					}
					CurPos = CurPos + 2;
					while ((CurPos <= State.TempLength) && ! LineFeedChars.CharInSet(State.SQLText[CurPos - 1]))
					{
						if (! (State.NextSymbol || State.NextToken))
						{
							State.TempStringBuilder.Append(State.SQLText[CurPos - 1]);
						}
						CurPos = CurPos + 1;
					}
				}
				else if ((CurPos <= State.TempLength) && (State.SQLText[CurPos - 1] == '/') && ((CurPos + 1 <= State.TempLength) && (State.SQLText[CurPos + 1 - 1] == '*')))
				{
					if (! (State.NextSymbol || State.NextToken))
					{
						State.TempStringBuilder.Append(State.SQLText[CurPos - 1]);
						State.TempStringBuilder.Append(State.SQLText[CurPos + 1 - 1]);
					}
					CurPos = CurPos + 2;
					// Stops at a '*' followed by '/', or at a '*' that is the last character of
					// the text.
					while ((CurPos <= State.TempLength) && ((State.SQLText[CurPos - 1] != '*') || ((State.SQLText[CurPos - 1] == '*') && ((CurPos + 1 <= State.TempLength) && (State.SQLText[CurPos + 1 - 1] != '/')))))
					  NextSQLChar(ref CurPos, ref State, true, false, false);
					if ((CurPos <= State.TempLength) && (State.SQLText[CurPos - 1] == '*') && ((CurPos + 1 <= State.TempLength) && (State.SQLText[CurPos + 1 - 1] == '/')))
					{
						if (! (State.NextSymbol || State.NextToken))
						{
							State.TempStringBuilder.Append(State.SQLText[CurPos - 1]);
							State.TempStringBuilder.Append(State.SQLText[CurPos + 1 - 1]);
						}
						CurPos = CurPos + 2;
					}
				}
				else
				  break;
			}
		}

		/// <summary>
		/// Main loop behind ParseSQL; after comments it dispatches on the next character. Quoted
		/// strings are copied whole, doubled quotes included. :name parameters are handled as
		/// described below. With ConvertEscapes set, brace escapes such as {fn ...} or {d ...} lose
		/// their braces and keyword. Keyword mode returns after the first alphanumeric run, token
		/// mode after the first word, string or other character, and statement mode once it
		/// consumes the terminator.
		/// </summary>
		internal static void ScanSQL(ref TEDBParseSQLState State, ref int CurPos)
		{
			char C;
			while (CurPos <= State.TempLength)
			{
				SkipComments(ref CurPos, ref State);
				if (CurPos <= State.TempLength)
				{
					C = State.SQLText[CurPos - 1];
					switch (C)
					{
						case '"' :
						case '\'' :
							// A quote ends the string only when the next character is not the same
							// quote, so 'it''s' is read as one string.
							while (CurPos <= State.TempLength)
							{
								NextSQLChar(ref CurPos, ref State, true, false, State.NextToken);
								if ((CurPos <= State.TempLength) && (State.SQLText[CurPos - 1] == C))
								{
									NextSQLChar(ref CurPos, ref State, true, false, State.NextToken);
									if (CurPos <= State.TempLength)
									{
										if (State.SQLText[CurPos - 1] != C)
										  break;
									}
									else
									  break;
								}
							}
							if (State.NextToken)
							  return;
							break;
						// A parameter name is either a run of alphanumeric characters or, after
						// :", any text up to the next double quote. Outside statement mode, a
						// non-empty name is reported through ParamFoundEvent with ParameterData
						// and replaced by '?', so "WHERE id = :id" becomes "WHERE id = ?". In
						// statement mode, or when no name follows, ':' and the name are written
						// back.
						case ':' :
							CurPos = CurPos + 1;
							State.TempName = new StringBuilder("");
							try {
								C = State.SQLText[CurPos - 1];
								if (C == '"')
								{
									CurPos = CurPos + 1;
									while (CurPos <= State.TempLength)
									{
										if (State.SQLText[CurPos - 1] == C)
										{
											CurPos = CurPos + 1;
											break;
										}
										else
										  State.TempName.Append(State.SQLText[CurPos - 1]);
										CurPos = CurPos + 1;
									}
								}
								else
								{
									while (CurPos <= State.TempLength)
									{
										if (IsAlphaNumeric(State.SQLText[CurPos - 1]))
										  State.TempName.Append(State.SQLText[CurPos - 1]);
										else
										  break;
										CurPos = CurPos + 1;
									}
								}
								if (! State.NextStatement && State.TempName.Length != 0)
								{
									if (State.ParamFoundEvent != null)
									  State.ParamFoundEvent(State.TempName.ToString(), 1, State.ParameterData);
									State.TempStringBuilder.Append('?');
								}
								else
								  State.TempStringBuilder.Append(":" + State.TempName.ToString());
							}
							finally {
								object TempTempName = State.TempName;
								edbcommon.FreeAndNil(ref TempTempName);
								State.TempName = TempTempName as StringBuilder;
							}
							break;
						// With ConvertEscapes set, the '{' and the escape keyword after it are
						// dropped, the body is copied as normal text, and the matching '}' is
						// dropped further down. Keywords are tested without regard to case in the
						// order interval, escape, call, ts/oj/fn and d/t, so in the default mode
						// "{fn UCASE(x)}" becomes " UCASE(x)".
						case '{' :
							if (State.ConvertEscapes)
							{
								NextSQLChar(ref CurPos, ref State, false, false, false);
								SkipComments(ref CurPos, ref State);
								if (SameString(DelphiSystem.Copy(State.SQLText, CurPos, 8), "interval"))
								  CurPos = CurPos + 8;
								else if (SameString(DelphiSystem.Copy(State.SQLText, CurPos, 6), "escape"))
								  CurPos = CurPos + 6;
								else if (SameString(DelphiSystem.Copy(State.SQLText, CurPos, 4), "call"))
								{
									// For call, the text from "call" up to the '(' is copied, and
									// the parenthesized argument list is skipped without being
									// appended, so "{call p(1, 2)}" becomes "call p". A '}' before
									// any '(' stops the copy.
									while (CurPos <= State.TempLength)
									{
										char CallChar = State.SQLText[CurPos - 1];
										if (CallChar == '(')
										{
											while (CurPos <= State.TempLength)
											{
												if (State.SQLText[CurPos - 1] == ')')
												{
													NextSQLChar(ref CurPos, ref State, false, false, false);
													break;
												}
												else
												  NextSQLChar(ref CurPos, ref State, false, false, false);
											}
											break;
										}
										else if (CallChar == '}')
										  break;
										else
										  NextSQLChar(ref CurPos, ref State, true, false, false);
									}
								}
								else if (SameString(DelphiSystem.Copy(State.SQLText, CurPos, 2), "ts") || SameString(DelphiSystem.Copy(State.SQLText, CurPos, 2), "oj") || SameString(DelphiSystem.Copy(State.SQLText, CurPos, 2), "fn"))
								  CurPos = CurPos + 2;
								else if (SameString(DelphiSystem.Copy(State.SQLText, CurPos, 1), "d") || SameString(DelphiSystem.Copy(State.SQLText, CurPos, 1), "t"))
								  CurPos = CurPos + 1;
							}
							else
							  NextSQLChar(ref CurPos, ref State, true, false, false);
							break;
						case '}' :
							if (State.ConvertEscapes)
							  NextSQLChar(ref CurPos, ref State, false, false, false);
							else
							  NextSQLChar(ref CurPos, ref State, true, false, false);
							break;
						default :
							// The terminator ends the scan only in statement mode, where it is
							// consumed but not returned; in the other modes it is treated as
							// ordinary text.
							if (State.SQLText[CurPos - 1] == State.StatementTerminator)
							{
								if (State.NextStatement)
								{
									NextSQLChar(ref CurPos, ref State, false, false, false);
									return;
								}
								else
								  NextSQLChar(ref CurPos, ref State, true, false, false);
							}
							else if (IsAlphaNumeric(State.SQLText[CurPos - 1]))
							{
								// The whole alphanumeric run is appended. In keyword and token
								// modes InSymbol is passed, so the run is kept even though other
								// text is not.
								while ((CurPos <= State.TempLength) && IsAlphaNumeric(State.SQLText[CurPos - 1]))
								  NextSQLChar(ref CurPos, ref State, true, State.NextSymbol || State.NextToken, false);
								if (State.NextSymbol || State.NextToken)
								  return;
							}
							else
							{
								// Any other character is kept in statement mode and is returned on
								// its own in token mode; keyword mode drops it and scans on.
								NextSQLChar(ref CurPos, ref State, true, false, State.NextToken);
								if (State.NextToken)
								  return;
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Builds a TEDBParseSQLState from the arguments and runs ScanSQL from the 1-based CurPos,
		/// returning the text collected and leaving CurPos after it. NextStatement, NextSymbol and
		/// NextToken select the mode. With all three false, the rest of the text is rewritten:
		/// parameters become '?' and are reported, terminators are kept, and brace escapes are
		/// converted if ConvertEscapes is set.
		/// </summary>
		public static string ParseSQL(string SQLText, ref int CurPos, TEDBParamFoundEvent ParamFoundEvent, object ParameterData = null, bool NextStatement = false, char StatementTerminator = ';', bool ConvertEscapes = false, bool NextSymbol = false, bool NextToken = false)
		{
			string Result;
			TEDBParseSQLState State = default;
			State.NextToken = NextToken;
			State.NextSymbol = NextSymbol;
			State.ConvertEscapes = ConvertEscapes;
			State.StatementTerminator = StatementTerminator;
			State.NextStatement = NextStatement;
			State.ParameterData = ParameterData;
			State.ParamFoundEvent = ParamFoundEvent;
			State.SQLText = SQLText;
			State.TempStringBuilder = new StringBuilder();
			try {
				State.TempLength = State.SQLText?.Length ?? 0;
				State.TempStringBuilder.Capacity = State.TempLength;
				ScanSQL(ref State, ref CurPos);
				Result = State.TempStringBuilder.ToString();
			}
			finally {
				object TempTempStringBuilder = State.TempStringBuilder;
				edbcommon.FreeAndNil(ref TempTempStringBuilder);
				State.TempStringBuilder = TempTempStringBuilder as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Splits a collation name into a base name and four flags by removing the _CI, _AI, _KI
		/// and _WI markers, found anywhere in the name and in any case. "XYZ_CI_AI" gives the base
		/// "XYZ" with IgnoreCase and IgnoreAccent true and the other two flags false.
		/// </summary>
		public static void ParseCollation(string CollationName, ref string BaseCollationName, ref bool IgnoreCase, ref bool IgnoreAccent, ref bool IgnoreKana, ref bool IgnoreWidth)
		{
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

		/// <summary>
		/// Builds a dotted database.schema.table.column origin. With a database name, the schema is
		/// always written and falls back to DefaultSchemaName. Without one, the schema is written
		/// only when it differs, ignoring case, from the default. So ("", "S", "T", "C", "S") gives
		/// "T.C", and ("DB", "", "T", "C", "S") gives "DB.S.T.C".
		/// </summary>
		public static string BuildOrigin(string DatabaseName, string SchemaName, string TableName, string ColumnName, string DefaultSchemaName)
		{
			string Result;
			StringBuilder Origin = new StringBuilder();
			try {
				if (! string.IsNullOrEmpty(DatabaseName))
				{
					AppendString(DatabaseName, Origin, ".");
					if (! string.IsNullOrEmpty(SchemaName))
					  AppendString(SchemaName, Origin, ".");
					else
					  AppendString(DefaultSchemaName, Origin, ".");
				}
				else if (! string.IsNullOrEmpty(SchemaName) && ! SameString(SchemaName, DefaultSchemaName))
				  AppendString(SchemaName, Origin, ".");
				AppendString(TableName, Origin, ".");
				AppendString(ColumnName, Origin, ".");
				Result = Origin.ToString();
			}
			finally {
				object TempOrigin = Origin;
				edbcommon.FreeAndNil(ref TempOrigin);
				Origin = TempOrigin as StringBuilder;
			}
			return Result;
		}

		/// <summary>
		/// Reverse of BuildOrigin: splits at dots into at most four parts and right-aligns them, so
		/// the last part is always the column. "T.C" gives table T and column C, "S.T.C" adds
		/// schema S, and four parts fill all four outputs; empty text leaves all four empty.
		/// </summary>
		public static void ParseOrigin(string Value, ref string DatabaseName, ref string SchemaName, ref string TableName, ref string ColumnName)
		{
			int i;
			string TempStr = Value;
			DatabaseName = "";
			SchemaName = "";
			TableName = "";
			ColumnName = "";
			i = 0;
			while (! string.IsNullOrEmpty(TempStr) && (i <= 3))
			{
				switch (i)
				{
					case 0 :
						DatabaseName = Extract(ref TempStr, ".");
						break;
					case 1 :
						SchemaName = Extract(ref TempStr, ".");
						break;
					case 2 :
						TableName = Extract(ref TempStr, ".");
						break;
					case 3 :
						ColumnName = Extract(ref TempStr, ".");
						break;
				}
				i ++;
			}
			// i is the number of parts read. The parts were stored from DatabaseName onward and
			// are shifted here toward ColumnName.
			switch (i)
			{
				case 1 :
					ColumnName = DatabaseName;
					DatabaseName = "";
					SchemaName = "";
					TableName = "";
					break;
				case 2 :
					ColumnName = SchemaName;
					TableName = DatabaseName;
					DatabaseName = "";
					SchemaName = "";
					break;
				case 3 :
					ColumnName = TableName;
					TableName = SchemaName;
					SchemaName = DatabaseName;
					DatabaseName = "";
					break;
			}
		}

		/// <summary>
		/// SQL LIKE match of Value against Pattern under the given collation, where SingleWildcard
		/// stands for one character, MultipleWildcard for any run, and EscapeCharacter makes the
		/// next pattern character literal. Literal runs are compared as chunks through
		/// CompareStrings. Each attempt walks the pattern once. At a multiple wildcard it first
		/// tries matching nothing and records a retry in which that wildcard absorbs one more
		/// character, and a failed attempt restarts from the last retry recorded. An empty pattern
		/// matches nothing.
		/// </summary>
		public static bool LikeString(int Collation, string Value, string Pattern, char EscapeCharacter, char SingleWildcard = '_', char MultipleWildcard = '%')
		{
			int CurIndex;
			int KeyVal;
			int NextCurIndex;
			int NextKeyVal;
			int L_Value;
			int L_Pattern;
			int i, ChunkLength;
			bool Result = false;
			NextCurIndex = 1;
			L_Value = Value?.Length ?? 0;
			NextKeyVal = 1;
			L_Pattern = Pattern?.Length ?? 0;
			// For "abc" against "a%c", the first attempt matches "a", records the retry (3, 2) at
			// the '%', and fails comparing 'b' with 'c'. The retry lets '%' take 'b', then "c"
			// matches with both ends reached, so the result is true.
			while (! (Result) && ((NextCurIndex != 0) && (NextKeyVal != 0)))
			{
				CurIndex = NextCurIndex;
				KeyVal = NextKeyVal;
				NextCurIndex = 0;
				NextKeyVal = 0;
				if (KeyVal <= L_Pattern)
				{
					do {
						// A trailing multiple wildcard matches whatever is left, and one followed
						// by another is skipped, so a run such as %% acts as one.
						if (Pattern[KeyVal - 1] == MultipleWildcard)
						{
							if ((KeyVal == L_Pattern) || (Pattern[KeyVal + 1 - 1] == MultipleWildcard))
							{
								if (KeyVal == L_Pattern)
								{
									Result = true;
									break;
								}
								KeyVal ++;
								continue;
							}
						}
						// A single wildcard as the last pattern character succeeds only when
						// exactly one value character is left.
						if ((Pattern[KeyVal - 1] == SingleWildcard) && (CurIndex <= L_Value) && (KeyVal == L_Pattern))
						{
							if (CurIndex == L_Value)
							  Result = true;
							break;
						}
						// The value ran out while pattern characters remain, so this attempt
						// fails.
						if (CurIndex > L_Value)
						{
							Result = false;
							break;
						}
						if ((Pattern[KeyVal - 1] == EscapeCharacter) && (KeyVal < L_Pattern))
						{
							if (CompareStrings(Collation, Value[CurIndex - 1].ToString(), Pattern[KeyVal + 1 - 1].ToString(), 1, false) == 0)
							{
								CurIndex ++;
								KeyVal += 2;
								if ((CurIndex > L_Value) && (KeyVal > L_Pattern))
								  Result = true;
							}
							else
							{
								Result = false;
								break;
							}
						}
						else if (Pattern[KeyVal - 1] == MultipleWildcard)
						{
							// The wildcard is tried as empty first. The recorded retry resumes at
							// this same wildcard with one more value character consumed, and a
							// later wildcard overwrites the retry point.
							NextCurIndex = CurIndex + 1;
							NextKeyVal = KeyVal;
							KeyVal ++;
						}
						else if (Pattern[KeyVal - 1] == SingleWildcard)
						{
							CurIndex ++;
							KeyVal ++;
						}
						else
						{
							// Collects the literal run up to the next wildcard or escape
							// character. An escape character in the last pattern position counts
							// as a literal.
							i = KeyVal;
							ChunkLength = 0;
							while ((i <= L_Pattern) && ((Pattern[i - 1] != EscapeCharacter) || (i == L_Pattern)) && (Pattern[i - 1] != MultipleWildcard) && (Pattern[i - 1] != SingleWildcard))
							{
								i ++;
								ChunkLength ++;
							}
							// The chunk length serves as the partial length, so the collation's
							// case and accent flags apply to literal text too.
							if (CompareStrings(Collation, DelphiSystem.Copy(Value, CurIndex, ChunkLength), DelphiSystem.Copy(Pattern, KeyVal, ChunkLength), ChunkLength, false) == 0)
							{
								CurIndex += ChunkLength;
								KeyVal += ChunkLength;
								if ((CurIndex > L_Value) && (KeyVal > L_Pattern))
								  Result = true;
							}
							else
							{
								Result = false;
								break;
							}
						}
					} while (!(KeyVal > L_Pattern));
				}
			}
			return Result;
		}

		/// <summary>
		/// Simpler wildcard match with '*' as the only wildcard and a per-character ordinal
		/// comparison that is case-sensitive only when CaseSensitive is set. Backtracking works as
		/// in LikeString, through a retry point recorded at each '*'. EscapeCharacter makes the
		/// next pattern character literal, so with '\' the pattern a\* matches only "a*".
		/// </summary>
		public static bool MatchString(string Value, string Pattern, char EscapeCharacter, bool CaseSensitive)
		{
			int CurIndex;
			int KeyVal;
			int NextCurIndex;
			int NextKeyVal;
			int L_Value;
			int L_Pattern;
			bool FCompare;
			bool Result = false;
			NextCurIndex = 1;
			L_Value = Value?.Length ?? 0;
			NextKeyVal = 1;
			L_Pattern = Pattern?.Length ?? 0;
			while (! (Result) && ((NextCurIndex != 0) && (NextKeyVal != 0)))
			{
				CurIndex = NextCurIndex;
				KeyVal = NextKeyVal;
				NextCurIndex = 0;
				NextKeyVal = 0;
				if (KeyVal <= L_Pattern)
				{
					do {
						if (Pattern[KeyVal - 1] == '*')
						{
							if ((KeyVal == L_Pattern) || (Pattern[KeyVal + 1 - 1] == '*'))
							{
								if (KeyVal == L_Pattern)
								{
									Result = true;
									break;
								}
								KeyVal ++;
								continue;
							}
						}
						// The value ran out while pattern remains, so this attempt fails.
						if (CurIndex > L_Value)
						{
							if (KeyVal <= L_Pattern)
							  Result = false;
							else
							  Result = true;
							break;
						}
						if ((Pattern[KeyVal - 1] == EscapeCharacter) && (KeyVal < L_Pattern))
						{
							if (CaseSensitive)
							  FCompare = CompareStringSensitive(Value[CurIndex - 1].ToString(), Pattern[KeyVal + 1 - 1].ToString()) == 0;
							else
							  FCompare = CompareString(Value[CurIndex - 1].ToString(), Pattern[KeyVal + 1 - 1].ToString()) == 0;
							if (FCompare)
							{
								CurIndex ++;
								KeyVal += 2;
								if ((CurIndex > L_Value) && (KeyVal > L_Pattern))
								  Result = true;
							}
							else
							{
								Result = false;
								break;
							}
						}
						else if (Pattern[KeyVal - 1] == '*')
						{
							// Same retry bookkeeping as LikeString: the '*' is tried as empty now
							// and as one character longer on the next attempt.
							NextCurIndex = CurIndex + 1;
							NextKeyVal = KeyVal;
							KeyVal ++;
						}
						else
						{
							if (CaseSensitive)
							  FCompare = CompareStringSensitive(Value[CurIndex - 1].ToString(), Pattern[KeyVal - 1].ToString()) == 0;
							else
							  FCompare = CompareString(Value[CurIndex - 1].ToString(), Pattern[KeyVal - 1].ToString()) == 0;
							if (FCompare)
							{
								CurIndex ++;
								KeyVal ++;
								if ((CurIndex > L_Value) && (KeyVal > L_Pattern))
								  Result = true;
							}
							else
							{
								Result = false;
								break;
							}
						}
					} while (!(KeyVal > L_Pattern));
				}
			}
			return Result;
		}

		/// <summary>
		/// Returns the 1-based start of Pattern within Value between StartPos and EndPos, where
		/// EndPos -1 means the end, or 0. A forward search goes up from StartPos and returns the
		/// first match. A backward search tries start positions from EndPos down and returns the
		/// last match that fits before EndPos. FindString("abcabc", "bc", true) is 2 forward and 5
		/// backward. An empty pattern matches at the first position tried.
		/// </summary>
		public static int FindString(string Value, string Pattern, bool CaseSensitive, bool GoForward = true, int StartPos = 1, int EndPos = - 1)
		{
			int i, j;
			bool FCompare;
			int PatternLength;
			int Key = 0;
			int KeyVal;
			if (GoForward)
			{
				if (EndPos == - 1)
				  EndPos = Value?.Length ?? 0;
				PatternLength = Pattern?.Length ?? 0;
				KeyVal = StartPos;
				while ((Key == 0) && (KeyVal <= EndPos))
				{
					i = KeyVal;
					j = 1;
					while ((j <= PatternLength) && (i <= EndPos))
					{
						if (CaseSensitive)
						  FCompare = CompareStringSensitive(Value[i - 1].ToString(), Pattern[j - 1].ToString()) == 0;
						else
						  FCompare = CompareString(Value[i - 1].ToString(), Pattern[j - 1].ToString()) == 0;
						if (FCompare)
						{
							i ++;
							j ++;
						}
						else
						{
							Key = 0;
							break;
						}
					}
					if (j > PatternLength)
					  Key = KeyVal;
					else
					  KeyVal ++;
				}
			}
			else
			{
				if (EndPos == - 1)
				  EndPos = Value?.Length ?? 0;
				PatternLength = Pattern?.Length ?? 0;
				KeyVal = EndPos;
				while ((Key == 0) && (KeyVal >= StartPos))
				{
					i = KeyVal;
					j = 1;
					while ((j <= PatternLength) && (i <= EndPos))
					{
						if (CaseSensitive)
						  FCompare = CompareStringSensitive(Value[i - 1].ToString(), Pattern[j - 1].ToString()) == 0;
						else
						  FCompare = CompareString(Value[i - 1].ToString(), Pattern[j - 1].ToString()) == 0;
						if (FCompare)
						{
							i ++;
							j ++;
						}
						else
						{
							Key = 0;
							break;
						}
					}
					if (j > PatternLength)
					  Key = KeyVal;
					else
					  KeyVal --;
				}
			}
			return Key;
		}

		/// <summary>
		/// Raises EEDBException with code 1400 and a message that names the format string. The
		/// validators below call it, and the call does not return.
		/// </summary>
		public static void FormatError(string FormatStr, string Msg)
		{
			throw new EEDBException(1400, FormatString("Error in the format string %s (%s)", FormatStr, Msg));
		}

		/// <summary>
		/// Checks one upper-cased date component, which must repeat a single letter. M and D must
		/// be one or two letters long and Y two to four, so "YYY" passes and "Y" fails. An empty
		/// component raises an error unless Optional is set. A component starting with any other
		/// letter is not checked.
		/// </summary>
		public static void ValidateDateComponent(string DateFormat, string DateComponent, bool Optional = false)
		{
			int i, L;
			if (string.IsNullOrEmpty(DateComponent))
			{
				if (! Optional)
				  FormatError(DateFormat, "Missing year (y), month (m), or day (d) component");
			}
			else
			{
				switch (DateComponent[0])
				{
					case 'M' :
						if ((DateComponent?.Length ?? 0) < 1 || (DateComponent?.Length ?? 0) > 2)
						  FormatError(DateFormat, "Invalid month (m) component");
						L = DateComponent?.Length ?? 0;
						for (i = 2; i <= L; i++)
						{
							if (DateComponent[i - 1] != 'M')
							  FormatError(DateFormat, "Invalid month (m) component");
						}
						break;
					case 'D' :
						if ((DateComponent?.Length ?? 0) < 1 || (DateComponent?.Length ?? 0) > 2)
						  FormatError(DateFormat, "Invalid day (d) component");
						L = DateComponent?.Length ?? 0;
						for (i = 2; i <= L; i++)
						{
							if (DateComponent[i - 1] != 'D')
							  FormatError(DateFormat, "Invalid day (d) component");
						}
						break;
					case 'Y' :
						if ((DateComponent?.Length ?? 0) < 2 || (DateComponent?.Length ?? 0) > 4)
						  FormatError(DateFormat, "Invalid year (y) component");
						L = DateComponent?.Length ?? 0;
						for (i = 2; i <= L; i++)
						{
							if (DateComponent[i - 1] != 'Y')
							  FormatError(DateFormat, "Invalid year (y) component");
						}
						break;
				}
			}
		}

		/// <summary>
		/// Compiles a date pattern into three upper-cased Components and a FormatString of
		/// %-markers and literal delimiters. Runs of the letters d, m and y form components, a
		/// change of letter starts a new one, and any other character is a delimiter copied as is.
		/// "yyyy-mm-dd" gives the components YYYY, MM, DD and the FormatString "%Y-%M-%D". "ddmmyy"
		/// gives "%D%M%Y" with ContainsDelimiters false, which makes the parsers read fixed widths.
		/// More than three components, or an invalid one, raises an error through FormatError.
		/// </summary>
		public static TEDBDateFormat GetDateFormat(string DateFormat)
		{
			TEDBDateFormat Result = default;
			int i, L, CompIndex;
			string CompStr;
			char LastC;
			Result.__Initialize__();
			Result.ContainsDelimiters = false;
			CompStr = "";
			Result.FormatString = "";
			CompIndex = 1;
			LastC = (char) (0);
			L = DateFormat?.Length ?? 0;
			for (i = 1; i <= L; i++)
			{
				if (! DateFormatChars.CharInSet(DateFormat[i - 1]))
				{
					if (CompStr != "")
					{
						if (CompIndex > 3)
						  FormatError(DateFormat, "Too many date components");
						Result.Components[CompIndex - 1] = UpperCaseString(CompStr);
						Result.FormatString = Result.FormatString + "%" + UpperCaseString(CompStr[0].ToString()) + DateFormat[i - 1].ToString();
						CompIndex ++;
						CompStr = "";
					}
					else
					  Result.FormatString = Result.FormatString + DateFormat[i - 1].ToString();
					Result.ContainsDelimiters = true;
				}
				else
				{
					// A different letter closes the current component with no delimiter between
					// the two.
					if ((CompStr != "") && (DateFormat[i - 1] != LastC))
					{
						if (CompIndex > 3)
						  FormatError(DateFormat, "Too many date components");
						Result.Components[CompIndex - 1] = UpperCaseString(CompStr);
						Result.FormatString = Result.FormatString + "%" + UpperCaseString(CompStr[0].ToString());
						CompIndex ++;
						CompStr = DateFormat[i - 1].ToString();
						LastC = DateFormat[i - 1];
					}
					else
					{
						CompStr = CompStr + DateFormat[i - 1].ToString();
						LastC = DateFormat[i - 1];
					}
				}
			}
			if (CompStr != "")
			{
				if (CompIndex > 3)
				  FormatError(DateFormat, "Too many date components");
				Result.Components[CompIndex - 1] = UpperCaseString(CompStr);
				Result.FormatString = Result.FormatString + "%" + UpperCaseString(CompStr[0].ToString());
			}
			// All three date components are required, and each must pass ValidateDateComponent.
			ValidateDateComponent(DateFormat, Result.Components[0], false);
			ValidateDateComponent(DateFormat, Result.Components[1], false);
			ValidateDateComponent(DateFormat, Result.Components[2], false);
			return Result;
		}

		/// <summary>
		/// Checks one time component: H, M and S must be one or two letters long, Z one or three,
		/// and N exactly one. Which letter sits in which slot is not checked.
		/// </summary>
		public static void ValidateTimeComponent(string TimeFormat, string TimeComponent, bool Optional = false)
		{
			int i, L;
			if (string.IsNullOrEmpty(TimeComponent))
			{
				if (! Optional)
				  FormatError(TimeFormat, "Missing hour (h) or minute (m) component");
			}
			else
			{
				switch (TimeComponent[0])
				{
					case 'H' :
						if ((TimeComponent?.Length ?? 0) < 1 || (TimeComponent?.Length ?? 0) > 2)
						  FormatError(TimeFormat, "Invalid hour (h) component");
						L = TimeComponent?.Length ?? 0;
						for (i = 2; i <= L; i++)
						{
							if (TimeComponent[i - 1] != 'H')
							  FormatError(TimeFormat, "Invalid hour (h) component");
						}
						break;
					case 'M' :
						if ((TimeComponent?.Length ?? 0) < 1 || (TimeComponent?.Length ?? 0) > 2)
						  FormatError(TimeFormat, "Invalid minute (m) component");
						L = TimeComponent?.Length ?? 0;
						for (i = 2; i <= L; i++)
						{
							if (TimeComponent[i - 1] != 'M')
							  FormatError(TimeFormat, "Invalid minute (m) component");
						}
						break;
					case 'S' :
						if (! (Optional) || (TimeComponent?.Length ?? 0) != 0)
						{
							if ((TimeComponent?.Length ?? 0) < 1 || (TimeComponent?.Length ?? 0) > 2)
							  FormatError(TimeFormat, "Invalid second (s) component");
							L = TimeComponent?.Length ?? 0;
							for (i = 2; i <= L; i++)
							{
								if (TimeComponent[i - 1] != 'S')
								  FormatError(TimeFormat, "Invalid second (s) component");
							}
						}
						break;
					case 'Z' :
						if (! (Optional) || (TimeComponent?.Length ?? 0) != 0)
						{
							if (((TimeComponent?.Length ?? 0) != 1) && ((TimeComponent?.Length ?? 0) != 3))
							  FormatError(TimeFormat, "Invalid millisecond (z) component");
							L = TimeComponent?.Length ?? 0;
							for (i = 2; i <= L; i++)
							{
								if (TimeComponent[i - 1] != 'Z')
								  FormatError(TimeFormat, "Invalid millisecond (z) component");
							}
						}
						break;
					case 'N' :
						if (! Optional || (TimeComponent?.Length ?? 0) != 0)
						{
							if ((TimeComponent?.Length ?? 0) != 1)
							  FormatError(TimeFormat, "Invalid 12-hour (a) component");
						}
						break;
				}
			}
		}

		/// <summary>
		/// The same compilation for time patterns, with up to five components from the letters h,
		/// m, s, z and n. n stands for the AM or PM marker, whose texts are stored from AMLiteral
		/// and PMLiteral. "hh:mm n" gives the components HH, MM, N and the FormatString "%H:%M %N".
		/// The first two components are required and the last three are optional.
		/// </summary>
		public static TEDBTimeFormat GetTimeFormat(string TimeFormat, string AMLiteral, string PMLiteral)
		{
			TEDBTimeFormat Result = default;
			int i, L, CompIndex;
			string CompStr;
			char LastC;
			Result.__Initialize__();
			Result.AM = AMLiteral;
			Result.PM = PMLiteral;
			Result.ContainsDelimiters = false;
			CompStr = "";
			Result.FormatString = "";
			CompIndex = 1;
			LastC = (char) (0);
			L = TimeFormat?.Length ?? 0;
			for (i = 1; i <= L; i++)
			{
				if (! TimeFormatChars.CharInSet(TimeFormat[i - 1]))
				{
					if (CompStr != "")
					{
						if (CompIndex > 5)
						  FormatError(TimeFormat, "Too many time components");
						Result.Components[CompIndex - 1] = UpperCaseString(CompStr);
						Result.FormatString = Result.FormatString + "%" + UpperCaseString(CompStr[0].ToString()) + TimeFormat[i - 1].ToString();
						CompIndex ++;
						CompStr = "";
					}
					else
					  Result.FormatString = Result.FormatString + TimeFormat[i - 1].ToString();
					Result.ContainsDelimiters = true;
				}
				else
				{
					if ((CompStr != "") && (TimeFormat[i - 1] != LastC))
					{
						if (CompIndex > 5)
						  FormatError(TimeFormat, "Too many time components");
						Result.Components[CompIndex - 1] = UpperCaseString(CompStr);
						Result.FormatString = Result.FormatString + "%" + UpperCaseString(CompStr[0].ToString());
						CompIndex ++;
						CompStr = TimeFormat[i - 1].ToString();
						LastC = TimeFormat[i - 1];
					}
					else
					{
						CompStr = CompStr + TimeFormat[i - 1].ToString();
						LastC = TimeFormat[i - 1];
					}
				}
			}
			if (CompStr != "")
			{
				if (CompIndex > 5)
				  FormatError(TimeFormat, "Too many time components");
				Result.Components[CompIndex - 1] = UpperCaseString(CompStr);
				Result.FormatString = Result.FormatString + "%" + UpperCaseString(CompStr[0].ToString());
			}
			ValidateTimeComponent(TimeFormat, Result.Components[0], false);
			ValidateTimeComponent(TimeFormat, Result.Components[1], false);
			ValidateTimeComponent(TimeFormat, Result.Components[2], true);
			ValidateTimeComponent(TimeFormat, Result.Components[3], true);
			ValidateTimeComponent(TimeFormat, Result.Components[4], true);
			return Result;
		}

		/// <summary>
		/// Parses Value by walking the compiled FormatString: literal characters must match
		/// exactly, and each %-marker reads a run of digits. That run is limited to the component's
		/// length only when the format has no delimiters, so "010203" parses with "ddmmyy". Leading
		/// zeros are stripped, and the number goes into the year, month or day according to the
		/// component string. Parsing stops when either string ends, unread fields stay 0, and
		/// edbdatetime.MakeDate decides validity. An empty digit run or a mismatched literal
		/// returns false at once.
		/// </summary>
		public static bool FormattedStrToDate(string Value, TEDBDateFormat DateFormat, ref int DateValue)
		{
			int CompIndex, FormatIndex, ValueIndex;
			string CurComp, CurFormat;
			bool Result = false;
			TEDBParsedDate ParsedDate;
			int CurrentYear;
			DateValue = 0;
			ParsedDate.Year = 0;
			ParsedDate.Month = 0;
			ParsedDate.Day = 0;
			CompIndex = 1;
			FormatIndex = 1;
			ValueIndex = 1;
			while ((FormatIndex <= (DateFormat.FormatString?.Length ?? 0)) && (ValueIndex <= (Value?.Length ?? 0)))
			{
				if (DateFormat.FormatString[FormatIndex - 1] == '%')
				{
					CurFormat = DateFormat.Components[CompIndex - 1];
					CurComp = "";
					while ((ValueIndex <= (Value?.Length ?? 0)) && NumericChars.CharInSet(Value[ValueIndex - 1]) && (DateFormat.ContainsDelimiters || (CurComp.Length < (CurFormat?.Length ?? 0))))
					{
						CurComp += Value[ValueIndex - 1].ToString();
						ValueIndex ++;
					}
					CurComp = TrimInteger(CurComp);
					if (! string.IsNullOrEmpty(CurComp))
					{
						if (CurFormat == FULL_YEAR_FORMAT)
						  ParsedDate.Year = StringToInt(CurComp);
						else if (CurFormat == PART_YEAR_FORMAT)
						{
							// Two-digit years fall in the hundred years from the current year
							// minus 50 to the current year plus 49. The digits are added to the
							// century of (current year - 50), and another 100 is added when the
							// sum lies before that year.
							ParsedDate.Year = StringToInt(CurComp);
							CurrentYear = edbdatetime.GetCurrentYear() - 50;
							ParsedDate.Year = ParsedDate.Year + (CurrentYear / 100) * 100;
							if (ParsedDate.Year < CurrentYear)
							  ParsedDate.Year = ParsedDate.Year + 100;
						}
						else if ((CurFormat == FULL_MONTH_FORMAT) || (CurFormat == PART_MONTH_FORMAT.ToString()))
						  ParsedDate.Month = StringToInt(CurComp);
						else if ((CurFormat == FULL_DAY_FORMAT) || (CurFormat == PART_DAY_FORMAT.ToString()))
						  ParsedDate.Day = StringToInt(CurComp);
						CompIndex ++;
						FormatIndex += 2;
					}
					else
					  return Result;
				}
				else
				{
					if (DateFormat.FormatString[FormatIndex - 1] == Value[ValueIndex - 1])
					{
						FormatIndex ++;
						ValueIndex ++;
					}
					else
					  return Result;
				}
			}
			// Fields the value never reached stay 0, and MakeDate's verdict becomes the result.
			Result = edbdatetime.MakeDate(ParsedDate, ref DateValue, false);
			return Result;
		}

		/// <summary>
		/// The same walk for time formats. Number components read digit runs. The N component reads
		/// letters from a, m and p in any case and compares them, ignoring case, with the format's
		/// AM and PM texts. AM turns hour 12 into 0, and PM adds 12 to any hour below 12, working
		/// on the hour read so far, so the marker must come after the hour in the format. MakeTime
		/// checks the result.
		/// </summary>
		public static bool FormattedStrToTime(string Value, TEDBTimeFormat TimeFormat, ref int TimeValue)
		{
			int CompIndex, FormatIndex, ValueIndex;
			string CurComp, CurFormat;
			bool Result = false;
			TEDBParsedTime ParsedTime;
			TimeValue = 0;
			ParsedTime.Hour = 0;
			ParsedTime.Minute = 0;
			ParsedTime.Second = 0;
			ParsedTime.MSecond = 0;
			CompIndex = 1;
			FormatIndex = 1;
			ValueIndex = 1;
			while ((FormatIndex <= (TimeFormat.FormatString?.Length ?? 0)) && (ValueIndex <= (Value?.Length ?? 0)))
			{
				if (TimeFormat.FormatString[FormatIndex - 1] == '%')
				{
					CurFormat = TimeFormat.Components[CompIndex - 1];
					if ((CurFormat == FULL_HOUR_FORMAT) || (CurFormat == PART_HOUR_FORMAT.ToString()) || (CurFormat == FULL_MIN_FORMAT) || (CurFormat == PART_MIN_FORMAT.ToString()) || (CurFormat == FULL_SEC_FORMAT) || (CurFormat == PART_SEC_FORMAT.ToString()) || (CurFormat == FULL_MSEC_FORMAT) || (CurFormat == PART_MSEC_FORMAT.ToString()))
					{
						CurComp = "";
						while ((ValueIndex <= (Value?.Length ?? 0)) && NumericChars.CharInSet(Value[ValueIndex - 1]) && (TimeFormat.ContainsDelimiters || (CurComp.Length < (CurFormat?.Length ?? 0))))
						{
							CurComp += Value[ValueIndex - 1].ToString();
							ValueIndex ++;
						}
						CurComp = TrimInteger(CurComp);
					}
					else
					{
						CurComp = "";
						while ((ValueIndex <= (Value?.Length ?? 0)) && AMPMChars.CharInSet(Value[ValueIndex - 1]))
						{
							CurComp += Value[ValueIndex - 1].ToString();
							ValueIndex ++;
						}
					}
					if (! string.IsNullOrEmpty(CurComp))
					{
						if ((CurFormat == FULL_HOUR_FORMAT) || (CurFormat == PART_HOUR_FORMAT.ToString()))
						  ParsedTime.Hour = StringToInt(CurComp);
						else if ((CurFormat == FULL_MIN_FORMAT) || (CurFormat == PART_MIN_FORMAT.ToString()))
						  ParsedTime.Minute = StringToInt(CurComp);
						else if ((CurFormat == FULL_SEC_FORMAT) || (CurFormat == PART_SEC_FORMAT.ToString()))
						  ParsedTime.Second = StringToInt(CurComp);
						else if ((CurFormat == FULL_MSEC_FORMAT) || (CurFormat == PART_MSEC_FORMAT.ToString()))
						  ParsedTime.MSecond = StringToInt(CurComp);
						else if (CurFormat == FULL_AMPM_FORMAT.ToString())
						{
							if (SameString(CurComp, TimeFormat.AM))
							{
								if (ParsedTime.Hour == 12)
								  ParsedTime.Hour = 0;
							}
							else if (SameString(CurComp, TimeFormat.PM))
							{
								if (ParsedTime.Hour < 12)
								  ParsedTime.Hour = ParsedTime.Hour + 12;
							}
							else
							  return Result;
						}
						CompIndex ++;
						FormatIndex += 2;
					}
					else
					  return Result;
				}
				else
				{
					if (TimeFormat.FormatString[FormatIndex - 1] == Value[ValueIndex - 1])
					{
						FormatIndex ++;
						ValueIndex ++;
					}
					else
					  return Result;
				}
			}
			Result = edbdatetime.MakeTime(ParsedTime, ref TimeValue);
			return Result;
		}

		/// <summary>
		/// Splits Value at its first space into a date and a time, so the date part must not
		/// contain a space, while the time part may. The result is false if either part fails.
		/// </summary>
		public static bool FormattedStrToTimeStamp(string Value, TEDBDateFormat DateFormat, TEDBTimeFormat TimeFormat, ref long TimeStampValue)
		{
			bool Result = false;
			int DateValue = default, TimeValue = default;
			TimeStampValue = 0;
			if (StringPos(" ", Value) > 0 && FormattedStrToDate(DelphiSystem.Copy(Value, 1, StringPos(" ", Value) - 1), DateFormat, ref DateValue))
			{
				if (FormattedStrToTime(DelphiSystem.Copy(Value, StringPos(" ", Value) + 1, Value?.Length ?? 0), TimeFormat, ref TimeValue))
				{
					TimeStampValue = edbdatetime.DateToTimeStamp(DateValue, false) + TimeValue;
					Result = true;
				}
			}
			return Result;
		}

		/// <summary>
		/// Trims Value, replaces DecSeparator with the culture separator, and accepts NAN and the
		/// INF forms in any case; otherwise double.Parse decides. Any exception becomes false, and
		/// FloatValue keeps its old value.
		/// </summary>
		public static bool FormattedStrToFloat(string Value, char DecSeparator, ref double FloatValue)
		{
			bool Result;
			SetDecimalSeparator();
			Result = true;
			try {
				string RelpaceString;
				RelpaceString = ReplaceString(TrimString(Value), DecSeparator.ToString(), NumberDecimalChar.ToString(), false);
				if (SameString(RelpaceString, ANSI_NAN))
				{
					FloatValue = double.NaN;
				}
				else if (SameString(RelpaceString, ANSI_INF) || SameString(RelpaceString, ANSI_POSITIVE_INF))
				{
					FloatValue = double.PositiveInfinity;
				}
				else if (SameString(RelpaceString, ANSI_NEGATIVE_INF))
				{
					FloatValue = double.NegativeInfinity;
				}
				else
				{
					FloatValue = StringToFloat(RelpaceString);
				}
			}
			catch (Exception) {
				Result = false;
			}
			return Result;
		}

		/// <summary>
		/// Unlike the float version, this does no trimming and has no NaN or infinity; any
		/// exception from parsing gives false and a DecimalValue of 0.
		/// </summary>
		public static bool FormattedStrToDecimal(string Value, char DecSeparator, ref Currency DecimalValue)
		{
			bool Result;
			SetDecimalSeparator();
			Result = true;
			try {
				string RelpaceString;
				RelpaceString = ReplaceString(Value, DecSeparator.ToString(), CurrencyDecimalChar.ToString(), false);
				DecimalValue = StringToDecimal(RelpaceString);
			}
			catch (Exception) {
				DecimalValue = (Currency) (0);
				Result = false;
			}
			return Result;
		}

		/// <summary>
		/// Compares Value with the caller's true and false texts, ignoring case. If neither
		/// matches, the result is false and BooleanValue is left unchanged.
		/// </summary>
		public static bool FormattedStrToBoolean(string Value, string TrueStr, string FalseStr, ref bool BooleanValue)
		{
			bool Result = false;
			if (SameString(Value, TrueStr))
			{
				BooleanValue = true;
				Result = true;
			}
			else if (SameString(Value, FalseStr))
			{
				BooleanValue = false;
				Result = true;
			}
			return Result;
		}

		/// <summary>
		/// Fills the %Y, %M and %D markers in FormatString with the date's fields. Two-letter
		/// components are zero-padded to two digits and one-letter ones are not, and YY keeps the
		/// last two digits of the year. Month 3 gives "03" for MM and "3" for M.
		/// </summary>
		public static string DateToFormattedStr(int Value, TEDBDateFormat DateFormat)
		{
			string Result;
			int i;
			TEDBParsedDate ParsedDate = edbdatetime.ParseDate(Value);
			Result = DateFormat.FormatString;
			i = 1;
			do {
				if (DateFormat.Components[i - 1] == FULL_YEAR_FORMAT)
				{
					Result = ReplaceString(Result, "%" + YEAR_FORMAT_CHAR, IntToString(ParsedDate.Year), false);
				}
				else if (DateFormat.Components[i - 1] == PART_YEAR_FORMAT)
				{
					Result = ReplaceString(Result, "%" + YEAR_FORMAT_CHAR, RCopy(IntToString(ParsedDate.Year), 2), false);
				}
				else if (DateFormat.Components[i - 1] == FULL_MONTH_FORMAT)
				{
					Result = ReplaceString(Result, "%" + MONTH_FORMAT_CHAR, PadL(IntToString(ParsedDate.Month), 2, '0'), false);
				}
				else if (DateFormat.Components[i - 1] == PART_MONTH_FORMAT.ToString())
				{
					Result = ReplaceString(Result, "%" + MONTH_FORMAT_CHAR, IntToString(ParsedDate.Month), false);
				}
				else if (DateFormat.Components[i - 1] == FULL_DAY_FORMAT)
				{
					Result = ReplaceString(Result, "%" + DAY_FORMAT_CHAR, PadL(IntToString(ParsedDate.Day), 2, '0'), false);
				}
				else if (DateFormat.Components[i - 1] == PART_DAY_FORMAT.ToString())
				{
					Result = ReplaceString(Result, "%" + DAY_FORMAT_CHAR, IntToString(ParsedDate.Day), false);
				}
				i ++;
			} while (!(i == 4));
			return Result;
		}

		/// <summary>
		/// When the format has an N component, the hour is first turned into 12-hour form: 0
		/// becomes 12 AM, 12 stays and is PM, and 13 and above lose 12 and are PM. Each %H, %M, %S,
		/// %Z and %N marker is then replaced, with two-letter components padded to two digits and
		/// ZZZ to three. So 13:05 under "h:mm n" gives "1:05 PM" when PMLiteral is "PM".
		/// </summary>
		public static string TimeToFormattedStr(int Value, TEDBTimeFormat TimeFormat)
		{
			string Result;
			int i;
			bool IsAfterNoon;
			TEDBParsedTime ParsedTime = edbdatetime.ParseTime(Value);
			IsAfterNoon = false;
			for (i = 1; i <= 5; i++)
			{
				if (TimeFormat.Components[i - 1] == FULL_AMPM_FORMAT.ToString())
				{
					if (ParsedTime.Hour == 0)
					  ParsedTime.Hour = 12;
					else if (ParsedTime.Hour == 12)
					  IsAfterNoon = true;
					else if (ParsedTime.Hour > 12)
					{
						ParsedTime.Hour = ParsedTime.Hour - 12;
						IsAfterNoon = true;
					}
					break;
				}
			}
			Result = TimeFormat.FormatString;
			for (i = 1; i <= 5; i++)
			{
				if (TimeFormat.Components[i - 1] == FULL_HOUR_FORMAT)
				  Result = ReplaceString(Result, "%" + HOUR_FORMAT_CHAR, PadL(IntToString(ParsedTime.Hour), 2, '0'), false);
				else if (TimeFormat.Components[i - 1] == PART_HOUR_FORMAT.ToString())
				  Result = ReplaceString(Result, "%" + HOUR_FORMAT_CHAR, IntToString(ParsedTime.Hour), false);
				else if (TimeFormat.Components[i - 1] == FULL_MIN_FORMAT)
				  Result = ReplaceString(Result, "%" + MIN_FORMAT_CHAR, PadL(IntToString(ParsedTime.Minute), 2, '0'), false);
				else if (TimeFormat.Components[i - 1] == PART_MIN_FORMAT.ToString())
				  Result = ReplaceString(Result, "%" + MIN_FORMAT_CHAR, IntToString(ParsedTime.Minute), false);
				else if (TimeFormat.Components[i - 1] == FULL_SEC_FORMAT)
				  Result = ReplaceString(Result, "%" + SEC_FORMAT_CHAR, PadL(IntToString(ParsedTime.Second), 2, '0'), false);
				else if (TimeFormat.Components[i - 1] == PART_SEC_FORMAT.ToString())
				  Result = ReplaceString(Result, "%" + SEC_FORMAT_CHAR, IntToString(ParsedTime.Second), false);
				else if (TimeFormat.Components[i - 1] == FULL_MSEC_FORMAT)
				  Result = ReplaceString(Result, "%" + MSEC_FORMAT_CHAR, PadL(IntToString(ParsedTime.MSecond), 3, '0'), false);
				else if (TimeFormat.Components[i - 1] == PART_MSEC_FORMAT.ToString())
				  Result = ReplaceString(Result, "%" + MSEC_FORMAT_CHAR, IntToString(ParsedTime.MSecond), false);
				else if (TimeFormat.Components[i - 1] == FULL_AMPM_FORMAT.ToString())
				{
					if (IsAfterNoon)
					  Result = ReplaceString(Result, "%" + AMPM_FORMAT_CHAR, TimeFormat.PM, false);
					else
					  Result = ReplaceString(Result, "%" + AMPM_FORMAT_CHAR, TimeFormat.AM, false);
				}
			}
			return Result;
		}

		/// <summary>
		/// Joins the two formatted parts with one space, the same point where
		/// FormattedStrToTimeStamp splits them.
		/// </summary>
		public static string TimeStampToFormattedStr(long Value, TEDBDateFormat DateFormat, TEDBTimeFormat TimeFormat)
		{
			string Result = DateToFormattedStr(edbdatetime.DateFromTimeStamp(Value), DateFormat) + " " + TimeToFormattedStr(edbdatetime.TimeFromTimeStamp(Value), TimeFormat);
			return Result;
		}

		/// <summary>
		/// Swaps the culture separator in the double.ToString output for the caller's DecSeparator.
		/// </summary>
		public static string FloatToFormattedStr(double Value, char DecSeparator)
		{
			string Result;
			SetDecimalSeparator();
			Result = FloatToString(Value);
			Result = ReplaceString(Result, NumberDecimalChar.ToString(), DecSeparator.ToString(), false);
			return Result;
		}

		public static string DecimalToFormattedStr(Currency Value, char DecSeparator)
		{
			string Result;
			SetDecimalSeparator();
			Result = DecimalToString(Value);
			Result = ReplaceString(Result, CurrencyDecimalChar.ToString(), DecSeparator.ToString(), false);
			return Result;
		}

		public static string BooleanToFormattedStr(bool Value, string TrueStr, string FalseStr)
		{
			string Result;
			if (Value)
			  Result = TrueStr;
			else
			  Result = FalseStr;
			return Result;
		}

		/// <summary>
		/// True when Value ends with WildcardChar and that wildcard acts as a suffix wildcard.
		/// "ab%" is true. "a%b%" is false because a wildcard appears earlier. "ab\%" with '\' as
		/// EscapeChar is false because the final wildcard is escaped. An empty Value, or one not
		/// ending in WildcardChar, gives false.
		/// </summary>
		public static bool EndsWithWildCard(string Value, char WildcardChar, char EscapeChar)
		{
			bool Result;
			int i;
			i = Value?.Length ?? 0;
			if ((i > 0) && (Value[i - 1] == WildcardChar))
			{
				Result = true;
				if (i > 0)
				{
					do {
						i --;
						if (i > 0)
						{
							if (Value[i - 1] == EscapeChar)
							{
								Result = false;
								break;
							}
							if (Value[i - 1] != WildcardChar)
							{
								if (StringPos(WildcardChar.ToString(), DelphiSystem.Copy(Value, 1, i)) > 0)
								  Result = false;
								break;
							}
						}
						else
						  break;
						i --;
					} while (!(i <= 0));
				}
			}
			else
			  Result = false;
			return Result;
		}

		/// <summary>
		/// When Value ends in unescaped WildcardChar characters, they are cut off and the length of
		/// what remains is returned (the length of the prefix to match, 0 for a pattern that is
		/// only wildcards). Otherwise Value stays as it is and the result is 0 (no partial match).
		/// A wildcard right after EscapeChar is literal and stays in the prefix.
		/// </summary>
		public static int GetEndingWildCardLength(ref string Value, char WildcardChar, char EscapeChar)
		{
			int Result = 0;
			int i = Value?.Length ?? 0;
			int RunEnd = i;
			if ((i > 0) && (Value[i - 1] == WildcardChar))
			{
				while ((i > 0) && (Value[i - 1] == WildcardChar))
				  i --;
				// An escaped first wildcard of the run is part of the prefix.
				if ((EscapeChar != '\x0000') && (i > 0) && (Value[i - 1] == EscapeChar))
				  i ++;
				// For "ab\%%" with '\' as EscapeChar, the run stops at i = 3, the escape moves i
				// to 4, and Value becomes "ab\%" with a result of 4.
				if (i < RunEnd)
				{
					Value = DelphiSystem.Copy(Value, 1, i);
					Result = i;
				}
			}
			return Result;
		}

		/// <summary>
		/// Compares two strings and returns a negative number, 0 or a positive number. Locale 0
		/// uses CompareStringsOrdinal. A non-zero Locale carries flags: edbenv.GetLocaleFlag 20,
		/// 21, 22 and 23 add IgnoreCase, IgnoreNonSpace, IgnoreKanaType and IgnoreWidth.
		/// ClearLocaleFlags then strips the flags, and what remains is the culture id given to
		/// CultureInfo. If nothing remains, the ordinal path runs, still ignoring case when flag 20
		/// was set. PartialLength limits both strings to that many characters; without it, trailing
		/// spaces are ignored.
		/// </summary>
		public static int CompareStrings(int Locale, string FirstString, string SecondString, int PartialLength = 0, bool CaseInsensitive = false)
		{
			CompareOptions Options;
			int FirstLength, SecondLength, Result;
			if (Locale != 0)
			{
				Options = CompareOptions.StringSort;
				if (CaseInsensitive || edbenv.GetLocaleFlag(Locale, 20))
				{
					Options |= CompareOptions.IgnoreCase;
					CaseInsensitive = true;
				}
				if (edbenv.GetLocaleFlag(Locale, 21))
				  Options |= CompareOptions.IgnoreNonSpace;
				if (edbenv.GetLocaleFlag(Locale, 22))
				  Options |= CompareOptions.IgnoreKanaType;
				if (edbenv.GetLocaleFlag(Locale, 23))
				  Options |= CompareOptions.IgnoreWidth;
				edbenv.ClearLocaleFlags(ref Locale);
			}
			else
			  Options = CompareOptions.None;
			if (Locale == 0)
			{
				Result = CompareStringsOrdinal(FirstString, SecondString, PartialLength, CaseInsensitive);
			}
			else
			{
				if (PartialLength != 0)
				{
					FirstLength = StringLength(FirstString);
					SecondLength = StringLength(SecondString);
					FirstLength = edbmath.Min(FirstLength, PartialLength);
					SecondLength = edbmath.Min(SecondLength, PartialLength);
				}
				else
				{
					FirstLength = TrimmedStringLength(FirstString);
					SecondLength = TrimmedStringLength(SecondString);
				}
				CultureInfo LTempLocale = new CultureInfo(Locale);
				try {
					Result = LTempLocale.CompareInfo.Compare(FirstString, 0, FirstLength, SecondString, 0, SecondLength, Options);
				}
				finally {
					object TempLTempLocale = LTempLocale;
					edbcommon.FreeAndNil(ref TempLTempLocale);
					LTempLocale = TempLTempLocale as CultureInfo;
				}
			}
			return Result;
		}

		/// <summary>
		/// Character-by-character comparison returning -1, 0 or 1. In case-insensitive mode it
		/// compares through UpperCharMap, so only codes below 256 are folded. If the shared prefix
		/// is equal, the longer string is greater, except that two strings agreeing on the first
		/// PartialLength characters are equal. Without PartialLength, trailing spaces are ignored.
		/// ("ab", "abc") gives -1; with PartialLength 2 it gives 0, and with 3 it gives -1.
		/// </summary>
		public static int CompareStringsOrdinal(string FirstString, string SecondString, int PartialLength = 0, bool CaseInsensitive = false)
		{
			int i;
			int Length, FirstLength, SecondLength, Result = 0;
			if (PartialLength != 0)
			{
				FirstLength = StringLength(FirstString);
				SecondLength = StringLength(SecondString);
				Length = edbmath.Min(FirstLength, SecondLength);
				Length = edbmath.Min(Length, PartialLength);
			}
			else
			{
				FirstLength = TrimmedStringLength(FirstString);
				SecondLength = TrimmedStringLength(SecondString);
				Length = edbmath.Min(FirstLength, SecondLength);
			}
			if (CaseInsensitive)
			{
				i = 1;
				while ((i <= Length) && (UpperCharMap[(int)(SecondString[i - 1])] == UpperCharMap[(int)(FirstString[i - 1])]))
				  i ++;
				if (i <= Length)
				{
					if ((uint)(UpperCharMap[(int)(FirstString[i - 1])]) > (uint)(UpperCharMap[(int)(SecondString[i - 1])]))
					  Result = 1;
					else
					  Result = - 1;
				}
			}
			else
			{
				i = 1;
				while ((i <= Length) && (SecondString[i - 1] == FirstString[i - 1]))
				  i ++;
				if (i <= Length)
				{
					if ((uint)(FirstString[i - 1]) > (uint)(SecondString[i - 1]))
					  Result = 1;
					else
					  Result = - 1;
				}
			}
			if (Result == 0)
			{
				if ((PartialLength == 0) || (Length < PartialLength))
				{
					if (FirstLength > SecondLength)
					  Result = 1;
					else if (FirstLength < SecondLength)
					  Result = - 1;
				}
			}
			return Result;
		}

		/// <summary>
		/// Maps each character through UpperCharMap, so only codes below 256 change case.
		/// </summary>
		public static string UpperStringOrdinal(string Value)
		{
			int i, L;
			StringBuilder Str = new StringBuilder(Value);
			try {
				L = Str.Length - 1;
				for (i = 0; i <= L; i++)
				{
					Str[i] = UpperCharMap[(int)(Str[i])];
				}
				return Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
		}

		public static string LowerStringOrdinal(string Value)
		{
			int i, L;
			StringBuilder Str = new StringBuilder(Value);
			try {
				L = Str.Length - 1;
				for (i = 0; i <= L; i++)
				{
					Str[i] = LowerCharMap[(int)(Str[i])];
				}
				return Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
		}

		/// <summary>
		/// Strips the locale flags first. Locale 0 upper-cases ordinally through UpperCharMap; any
		/// other id uses String.ToUpper with that culture.
		/// </summary>
		public static string UpperString(int Locale, string Value)
		{
			string Result;
			edbenv.ClearLocaleFlags(ref Locale);
			if (Locale == 0)
			  Result = UpperStringOrdinal(Value);
			else
			{
				CultureInfo LTempLocale = new CultureInfo(Locale);
				try {
					Result = Value.ToUpper(LTempLocale);
				}
				finally {
					object TempLTempLocale = LTempLocale;
					edbcommon.FreeAndNil(ref TempLTempLocale);
					LTempLocale = TempLTempLocale as CultureInfo;
				}
			}
			return Result;
		}

		public static string LowerString(int Locale, string Value)
		{
			string Result;
			edbenv.ClearLocaleFlags(ref Locale);
			if (Locale == 0)
			  Result = LowerStringOrdinal(Value);
			else
			{
				CultureInfo LTempLocale = new CultureInfo(Locale);
				try {
					Result = Value.ToLower(LTempLocale);
				}
				finally {
					object TempLTempLocale = LTempLocale;
					edbcommon.FreeAndNil(ref TempLTempLocale);
					LTempLocale = TempLTempLocale as CultureInfo;
				}
			}
			return Result;
		}

		/// <summary>
		/// A new GUID in the "B" format: 32 hex digits in hyphenated groups inside braces.
		/// </summary>
		public static string GUIDAsString()
		{
			string Result = Guid.NewGuid().ToString("B");
			return Result;
		}

		/// <summary>
		/// Values 0 and 1 select EDB_CHARSETS entries 1 and 2; any other value gets entry 0.
		/// </summary>
		public static string CharSetToString(int Value)
		{
			string Result;
			if (Value >= 0 && Value <= 1)
			  Result = edbconsts.EDB_CHARSETS[Value + 1];
			else
			  Result = edbconsts.EDB_CHARSETS[0];
			return Result;
		}

		/// <summary>
		/// Bytes per character: 1 for value 0, 2 for value 1 and 0 for anything else.
		/// </summary>
		public static int CharSize(int Value)
		{
			int Result;
			switch (Value)
			{
				case 0 :
					Result = 1;
					break;
				case 1 :
					Result = 2;
					break;
				default :
					Result = 0;
					break;
			}
			return Result;
		}

		/// <summary>
		/// Resizes Value to SourceStrings.Count and copies the strings in, overwriting any earlier
		/// contents.
		/// </summary>
		public static void AssignStringsToStringsArray(ref string[] Value, TEDBStringsList SourceStrings)
		{
			int i, L;
			string[] TempArray = Value;
			int TempLength = SourceStrings.Count;
			Value = new string[TempLength < 0 ? 0 : TempLength];
			if (TempLength > 0 && TempArray != null)
			{
				int TempSize = TempArray.Length;
				if (TempSize > TempLength)
					TempSize = TempLength;
				if (TempSize > 0)
					Array.Copy(TempArray, Value, TempSize);
			}
			L = SourceStrings.Count - 1;
			for (i = 0; i <= L; i++)
			{
				Value[i] = SourceStrings.Strings[i];
			}
		}

		/// <summary>
		/// Clears Value and adds each array entry in order; a null array leaves the list empty.
		/// </summary>
		public static void AssignStringsArrayToStrings(ref TEDBStringsList Value, string[] SourceArray)
		{
			int i, L;
			Value.Clear();
			L = (SourceArray != null ? SourceArray.Length : 0) - 1;
			for (i = 0; i <= L; i++)
			{
				Value.Add(SourceArray[i]);
			}
		}

		/// <summary>
		/// Joins the first Count entries with CR LF and adds no trailing break; Count must not
		/// exceed the array length.
		/// </summary>
		public static string StringsArrayToString(string[] Value, int Count)
		{
			int i, L;
			StringBuilder Str = new StringBuilder();
			try {
				L = Count - 1;
				for (i = 0; i <= L; i++)
				{
					if (i > 0)
					{
						Str.Append(CR);
						Str.Append(LF);
					}
					Str.Append(Value[i]);
				}
				return Str.ToString();
			}
			finally {
				object TempStr = Str;
				edbcommon.FreeAndNil(ref TempStr);
				Str = TempStr as StringBuilder;
			}
		}

		/// <summary>
		/// Splits SourceValue at each Separator into Value. The array is first sized to the text
		/// length, which bounds the number of pieces, and then shrunk to the pieces found. A
		/// leading separator gives an empty first element, but a trailing one adds no empty last
		/// element: "a,b," gives a and b, and ",a" gives "" and a. A null or empty SourceValue
		/// gives an empty array.
		/// </summary>
		public static void StringToStringsArray(string SourceValue, ref string[] Value, string Separator)
		{
			int i, StringCounter, LastPos;
			if (! string.IsNullOrEmpty(SourceValue))
			{
				string[] TempArray = Value;
				int TempLength = StringLength(SourceValue);
				Value = new string[TempLength < 0 ? 0 : TempLength];
				if (TempLength > 0 && TempArray != null)
				{
					int TempSize = TempArray.Length;
					if (TempSize > TempLength)
						TempSize = TempLength;
					if (TempSize > 0)
						Array.Copy(TempArray, Value, TempSize);
				}
				StringCounter = 0;
				LastPos = 1;
				i = 1;
				while (i <= StringLength(SourceValue))
				{
					if (DelphiSystem.Copy(SourceValue, i, Separator?.Length ?? 0) == Separator)
					{
						Value[StringCounter] = DelphiSystem.Copy(SourceValue, LastPos, i - LastPos);
						StringCounter ++;
						i += Separator?.Length ?? 0;
						LastPos = i;
					}
					else
					  i ++;
				}
				// A piece after the last separator is added only if it is non-empty.
				if (i > LastPos)
				{
					Value[StringCounter] = DelphiSystem.Copy(SourceValue, LastPos, i - LastPos);
					StringCounter ++;
				}
				TempArray = Value;
				TempLength = StringCounter;
				Value = new string[TempLength < 0 ? 0 : TempLength];
				if (TempLength > 0 && TempArray != null)
				{
					int TempSize = TempArray.Length;
					if (TempSize > TempLength)
						TempSize = TempLength;
					if (TempSize > 0)
						Array.Copy(TempArray, Value, TempSize);
				}
			}
			else
			{
				Value = new string[0];
			}
		}

		/// <summary>
		/// True when Buffer starts with the bytes of UNICODE_PREAMBLE; shorter or null buffers give
		/// false.
		/// </summary>
		public static bool ContainsUnicodePreamble(byte[] Buffer)
		{
			int i;
			bool Result;
			if ((Buffer != null ? Buffer.Length : 0) >= UNICODE_PREAMBLE.Length)
			{
				Result = true;
				i = 0;
				do {
					if (Buffer[i] != UNICODE_PREAMBLE[i])
					{
						Result = false;
						break;
					}
					i ++;
				} while (!(i == UNICODE_PREAMBLE.Length));
			}
			else
			  Result = false;
			return Result;
		}

		/// <summary>
		/// True when either of the first two bytes is zero; buffers shorter than two bytes give
		/// false.
		/// </summary>
		public static bool ContainsUnicodeChars(byte[] Buffer)
		{
			int i;
			bool Result = false;
			if ((Buffer != null ? Buffer.Length : 0) >= 2)
			{
				i = 0;
				do {
					if (Buffer[i] == 0)
					{
						Result = true;
						break;
					}
					i ++;
				} while (!(i == 2));
			}
			return Result;
		}

		/// <summary>
		/// Releases each character set through edbcommon.FreeAndNil. The static constructor
		/// registers it with DelphiSystem.AddFinalization. The case-map arrays are not touched.
		/// </summary>
		public static void Finalization()
		{
			object TempDateFormatChars = DateFormatChars;
			edbcommon.FreeAndNil(ref TempDateFormatChars);
			DateFormatChars = TempDateFormatChars as TEDBCharSet;
			object TempTimeFormatChars = TimeFormatChars;
			edbcommon.FreeAndNil(ref TempTimeFormatChars);
			TimeFormatChars = TempTimeFormatChars as TEDBCharSet;
			object TempAMPMChars = AMPMChars;
			edbcommon.FreeAndNil(ref TempAMPMChars);
			AMPMChars = TempAMPMChars as TEDBCharSet;
			object TempNonPrintableChars = NonPrintableChars;
			edbcommon.FreeAndNil(ref TempNonPrintableChars);
			NonPrintableChars = TempNonPrintableChars as TEDBCharSet;
			object TempIdentifierChars = IdentifierChars;
			edbcommon.FreeAndNil(ref TempIdentifierChars);
			IdentifierChars = TempIdentifierChars as TEDBCharSet;
			object TempSecurityIdentifierChars = SecurityIdentifierChars;
			edbcommon.FreeAndNil(ref TempSecurityIdentifierChars);
			SecurityIdentifierChars = TempSecurityIdentifierChars as TEDBCharSet;
			object TempAlphaChars = AlphaChars;
			edbcommon.FreeAndNil(ref TempAlphaChars);
			AlphaChars = TempAlphaChars as TEDBCharSet;
			object TempLowerChars = LowerChars;
			edbcommon.FreeAndNil(ref TempLowerChars);
			LowerChars = TempLowerChars as TEDBCharSet;
			object TempUpperChars = UpperChars;
			edbcommon.FreeAndNil(ref TempUpperChars);
			UpperChars = TempUpperChars as TEDBCharSet;
			object TempHexChars = HexChars;
			edbcommon.FreeAndNil(ref TempHexChars);
			HexChars = TempHexChars as TEDBCharSet;
			object TempNumericChars = NumericChars;
			edbcommon.FreeAndNil(ref TempNumericChars);
			NumericChars = TempNumericChars as TEDBCharSet;
			object TempIncludeChars = IncludeChars;
			edbcommon.FreeAndNil(ref TempIncludeChars);
			IncludeChars = TempIncludeChars as TEDBCharSet;
			object TempSpaceChars = SpaceChars;
			edbcommon.FreeAndNil(ref TempSpaceChars);
			SpaceChars = TempSpaceChars as TEDBCharSet;
			object TempLineFeedChars = LineFeedChars;
			edbcommon.FreeAndNil(ref TempLineFeedChars);
			LineFeedChars = TempLineFeedChars as TEDBCharSet;
			object TempQuoteChars = QuoteChars;
			edbcommon.FreeAndNil(ref TempQuoteChars);
			QuoteChars = TempQuoteChars as TEDBCharSet;
			object TempExponentChars = ExponentChars;
			edbcommon.FreeAndNil(ref TempExponentChars);
			ExponentChars = TempExponentChars as TEDBCharSet;
			object TempSignChars = SignChars;
			edbcommon.FreeAndNil(ref TempSignChars);
			SignChars = TempSignChars as TEDBCharSet;
			object TempFormatChars = FormatChars;
			edbcommon.FreeAndNil(ref TempFormatChars);
			FormatChars = TempFormatChars as TEDBCharSet;
			object TempCommaTextChars = CommaTextChars;
			edbcommon.FreeAndNil(ref TempCommaTextChars);
			CommaTextChars = TempCommaTextChars as TEDBCharSet;
			object TempTagChars = TagChars;
			edbcommon.FreeAndNil(ref TempTagChars);
			TagChars = TempTagChars as TEDBCharSet;
		}

		/// <summary>
		/// Builds the shared state in a fixed order: the culture separators, then the character
		/// sets, then the case maps. The case maps read UpperChars and LowerChars, so they must
		/// come last. Only the first character of each culture separator is kept.
		/// </summary>
		public static void edbstringInit()
		{
			CurrencyDecimalChar = NumberFormatInfo.CurrentInfo.CurrencyDecimalSeparator[0];
			NumberDecimalChar = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0];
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
			// NonPrintableChars covers codes 0 to 32, space included, which is the range the SQL
			// scanner skips.
			NonPrintableChars = new TEDBCharSet();
			NonPrintableChars.AddCharRange((char) (0), (char) (32));
			// IdentifierChars: space, underscore, hyphen, parentheses, ASCII letters and digits,
			// and the listed high codes. SecurityIdentifierChars below is the same set plus '.'.
			IdentifierChars = new TEDBCharSet();
			IdentifierChars.AddChar((char) (32));
			IdentifierChars.AddChar((char) (95));
			IdentifierChars.AddChar((char) (45));
			IdentifierChars.AddChar((char) (40));
			IdentifierChars.AddChar((char) (41));
			IdentifierChars.AddCharRange((char) (65), (char) (90));
			IdentifierChars.AddCharRange((char) (97), (char) (122));
			IdentifierChars.AddCharRange((char) (48), (char) (57));
			IdentifierChars.AddChar((char) (131));
			IdentifierChars.AddChar((char) (138));
			IdentifierChars.AddChar((char) (140));
			IdentifierChars.AddChar((char) (142));
			IdentifierChars.AddChar((char) (154));
			IdentifierChars.AddChar((char) (156));
			IdentifierChars.AddCharRange((char) (158), (char) (159));
			IdentifierChars.AddCharRange((char) (192), (char) (214));
			IdentifierChars.AddCharRange((char) (216), (char) (246));
			IdentifierChars.AddCharRange((char) (248), (char) (255));
			SecurityIdentifierChars = new TEDBCharSet();
			SecurityIdentifierChars.AddChar((char) (32));
			SecurityIdentifierChars.AddChar((char) (46));
			SecurityIdentifierChars.AddChar((char) (95));
			SecurityIdentifierChars.AddChar((char) (45));
			SecurityIdentifierChars.AddChar((char) (40));
			SecurityIdentifierChars.AddChar((char) (41));
			SecurityIdentifierChars.AddCharRange((char) (65), (char) (90));
			SecurityIdentifierChars.AddCharRange((char) (97), (char) (122));
			SecurityIdentifierChars.AddCharRange((char) (48), (char) (57));
			SecurityIdentifierChars.AddChar((char) (131));
			SecurityIdentifierChars.AddChar((char) (138));
			SecurityIdentifierChars.AddChar((char) (140));
			SecurityIdentifierChars.AddChar((char) (142));
			SecurityIdentifierChars.AddChar((char) (154));
			SecurityIdentifierChars.AddChar((char) (156));
			SecurityIdentifierChars.AddCharRange((char) (158), (char) (159));
			SecurityIdentifierChars.AddCharRange((char) (192), (char) (214));
			SecurityIdentifierChars.AddCharRange((char) (216), (char) (246));
			SecurityIdentifierChars.AddCharRange((char) (248), (char) (255));
			// AlphaChars: underscore, ASCII letters and the same high codes as IdentifierChars,
			// with no digits; it decides which characters may start an identifier.
			AlphaChars = new TEDBCharSet();
			AlphaChars.AddChar((char) (95));
			AlphaChars.AddCharRange((char) (65), (char) (90));
			AlphaChars.AddCharRange((char) (97), (char) (122));
			AlphaChars.AddChar((char) (131));
			AlphaChars.AddChar((char) (138));
			AlphaChars.AddChar((char) (140));
			AlphaChars.AddChar((char) (142));
			AlphaChars.AddChar((char) (154));
			AlphaChars.AddChar((char) (156));
			AlphaChars.AddCharRange((char) (158), (char) (159));
			AlphaChars.AddCharRange((char) (192), (char) (214));
			AlphaChars.AddCharRange((char) (216), (char) (246));
			AlphaChars.AddCharRange((char) (248), (char) (255));
			// LowerChars and UpperChars pair up at a distance of 32 (97-122 with 65-90, 224-246
			// with 192-214, 248-254 with 216-222), which the case maps rely on.
			LowerChars = new TEDBCharSet();
			LowerChars.AddCharRange((char) (97), (char) (122));
			LowerChars.AddCharRange((char) (224), (char) (246));
			LowerChars.AddCharRange((char) (248), (char) (254));
			UpperChars = new TEDBCharSet();
			UpperChars.AddCharRange((char) (65), (char) (90));
			UpperChars.AddCharRange((char) (192), (char) (214));
			UpperChars.AddCharRange((char) (216), (char) (222));
			HexChars = new TEDBCharSet();
			HexChars.AddCharRange((char) (65), (char) (70));
			HexChars.AddCharRange((char) (97), (char) (102));
			HexChars.AddCharRange((char) (48), (char) (57));
			NumericChars = new TEDBCharSet();
			NumericChars.AddCharRange((char) (48), (char) (57));
			// IncludeChars is AlphaChars without the underscore: the characters
			// GetNextTextIndexWord keeps in a word.
			IncludeChars = new TEDBCharSet();
			IncludeChars.AddCharRange((char) (65), (char) (90));
			IncludeChars.AddCharRange((char) (97), (char) (122));
			IncludeChars.AddChar((char) (131));
			IncludeChars.AddChar((char) (138));
			IncludeChars.AddChar((char) (140));
			IncludeChars.AddChar((char) (142));
			IncludeChars.AddChar((char) (154));
			IncludeChars.AddChar((char) (156));
			IncludeChars.AddCharRange((char) (158), (char) (159));
			IncludeChars.AddCharRange((char) (192), (char) (214));
			IncludeChars.AddCharRange((char) (216), (char) (246));
			IncludeChars.AddCharRange((char) (248), (char) (255));
			// Within codes 0 to 255, SpaceChars is everything outside IncludeChars and the digits
			// 0 to 9, so punctuation and control codes split words while digits do neither.
			SpaceChars = new TEDBCharSet();
			SpaceChars.AddCharRange((char) (0), (char) (47));
			SpaceChars.AddCharRange((char) (58), (char) (64));
			SpaceChars.AddCharRange((char) (91), (char) (96));
			SpaceChars.AddCharRange((char) (123), (char) (130));
			SpaceChars.AddCharRange((char) (132), (char) (137));
			SpaceChars.AddChar((char) (139));
			SpaceChars.AddChar((char) (141));
			SpaceChars.AddCharRange((char) (143), (char) (153));
			SpaceChars.AddChar((char) (155));
			SpaceChars.AddChar((char) (157));
			SpaceChars.AddCharRange((char) (160), (char) (191));
			SpaceChars.AddChar((char) (215));
			SpaceChars.AddChar((char) (247));
			LineFeedChars = new TEDBCharSet();
			LineFeedChars.AddChar((char) (10));
			LineFeedChars.AddChar((char) (13));
			QuoteChars = new TEDBCharSet();
			QuoteChars.AddChar('"');
			QuoteChars.AddChar('\'');
			ExponentChars = new TEDBCharSet();
			ExponentChars.AddChar('E');
			ExponentChars.AddChar('e');
			SignChars = new TEDBCharSet();
			SignChars.AddChar('+');
			SignChars.AddChar('-');
			// FormatChars holds the letters that FormatString accepts after '%'.
			FormatChars = new TEDBCharSet();
			FormatChars.AddChar('s');
			FormatChars.AddChar('S');
			CommaTextChars = new TEDBCharSet();
			CommaTextChars.AddCharRange((char) (0), (char) (32));
			CommaTextChars.AddChar(',');
			TagChars = new TEDBCharSet();
			TagChars.AddChar('<');
			TagChars.AddChar('>');
			TagChars.AddChar('/');
			BuildLowerCharMaps();
			BuildUpperCharMaps();
		}

	}
}
