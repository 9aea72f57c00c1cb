/*
 * Declares a UnitTypes class holding one private static TEDBScriptManager field, with an empty
 * InitializeUnit.
 */
namespace edbscriptmgr.Units
{
    using Borland.Delphi.Units;
    using edbtype.Units;
    using edbcommon.Units;
    using edbcursor.Units;
    using edbparam.Units;

    public sealed class edbscriptmgr
    {
        private static class UnitTypes
        {
            private static TEDBScriptManager TEDBScriptManager;
        }

        // unit initialization
        public static void InitializeUnit()
        {
        }
    }
}
