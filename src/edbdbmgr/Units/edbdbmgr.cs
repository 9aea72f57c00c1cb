/*
 * Declares sizing constants and type slots for the database manager unit. There are DEFAULT and
 * EXPAND byte pairs for cursors, statements, procedures and scripts. A nested UnitTypes class
 * declares private static fields typed with the manager classes and an object array.
 * InitializeUnit has an empty body, so calling it changes no state.
 */
using edbstring.Units;
using edbmath.Units;

namespace edbdbmgr.Units
{
    using Borland.Delphi.Units;
    using edbcommon.Units;
    using edbconfig.Units;
    using edbcursor.Units;
    using edbstmtmgr.Units;
    using edbprocmgr.Units;
    using edbscriptmgr.Units;
    using edbtype.Units;
    using edblockmgr.Units;

    public sealed class edbdbmgr
    {
        /// <summary>
        /// Hex values in decimal: cursors 0x20 = 32 and 0x10 = 16, statements 0x10 = 16 and 8.
        /// Procedures and scripts both use 8 and 4.
        /// </summary>
        public const byte DEFAULT_CURSOR_COUNT = 0x20;
        public const byte CURSOR_EXPAND_COUNT = 0x10;
        public const byte DEFAULT_STMT_COUNT = 0x10;
        public const byte STMT_EXPAND_COUNT = 8;
        public const byte DEFAULT_PROCEDURE_COUNT = 8;
        public const byte PROCEDURE_EXPAND_COUNT = 4;
        public const byte DEFAULT_SCRIPT_COUNT = 8;
        public const byte SCRIPT_EXPAND_COUNT = 4;

        private static class UnitTypes
        {
            private static object[] TEDBDatabaseObjects;
            private static TEDBDatabaseObjectsManager TEDBDatabaseObjectsManager;
            private static TEDBCursorsManager TEDBCursorsManager;
            private static TEDBStatementsManager TEDBStatementsManager;
            private static TEDBProceduresManager TEDBProceduresManager;
            private static TEDBScriptsManager TEDBScriptsManager;
            private static TEDBDatabaseManager TEDBDatabaseManager;
        }

        // unit initialization
        public static void InitializeUnit()
        {
        }
    }
}
