/*
 * Helpers for the database engine's file handling: three-way comparisons that order file locks by
 * start offset and file records by name, plus string routines that take apart and rebuild
 * Windows-style paths. The path routines are built on edbstring's search, trim, length and compare
 * calls and on two private helpers, Copy and IsSame, which use one-based positions and treat null
 * as empty. Several routines compose others: StripFilePathAndExtension feeds ExtractFileName into
 * ExtractFileRoot, and the RemoveAll methods repeat the single-backslash Exclude methods until
 * none is left.
 */
namespace Evberel.TelriTia.Data.Engine.Units
{
    public sealed class edbfilemgr
    {
        public const ushort DEFAULT_LOCK_COUNT = 2048;
        public const ushort LOCK_EXPAND_COUNT = 1024;
        public const uint DEFAULT_MAX_FILE_SIZE = 2000000000u;
        public const ushort DEFAULT_FILE_COUNT = 512;
        public const byte FILE_EXPAND_COUNT = 128;
        public const byte FILETXN_EXPAND_COUNT = 64;
        public const byte FILEWRITE_EXPAND_COUNT = 16;
        public const byte FILELOCK_EXPAND_COUNT = 2;
        public const char PATH_DELIM = '\\';
        public const char DRIVE_DELIM = ':';
        public const char EXT_DELIM = '.';
        public const char UNCPATH_DELIM = '\\';

        /// <summary>
        /// Returns -1, 0 or 1 by comparing only BeginOffset with Offset, so a lock starting at 100
        /// compares equal to offset 100 whatever else it covers.
        /// </summary>
        public static int CompareLocks(TEDBFileLock LockToCompare, long Offset)
        {
            int result = 0;
            if (LockToCompare.BeginOffset < Offset)
            {
                result = -1;
            }
            else if (LockToCompare.BeginOffset > Offset)
            {
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Ordering and equality of names follow edbstring.CompareString, so any case rules come
        /// from that routine.
        /// </summary>
        public static int CompareFileNames(TEDBFile FileToCompare, string FileNameToCompare)
        {
            return edbstring.CompareString(FileToCompare.FileName, FileNameToCompare);
        }

        /// <summary>
        /// A path counts as absolute when its first character is a backslash or slash, or when
        /// StringPos reports a nonzero position for ":\", so "\data" and "C:\data" are absolute
        /// while "data\x.edb" is relative.
        /// </summary>
        public static bool IsRelativePath(string Value)
        {
            bool result = true;
            if (IsSame(Copy(Value, 1, 1), "\\") || IsSame(Copy(Value, 1, 1), "/") || edbstring.StringPos(":\\", Value) != 0)
            {
                result = false;
            }
            return result;
        }

        public static string ConvertUNCPathDelims(string Value)
        {
            return edbstring.ReplaceString(Value, "\\", "\\", false);
        }

        /// <summary>
        /// Positions from RPos are used as one-based, with 0 meaning absent. For "C:\dir\file.dat"
        /// the last backslash is at 7, giving "C:\dir" with no trailing backslash. A slash, as in
        /// an absolute Unix path, delimits too. With no delimiter the input comes back unchanged.
        /// </summary>
        public static string ExtractFilePath(string Value)
        {
            string result = Value;
            // RPos gives 0 when a delimiter is absent, so the larger of the two positions is
            // whichever delimiter comes last; "a/b\c" splits at the backslash.
            int delimPos = System.Math.Max(edbstring.RPos("\\", result), edbstring.RPos("/", result));
            if (delimPos > 0)
            {
                result = Copy(result, 1, delimPos - 1);
            }
            return result;
        }

        public static string ExtractFileName(string Value)
        {
            string result = Value;
            int delimPos = System.Math.Max(edbstring.RPos("\\", result), edbstring.RPos("/", result));
            if (delimPos > 0)
            {
                // The count passed is the full length, and Copy trims it to what remains:
                // "C:\dir\file.dat" gives "file.dat", and a trailing delimiter gives an empty
                // name.
                result = Copy(result, delimPos + 1, result?.Length ?? 0);
            }
            return result;
        }

        public static string ExtractFileRoot(string Value, string Ext)
        {
            string result = Value;
            int extPos = edbstring.RPos(".", result);
            int delimPos = edbstring.RPos("\\", result);
            // The dot must follow the last backslash, so in "C:\v1.2\file" the dot inside the
            // directory name is not taken as an extension.
            if (extPos > 0 && delimPos < extPos)
            {
                // An empty Ext strips any extension; otherwise the extension, dot included, must
                // match Ext through SameString, so "file.dat" with ".dat" gives "file" but with
                // ".edb" stays unchanged.
                if (IsSame(Ext, "") || edbstring.SameString(Copy(result, extPos, edbstring.StringLength(result)), Ext))
                {
                    result = Copy(result, 1, extPos - 1);
                }
            }
            return result;
        }

        public static string ExtractFileExt(string Value)
        {
            string result = "";
            int extPos = edbstring.RPos(".", Value);
            if (extPos > 0)
            {
                // The dot is kept and only the last one counts: "a.b.dat" yields ".dat".
                result = Copy(Value, extPos, edbstring.StringLength(Value));
            }
            return result;
        }

        public static string ChangeFileExt(string Value, string NewExt)
        {
            string result = Value;
            int extPos = edbstring.RPos(".", result);
            if (extPos > 0)
            {
                // NewExt replaces everything from the last dot onward as given, so "a.dat" with
                // ".edb" becomes "a.edb"; a value with no dot comes back unchanged.
                result = Copy(result, 1, extPos - 1) + NewExt;
            }
            return result;
        }

        public static string EnsureFileExt(string Value, string OldExt, string NewExt)
        {
            // "db.tmp" with OldExt ".tmp" and NewExt ".edb" becomes "db.edb", while "db" falls to
            // the append below and also becomes "db.edb".
            if (!IsSame(OldExt, "") && edbstring.SameString(ExtractFileExt(Value), OldExt))
            {
                return ChangeFileExt(edbstring.TrimString(Value), NewExt);
            }
            return edbstring.TrimString(Value) + NewExt;
        }

        public static string ExcludeLeadingBackslash(string Value)
        {
            string result = edbstring.TrimString(Value);
            if (!IsSame(result, "") && result[0] == '\\')
            {
                // Only one backslash is removed, so "\\x" becomes "\x".
                result = Copy(result, 2, edbstring.StringLength(result) - 1);
            }
            return result;
        }

        public static string IncludeTrailingBackslash(string Value)
        {
            string result = edbstring.TrimString(Value);
            // Copy at the string's length with count 1 reads its last character.
            if (!IsSame(result, "") && !IsSame(Copy(result, edbstring.StringLength(result), 1), "\\"))
            {
                result += "\\";
            }
            return result;
        }

        public static string ExcludeTrailingBackslash(string Value)
        {
            string result = edbstring.TrimString(Value);
            if (!IsSame(result, "") && IsSame(Copy(result, edbstring.StringLength(result), 1), "\\"))
            {
                result = Copy(result, 1, edbstring.StringLength(result) - 1);
            }
            return result;
        }

        public static string RemoveAllBackslashes(string Value)
        {
            string result = RemoveAllLeadingBackslashes(Value);
            result = RemoveAllTrailingBackslashes(result);
            return result;
        }

        public static string RemoveAllLeadingBackslashes(string Value)
        {
            string result = ExcludeLeadingBackslash(Value);
            // Each pass trims whitespace and drops one backslash; the loop ends when the first
            // character is anything else or the string is empty, since Copy then returns an empty
            // string.
            while (IsSame(Copy(result, 1, 1), "\\"))
            {
                result = ExcludeLeadingBackslash(result);
            }
            return result;
        }

        public static string RemoveAllTrailingBackslashes(string Value)
        {
            string result = ExcludeTrailingBackslash(Value);
            // Mirrors the leading loop, reading the last character each pass until it is no longer
            // a backslash.
            while (IsSame(Copy(result, edbstring.StringLength(result), 1), "\\"))
            {
                result = ExcludeTrailingBackslash(result);
            }
            return result;
        }

        public static string IncludeTrailingUNCSlash(string Value)
        {
            string result = edbstring.TrimString(Value);
            // Appends a backslash only to non-empty trimmed text that lacks one, as
            // IncludeTrailingBackslash does.
            if (!IsSame(result, "") && !IsSame(Copy(result, edbstring.StringLength(result), 1), "\\"))
            {
                result += "\\";
            }
            return result;
        }

        public static string ExcludeTrailingUNCSlash(string Value)
        {
            string result = edbstring.TrimString(Value);
            // No empty check is needed: for empty text Copy returns an empty string, the test
            // fails, and the value comes back as is.
            if (IsSame(Copy(result, edbstring.StringLength(result), 1), "\\"))
            {
                result = Copy(result, 1, edbstring.StringLength(result) - 1);
            }
            return result;
        }

        public static string StripFilePathAndExtension(string Value, string Ext)
        {
            // The path is removed first, then the extension: "C:\dir\file.dat" with ".dat" gives
            // "file".
            return ExtractFileRoot(ExtractFileName(Value), Ext);
        }

        // One-based substring that clamps its bounds and treats null as empty.
        private static string Copy(string value, int index, int count)
        {
            if (value == null)
            {
                return "";
            }
            // Bounds are clamped, not rejected: Copy("abc", 2, 10) gives "bc", Copy("abc", 0, 1)
            // gives "a", and Copy("abc", 4, 1) gives "".
            if (index < 1)
            {
                index = 1;
            }
            if (index > value.Length || count <= 0)
            {
                return "";
            }
            if (count > value.Length - index + 1)
            {
                count = value.Length - index + 1;
            }
            return value.Substring(index - 1, count);
        }

        // Ordinal equality that treats null as empty.
        private static bool IsSame(string left, string right)
        {
            // The ordinal comparison is case-sensitive, and null equals "", so IsSame(null, "") is
            // true.
            return string.CompareOrdinal(left ?? "", right ?? "") == 0;
        }
    }
}
