/*
 * Declares a UnitTypes class holding one private static TEDBProcedureManager field, with an empty
 * InitializeUnit.
 */
namespace edbprocmgr.Units
{
    using Borland.Delphi.Units;
    using edbtype.Units;
    using edbcommon.Units;
    using edbcursor.Units;
    using edbparam.Units;

    public sealed class edbprocmgr
    {
        private static class UnitTypes
        {
            private static TEDBProcedureManager TEDBProcedureManager;
        }

        // unit initialization
        public static void InitializeUnit()
        {
        }
    }
}
