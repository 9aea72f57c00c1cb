/*
 * Holds three read-direction byte constants and groups TEDBSearchType, TEDBNavigator and an array
 * of TEDBNavigator. Beyond that, it only initializes edbvalue and edbcommon in its static
 * constructor before the empty setup hook.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using edbvalue.Units;
using edbcommon.Units;
namespace edbnavigate.Units
{
    #region Class edbnavigate
    public sealed class edbnavigate
    {
        #region FIELDS

        /// <summary>
        /// The three codes are distinct: 0, 1 and 2. As const fields they are compiled into
        /// callers, so changing one means rebuilding every user.
        /// </summary>
        public const byte READ_CURRENT = 0;
        public const byte READ_FORWARD = 1;
        public const byte READ_BACKWARD = 2;

        #endregion

        #region TYPE

        #region TEDBNavigate

        static class UnitTypes
        {
            static TEDBSearchType TEDBSearchType;
            static TEDBNavigator TEDBNavigator;
            static TEDBNavigator[] TEDBNavigators;
        }

        #endregion

        #endregion

        #region METHODS

        public static void InitializeUnit()
        {
        }

        #endregion


        #region CONSTRUCTOR

        static edbnavigate()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbnavigate).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (Borland.Delphi.Units.System).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbvalue.Units.edbvalue).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbcommon.Units.edbcommon).TypeHandle);

            InitializeUnit();
        }

        #endregion
    }

    #endregion
}
