/*
 * Holds the engine's version identifiers, default file names and extensions, log, session, thread
 * and dead-session limits, per-platform file size ceilings and server names. It also has three
 * helpers that test, set and clear one bit of a 32-bit category mask. The helpers keep no state:
 * CategorySet only reads a mask, while SetCategory and ClearCategory rewrite the caller's variable
 * through ref. The static constructor forces the listed units' static initialization before
 * calling the empty Initialization.
 */
using System;

using Borland.Delphi;
using Borland.Delphi.Units;
using StringType = System.String;

namespace Evberel.TelriTia.Data.Engine.Units
{
  public sealed class edbenginemgr
  {
    /// <summary>
    /// The version and the build each appear twice, once as text and once as a number, so a change
    /// to one form needs the matching change to the other.
    /// </summary>
    public const StringType ENGINE_VERSION = "2.27";
    public const double ENGINE_VERSION_NUM = 2.27;
    public const char ENGINE_BUILD = '1';
    public const byte ENGINE_BUILD_NUM  = 1;
    public const StringType ENGINE_TYPE = "EDBDACCS";
    public const double ENGINE_CATALOG_VERSION_NUM = 2.05;

    public const byte SPECIAL_SESSION_COUNT = 2;

    /// <summary>
    /// Each extension begins with a period, so a name plus an extension, such as
    /// DEFAULT_CONFIG_NAME + DEFAULT_CONFIG_EXT, gives "EDBConfig.EDBCfg".
    /// </summary>
    public const StringType DEFAULT_CONFIG_NAME    = "EDBConfig";
    public const StringType DEFAULT_CONFIG_EXT     = ".EDBCfg";

    public const StringType DEFAULT_LOCK_EXT       = ".EDBLck";
    public const StringType DEFAULT_LOG_EXT        = ".EDBLog";

    public const StringType DEFAULT_ROWSET_EXT     = ".EDBTbl";
    public const StringType DEFAULT_INDEX_EXT      = ".EDBIdx";
    public const StringType DEFAULT_BLOB_EXT       = ".EDBBlb";
    public const StringType DEFAULT_PUBLISH_EXT    = ".EDBPbl";

    public const StringType DEFAULT_CATALOG_NAME   = "EDBDatabase";
    public const StringType DEFAULT_CATALOG_EXT    = ".EDBCat";
    public const StringType DEFAULT_BACKUP_EXT     = ".EDBBkp";
    public const StringType DEFAULT_UPDATE_EXT     = ".EDBUpd";
    public const StringType DEFAULT_COPY_EXT       = ".Old";
    public const StringType DEFAULT_TEMP_EXT       = ".Tmp";

    public const uint DEFAULT_MAX_LOG_FILE_SIZE    = 16777216; // 16 MB.
    public const uint MIN_LOG_FILE_SIZE            = 262144; // 256 KB.

    public const byte DEFAULT_SESSION_MGR_COUNT    = 128;
    public const byte SESSION_MGR_EXPAND_COUNT     = 64;

    /// <summary>
    /// The large-file limits are decimal, not binary: 1000000000000 is 10^12 bytes. They need long
    /// because they exceed uint's maximum of 4294967295.
    /// </summary>
    public const long WINDOWS_MAX_LARGE_FILE_SIZE        = 1000000000000; // 1000 GB
    public const long WINDOWS_MAX_LARGE_LOCKED_FILE_SIZE = 128000000000; // 128 GB
    /// <summary>
    /// 4000000000 is above int.MaxValue (2147483647) but below uint.MaxValue, which is why this
    /// constant and its neighbours are typed uint.
    /// </summary>
    public const uint WINDOWS_MAX_FILE_SIZE               = 4000000000; // 4 GB
    public const uint WINDOWS_MAX_LOCKED_FILE_SIZE        = 4000000000; // 4 GB

    public const long LINUX_MAX_LARGE_FILE_SIZE        = 1000000000000; // 1000 GB
    public const long LINUX_MAX_LARGE_LOCKED_FILE_SIZE = 128000000000; // 128 GB
    public const uint LINUX_MAX_FILE_SIZE               = 2000000000; // 2 GB
    public const uint LINUX_MAX_LOCKED_FILE_SIZE        = 2000000000; // 2 GB

    public const StringType DEFAULT_SIGNATURE          = "edb_signature";
    public const StringType DEFAULT_ENCRYPT_PASSWORD   = "<default-encryption-password>";

    public const StringType DEFAULT_SERVER_NAME        = "EDBSrvr";
    public const StringType DEFAULT_CMDLINE_NAME       = "EDBCmd";

    public const StringType DEFAULT_SERVER_DESC        = "TelriTia Server";

    /// <summary>
    /// Each default in this group is at least its MIN_ counterpart, for example
    /// DEFAULT_DEADSESSION_EXPIRATION 300 against MIN_DEADSESSION_EXPIRATION 10, and the interval
    /// pair is equal at 30.
    /// </summary>
    public const byte DEFAULT_THREAD_CACHE_SIZE        = 10;
    public const byte MIN_THREAD_CACHE_SIZE            = 1;

    public const byte DEFAULT_DEADSESSION_INTERVAL     = 30;
    public const byte MIN_DEADSESSION_INTERVAL         = 30;

    public const ushort DEFAULT_DEADSESSION_EXPIRATION = 300;
    public const byte MIN_DEADSESSION_EXPIRATION       = 10;

    public const byte DEFAULT_MAX_DEADSESSIONS         = 64;
    public const byte MIN_MAX_DEADSESSIONS             = 1;

    public const char ALL_ADDRESSES                    = '*';
    /// <summary>
    /// Tests one bit. For Categories 5 (binary 101) and CategoryNumber 2, 1 &lt;&lt; 2 is 4 and 5
    /// &amp; 4 is 4, so the result is true; CategoryNumber 1 gives 5 &amp; 2 = 0, which is false.
    /// C# masks an int shift count to its low five bits, so 32 acts as 0 and -1 as 31, and bit 31
    /// is the sign bit.
    /// </summary>
    public static bool CategorySet(System.Int32 Categories, System.Int32 CategoryNumber)
    {
      return (Categories & (1 << CategoryNumber)) != 0;
    }
    
    /// <summary>
    /// ORs the bit into the caller's variable, so setting a bit that is already set changes
    /// nothing. For example, 5 with CategoryNumber 2 stays 5, and 5 with CategoryNumber 1 becomes
    /// 7.
    /// </summary>
    public static void SetCategory(ref System.Int32 Categories, System.Int32 CategoryNumber)
    {
      Categories = Categories | (1 << CategoryNumber);
    }
    
    /// <summary>
    /// ANDs with the complement of the bit so every other bit survives. Categories 7 with
    /// CategoryNumber 1 uses ~2, whose low bits are 101, giving 5; clearing a bit that is already
    /// clear changes nothing.
    /// </summary>
    public static void ClearCategory(ref System.Int32 Categories, System.Int32 CategoryNumber)
    {
      Categories = Categories & (~(1 << CategoryNumber));
    }

    
    /// <summary>
    /// Names each of this unit's types once, as a private field named after its type.
    /// </summary>
    private class UnitTypes
    {
      private TEDBEngineOSFileManager TEDBEngineOSFileManager;
      private TEDBEngineLargeOSFileManager TEDBEngineLargeOSFileManager;
      private TEDBEngineManagerSettings TEDBEngineManagerSettings;
      private TEDBEngineSessionManager TEDBEngineSessionManager;
      private TEDBDebugStringsList TEDBDebugStringsList;
      private TEDBEngineManager TEDBEngineManager;
    }

    /// <summary>
    /// Forces the static initialization of the listed types, in this order, before Initialization
    /// runs. The first entry is this class, and the runtime returns from it at once because its
    /// initializer is already in progress on this thread.
    /// </summary>
    static edbenginemgr()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbenginemgr).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbtype).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommon).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbenv).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbfilemgr).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbosfilemgr).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbmemfilemgr).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbsessionmgr).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconfig).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbstring).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edberror).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconsts).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbmath).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblogmgr).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbdatetime).TypeHandle);
      Initialization();
    }

    /// <summary>
    /// Its body is empty, so the visible effect of the static constructor is only the forced
    /// initialization of the other types.
    /// </summary>
    public static void Initialization()
    {
    }
  }
}
