/*
 * Declares row lock and status constants for the session manager unit. DEFAULT_ROW_LOCK_RETRIES is
 * 15 and DEFAULT_ROW_LOCK_WAIT is 100. A nested UnitTypes class holds private static fields typed
 * with the login, row lock protocol, progress, message and session manager types. InitializeUnit
 * has an empty body.
 */
namespace edbsessionmgr.Units
{
    using Borland.Delphi.Units;
    using edbtype.Units;
    using edbcommon.Units;
    using edbconfig.Units;
    using edbdbmgr.Units;
    using edbprogress.Units;

    public sealed class edbsessionmgr
    {
        public const byte DEFAULT_ROW_LOCK_RETRIES = 15;
        public const byte DEFAULT_ROW_LOCK_WAIT = 100;
        /// <summary>
        /// The three status codes are distinct consecutive values, 0 to 2.
        /// </summary>
        public const byte START_STATUS = 0;
        public const byte ABORT_STATUS = 1;
        public const byte END_STATUS = 2;

        private static class UnitTypes
        {
            private static TEDBLoginEvent TEDBLoginEvent;
            private static TEDBHandledLoginEvent TEDBHandledLoginEvent;
            private static TEDBRowLockProtocol TEDBRowLockProtocol;
            private static TEDBProgressEvent TEDBProgressEvent;
            private static TEDBStatusMessageEvent TEDBStatusMessageEvent;
            private static TEDBLogMessageEvent TEDBLogMessageEvent;
            private static TEDBSessionProgress TEDBSessionProgress;
            private static TEDBSessionManager TEDBSessionManager;
        }

        // unit initialization
        public static void InitializeUnit()
        {
        }
    }
}
