/*
 * Holds the engine's shared constants for version, file extensions, sizes and session counts, plus
 * three static helpers that test, set and clear one bit of an int treated as a set of category
 * numbers.
 */
using System;
using edbconfig.Units;
using edbcommon.Units;
using edbenv.Units;
using edbfilemgr.Units;
using edbosfilemgr.Units;
using edbmemfilemgr.Units;
using edblogmgr.Units;
using edbsessionmgr.Units;
using Borland.Delphi;
using Borland.Delphi.System;
using Borland.Delphi.Classes;

namespace edbenginemgr.Units
{
	public sealed class edbenginemgr
    {
        public const string ENGINE_VERSION = "1.09";
        public const double ENGINE_VERSION_NUM = 1.09;
        public const char ENGINE_BUILD = '4';
        public const byte ENGINE_BUILD_NUM = 4;
        public const string ENGINE_TYPE = "EDBDACCS";

        public const byte MAX_LIMITED_SESSIONS = 5;

        public const string DEFAULT_CONFIG_NAME = "EDBConfig";
        public const string DEFAULT_CONFIG_EXT = ".EDBCfg";
        public const string DEFAULT_LOCK_EXT = ".EDBLck";
        public const string DEFAULT_LOG_EXT = ".EDBLog";
        public const string DEFAULT_ROWSET_EXT = ".EDBTbl";
        public const string DEFAULT_INDEX_EXT = ".EDBIdx";
        public const string DEFAULT_BLOB_EXT = ".EDBBlb";
        public const string DEFAULT_REPLICATE_EXT = ".EDBRep";
        public const string DEFAULT_CATALOG_NAME = "EDBDatabase";
        public const string DEFAULT_CATALOG_EXT = ".EDBCat";
        public const string DEFAULT_BACKUP_EXT = ".EDBBkp";
        public const string DEFAULT_COPY_EXT = ".Old";

        /// <summary>
        /// 1048576 bytes is 1 MiB; the minimum below, 262144, is a quarter of that default.
        /// </summary>
        public const uint DEFAULT_MAX_LOG_FILE_SIZE = 1048576;
        public const uint MIN_LOG_FILE_SIZE = 262144;

        public const byte DEFAULT_SESSION_MGR_COUNT = 128;
        public const byte SESSION_MGR_EXPAND_COUNT = 64;

        public const Int64 WINDOWS_MAX_LARGE_FILE_SIZE = 128000000000;
        public const uint WINDOWS_MAX_FILE_SIZE = 4000000000;

        public const string DEFAULT_SIGNATURE = "edb_signature";
        public const string DEFAULT_ENCRYPT_PASSWORD = "<ENCRYPT_PASSWORD>";

        /// <summary>
        /// Builds a mask by shifting 1 left by CategoryNumber and ANDs it with Categories:
        /// Categories 5 (binary 101) with CategoryNumber 2 gives 5 &amp; 4 = 4, so true. C# keeps
        /// only the low five bits of an int shift count, so CategoryNumber 32 acts as 0.
        /// </summary>
        public static bool CategorySet(int Categories, int CategoryNumber)
        {
            bool Result = ((Categories & (1 << CategoryNumber)) != 0);
            return Result;
        }

        /// <summary>
        /// ORs the same one-bit mask in, so setting a bit that is already set leaves Categories
        /// unchanged.
        /// </summary>
        public static void SetCategory(ref int Categories, int CategoryNumber)
        {
            Categories = Categories | (1 << CategoryNumber);
        }

        /// <summary>
        /// ANDs with the inverted mask to clear only that bit: Categories 7 with CategoryNumber 1
        /// becomes 7 &amp; ~2 = 5.
        /// </summary>
        public static void ClearCategory(ref int Categories, int CategoryNumber)
        {
            Categories = Categories & ~(1 << CategoryNumber);
        }
    }
}
