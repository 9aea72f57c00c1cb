/*
 * Groups the row-value types under a class whose only behaviour is its static constructor: static
 * and computed row values, a blob memory stream, the row expression evaluator and row locks. That
 * constructor initializes edbtype through edbmath, edbeval and edbtypefunc included, in the listed
 * order, and then calls the empty setup hook.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using edbvalue.Units;
using edberror.Units;
using edbconfig.Units;
using edbconsts.Units;
using edbcommon.Units;
using edbexpr.Units;
using edbeval.Units;
using edbtypefunc.Units;
using edbstring.Units;
using edbmath.Units;
namespace edbrow.Units
{
    #region Class edbrow
    public sealed class edbrow
    {
        #region FIELDS

        /// <summary>
        /// Compiled into callers as a const, so changing it means rebuilding them.
        /// </summary>
        public const byte DEFAULT_ROW_LOCK_EXPAND_COUNT = 128;

        #endregion

        #region TYPE

        #region TEDBRow

        /// <summary>
        /// Holds one private static field per grouped type. None is assigned here, so each keeps
        /// its default value.
        /// </summary>
        static class UnitTypes
        {
            static TEDBRowValue TEDBRowValue;
            static TEDBStaticRowValueBlobMemoryStream TEDBStaticRowValueBlobMemoryStream;
            static TEDBStaticRowValue TEDBStaticRowValue;
            static TEDBComputedRowValueExpr TEDBComputedRowValueExpr;
            static TEDBContainedRowExprValue TEDBContainedRowExprValue;
            static TEDBComputedRowValue TEDBComputedRowValue;
            static TEDBRowExprEvaluator TEDBRowExprEvaluator;
            static TEDBRowValues TEDBRowValues;
            static TEDBRowLocks TEDBRowLocks;
        }

        #endregion

        #endregion

        #region METHODS

        /// <summary>
        /// This empty hook is called last. Code placed here can rely on every listed class being
        /// initialized.
        /// </summary>
        public static void InitializeUnit()
        {
        }

        #endregion


        #region CONSTRUCTOR

        static edbrow()
        {
            // edbvalue is initialized before edbconfig and edbexpr, and edbeval before edbtypefunc
            // and the string and math helpers. RunClassConstructor skips any class already
            // initialized, so shared dependencies run only once.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbrow).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (Borland.Delphi.Units.System).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbtype.Units.edbtype).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbcommon.Units.edbcommon).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbvalue.Units.edbvalue).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbconfig.Units.edbconfig).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbexpr.Units.edbexpr).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbeval.Units.edbeval).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbtypefunc.Units.edbtypefunc).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbconsts.Units.edbconsts).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edberror.Units.edberror).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbstring.Units.edbstring).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbmath.Units.edbmath).TypeHandle);

            InitializeUnit();
        }

        #endregion
    }

    #endregion
}
