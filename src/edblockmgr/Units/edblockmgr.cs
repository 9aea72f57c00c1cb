/*
 * Declares the default lock file name "edb.lock" and a UnitTypes class with one private static
 * TEDBLockManager field. InitializeUnit has an empty body.
 */
namespace edblockmgr.Units
{
    using Borland.Delphi.Units;
    using edbtype.Units;
    using edbcommon.Units;
    using edbconfig.Units;
    using edbfilemgr.Units;
    using edberror.Units;
    using edbconsts.Units;
    using edbenv.Units;

    public sealed class edblockmgr
    {
        public const string DEFAULT_LOCK_FILE_NAME = "edb.lock";

        private static class UnitTypes
        {
            private static TEDBLockManager TEDBLockManager;
        }

        // unit initialization
        public static void InitializeUnit()
        {
        }
    }
}
