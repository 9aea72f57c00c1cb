/*
 * Provides string helpers for backslash-separated paths and file names, comparers for file locks
 * and file names, and groups the file, lock, stream and manager types. Positions from
 * edbstring.RPos are treated as 1-based, with 0 meaning not found, to match the 1-based Copy that
 * cuts the strings. The backslash helpers trim their input first and add or remove one character;
 * the RemoveAll variants loop over them. The static constructor initializes the dependencies
 * before the empty setup hook.
 */
using System.Runtime.InteropServices;
using Borland.Delphi;
using edberror.Units;
using edbcommon.Units;
namespace edbfilemgr.Units
{
    #region Class edbfilemgr

    public sealed class edbfilemgr
    {
        #region FIELDS

        public const ushort DEFAULT_LOCK_COUNT = 2048;
        public const ushort LOCK_EXPAND_COUNT = 1024;
        public const uint DEFAULT_MAX_FILE_SIZE = 2000000000;
        public const ushort DEFAULT_FILE_COUNT = 512;
        public const byte FILE_EXPAND_COUNT = 128;
        public const char PathDelim = '\\';
        public const char DriveDelim = ':';
        public const char ExtDelim = '.';
        public const char UNCPathDelim = '/';

        #endregion

        #region TYPE

        #region TEDBFileMgr

        static class UnitTypes
        {
            static TEDBFileLock TEDBFileLock;
            static TEDBFileLock[] TEDBFileLocks;
            static TEDBFile TEDBFile;
            static TEDBFile[] TEDBFiles;
            static TEDBFileManager TEDBFileManager;
            static TEDBFileStream TEDBFileStream;
        }

        #endregion

        #endregion

        #region METHODS


        /// <summary>
        /// Orders a lock against Offset by its BeginOffset alone: -1 when the lock starts earlier,
        /// 1 when it starts later, 0 when they are equal. Example: BeginOffset 100 against Offset
        /// 200 gives -1. The lock's length plays no part.
        /// </summary>
        public static int CompareLocks(TEDBFileLock LockToCompare,
            [In] long Offset)
        {
            int result = 0;

            if (LockToCompare.BeginOffset < Offset)
            {
                result = -1;
            }
            else
            {
                if (LockToCompare.BeginOffset > Offset)
                {
                    result = 1;
                }
            }

            return result;
        }

        /// <summary>
        /// The sign of the result is the one edbstring.CompareString gives for the stored FileName
        /// against the given name.
        /// </summary>
        public static int CompareFileNames(TEDBFile FileToCompare,
            [In] string FileNameToCompare)
        {
            int result = edbstring.Units.edbstring.CompareString(
                FileToCompare.FileName, FileNameToCompare);

            return result;
        }

        /// <summary>
        /// Has edbstring.ReplaceString swap "/" for "\\", so the backslash-based helpers below can
        /// parse the result.
        /// </summary>
        public static string ConvertUNCPathDelims(
            [In] string Value)
        {
            string result = edbstring.Units.edbstring.ReplaceString(Value, "/", "\\",
                false);

            return result;
        }

        /// <summary>
        /// Cuts the path at the last backslash and drops that backslash. Example: C:\db\a.edb has
        /// its last backslash at 6, so Copy(1, 5) gives C:\db. With no backslash the input comes
        /// back whole.
        /// </summary>
        public static string ExtractFilePath(
            [In] string Value)
        {
            int delimPos;

            string result = Value;
            delimPos = edbstring.Units.edbstring.RPos
                ("\\", result);

            if (delimPos > 0)
            {
                result = Borland.Delphi.Units.System.Copy(result, 1, delimPos - 1);
            }

            return result;
        }

        /// <summary>
        /// Keeps what follows the last backslash. Copy stops at the end of the string, so passing
        /// the full length as the count is enough. Example: C:\db\a.edb gives a.edb. With no
        /// backslash the input comes back whole.
        /// </summary>
        public static string ExtractFileName(
            [In] string Value)
        {
            int delimPos;

            string result = Value;
            delimPos = edbstring.Units.edbstring.RPos
                ("\\", result);

            if (delimPos > 0)
            {
                result = Borland.Delphi.Units.System.Copy(result, delimPos + 1,
                    (result != null ? result.Length : 0));
            }

            return result;
        }

        /// <summary>
        /// The extension is removed only when the last dot lies after the last backslash, so a dot
        /// in a folder name is left alone. An empty Ext strips any extension. Otherwise the tail
        /// from the dot, dot included, must match Ext by edbstring.SameString. Example: a.edb with
        /// Ext .edb gives extPos 2 and delimPos 0, so Copy(1, 1) returns a.
        /// </summary>
        public static string ExtractFileRoot(
            [In] string Value,
            [In] string Ext)
        {
            int extPos;
            int delimPos;

            string result = Value;
            extPos = edbstring.Units.edbstring.RPos
                (".", result);
            delimPos = edbstring.Units.edbstring.RPos
                ("\\", result);

            if ((extPos > 0) && (delimPos < extPos))
            {
                if (Borland.Delphi.Units.System.CompareStr(Ext, "") == 0 ||
                    ((Borland.Delphi.Units.System.CompareStr(Ext, "") != 0) &&
                        (edbstring.Units.edbstring.SameString(Borland.Delphi.Units.System.Copy(result, extPos,
                            edbstring.Units.edbstring.StringLength(result)), Ext))))
                {
                    result = Borland.Delphi.Units.System.Copy(result, 1, extPos - 1);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the tail from the last dot, dot included, or an empty string when there is no
        /// dot. Backslash positions are not checked. Example: a.edb gives .edb.
        /// </summary>
        public static string ExtractFileExt(
            [In] string Value)
        {
            int extPos;

            string result = "";

            extPos = edbstring.Units.edbstring.RPos
                (".", Value);

            if (extPos > 0)
            {
                result = Borland.Delphi.Units.System.Copy(Value, extPos,
                    edbstring.Units.edbstring.StringLength(Value));
            }

            return result;
        }

        /// <summary>
        /// Replaces the tail from the last dot with NewExt, so NewExt must carry its own dot.
        /// Example: a.edb with .bak gives a.bak. With no dot, Value is returned without NewExt.
        /// </summary>
        public static string ChangeFileExt(
            [In] string Value,
            [In] string NewExt)
        {
            int extPos;

            string result = Value;
            extPos = edbstring.Units.edbstring.RPos
                (".", result);

            if (extPos > 0)
            {
                result = Borland.Delphi.Units.System.Copy(result, 1, extPos - 1) + NewExt;
            }

            return result;
        }

        /// <summary>
        /// When Value already ends in OldExt, ChangeFileExt swaps that extension; a match means a
        /// dot exists, so the swap always happens. Otherwise NewExt is appended to the trimmed
        /// value. With OldExt .tmp and NewExt .edb: a.tmp gives a.edb, a gives a.edb, and a.txt
        /// gives a.txt.edb. An empty OldExt always appends.
        /// </summary>
        public static string EnsureFileExt(
            [In] string Value,
            [In] string OldExt,
            [In] string NewExt)
        {
            string result;

            if ((Borland.Delphi.Units.System.CompareStr(OldExt, "") != 0) &&
                (edbstring.Units.edbstring.SameString(
                    ExtractFileExt(Value), OldExt)))
            {
                result = ChangeFileExt(edbstring.Units.edbstring.TrimString(Value), NewExt);
            }
            else
            {
                result = edbstring.Units.edbstring.TrimString(Value) + NewExt;
            }

            return result;
        }

        public static string ExcludeLeadingBackslash(
            [In] string Value)
        {
            string result;

            result = edbstring.Units.edbstring.TrimString(Value);

            // The empty check guards result[0], which is 0-based. Copy from position 2 is 1-based,
            // so it drops that same first character.
            if ((Borland.Delphi.Units.System.CompareStr(result, "") != 0) && (result[0] == '\\'))
            {
                result = Borland.Delphi.Units.System.Copy(result, 2,
                    edbstring.Units.edbstring.StringLength(result) - 1);
            }

            return result;
        }

        public static string IncludeTrailingBackslash(
            [In] string Value)
        {
            string result;

            result = edbstring.Units.edbstring.TrimString(Value);

            // An empty trimmed string stays empty, so no lone backslash is produced. Copy(result,
            // length, 1) reads the last character.
            if ((Borland.Delphi.Units.System.CompareStr(result, "") != 0) &&
                (Borland.Delphi.Units.System.CompareStr(Borland.Delphi.Units.System.Copy(result,
                    edbstring.Units.edbstring.StringLength(result), 1), "\\") != 0))
            {
                result += "\\";
            }

            return result;
        }

        public static string ExcludeTrailingBackslash(
            [In] string Value)
        {
            string result;

            result = edbstring.Units.edbstring.TrimString(Value);

            if ((Borland.Delphi.Units.System.CompareStr(result, "") != 0) &&
                (Borland.Delphi.Units.System.CompareStr(Borland.Delphi.Units.System.Copy(result,
                    edbstring.Units.edbstring.StringLength(result), 1), "\\") == 0))
            {
                result = Borland.Delphi.Units.System.Copy(result, 1, edbstring.Units.edbstring.StringLength(result) - 1);
            }

            return result;
        }

        public static string RemoveAllBackslashes(
            [In] string Value)
        {
            string result;

            result = RemoveAllLeadingBackslashes(Value);
            result = RemoveAllTrailingBackslashes(result);

            return result;
        }

        /// <summary>
        /// Each call removes one backslash, so the loop runs until the first character is something
        /// else. For an empty string Copy returns an empty string and the loop ends. Example:
        /// \\\data gives data.
        /// </summary>
        public static string RemoveAllLeadingBackslashes(
            [In] string Value)
        {
            string result;

            result = ExcludeLeadingBackslash(Value);

            while (Borland.Delphi.Units.System.CompareStr(Borland.Delphi.Units.System.Copy(result, 1, 1), "\\") == 0)
            {
                result = ExcludeLeadingBackslash(result);
            }

            return result;
        }

        /// <summary>
        /// Works like the leading version from the other end. Example: C:\db\\ gives C:\db.
        /// </summary>
        public static string RemoveAllTrailingBackslashes(
            [In] string Value)
        {
            string result;

            result = ExcludeTrailingBackslash(Value);

            while (Borland.Delphi.Units.System.CompareStr(Borland.Delphi.Units.System.Copy(result,
                edbstring.Units.edbstring.StringLength(result), 1), "\\") == 0)
            {
                result = ExcludeTrailingBackslash(result);
            }

            return result;
        }

        public static string IncludeTrailingUNCSlash(
            [In] string Value)
        {
            string result;

            result = edbstring.Units.edbstring.TrimString(Value);

            if ((Borland.Delphi.Units.System.CompareStr(result, "") != 0) &&
                (Borland.Delphi.Units.System.CompareStr(Borland.Delphi.Units.System.Copy(result,
                    edbstring.Units.edbstring.StringLength(result), 1), "/") != 0))
            {
                result += "/";
            }

            return result;
        }

        public static string ExcludeTrailingUNCSlash(
            [In] string Value)
        {
            string result;

            result = edbstring.Units.edbstring.TrimString(Value);

            if (Borland.Delphi.Units.System.CompareStr(Borland.Delphi.Units.System.Copy(result,
                edbstring.Units.edbstring.StringLength(result), 1), "/") == 0)
            {
                result = Borland.Delphi.Units.System.Copy(result, 1, edbstring.Units.edbstring.StringLength(result) - 1);
            }

            return result;
        }


        /// <summary>
        /// Takes the file name first and then the extension. Example: C:\db\a.edb with Ext .edb
        /// gives a.
        /// </summary>
        public static string StripFilePathAndExtension(
            [In] string Value,
            [In] string Ext)
        {
            string result;

            result = ExtractFileRoot(ExtractFileName(Value), Ext);

            return result;
        }

        public static void InitializeUnit()
        {
        }

        #endregion


        #region CONSTRUCTOR

        static edbfilemgr()
        {
            // Runs these static constructors in list order before InitializeUnit.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbfilemgr).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (Borland.Delphi.Units.System).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbtype.Units.edbtype).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbcommon.Units.edbcommon).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbenv.Units.edbenv).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbstring.Units.edbstring).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edberror.Units.edberror).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbconsts.Units.edbconsts).TypeHandle);

            InitializeUnit();
        }

        #endregion
    }

    #endregion
}
