/*
 * Declares the progress interval constants: the default 0x3e8, which is 1000 and ten times the
 * minimum of 100. UnitTypes holds the progress type fields.
 */
namespace edbprogress.Units
{
    using Borland.Delphi.Units;
    using edbtype.Units;
    using edbcommon.Units;

    public sealed class edbprogress
    {
        public const ushort DEFAULT_PROGRESS_INTERVAL = 0x3e8;
        public const byte MIN_PROGRESS_INTERVAL = 100;

        private static class UnitTypes
        {
            private static TEDBProgressInfo TEDBProgressInfo;
            private static TEDBProgress TEDBProgress;
        }

        // unit initialization
        public static void InitializeUnit()
        {
        }
    }
}
