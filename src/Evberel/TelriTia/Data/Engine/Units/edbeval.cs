/*
 * Groups the TEDBOperatorEvaluator, TEDBFunctionEvaluator and TEDBExprEvaluator types under one
 * sealed class whose only behaviour is its static constructor. The first time the class is
 * touched, that constructor has the runtime run the static constructors of the classes it lists,
 * in order, and then calls the setup hook.
 */
using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine.Units
{
    #region Class edbeval
    public sealed class edbeval
    {
        #region TYPE

        #region TEDBEval

        static class UnitTypes
        {
            static TEDBOperatorEvaluator TEDBOperatorEvaluator;
            static TEDBFunctionEvaluator TEDBFunctionEvaluator;
            static TEDBExprEvaluator TEDBExprEvaluator;
        }

        #endregion

        #endregion

        #region METHODS


        /// <summary>
        /// This setup hook has an empty body. The static constructor calls it after every
        /// RunClassConstructor call, so code placed here can rely on the listed classes already
        /// being initialized.
        /// </summary>
        public static void InitializeUnit()
        {
        }

        #endregion


        #region CONSTRUCTOR

        static edbeval()
        {
            // RunClassConstructor runs a type's static constructor only if it has not run yet.
            // Dependencies shared with other classes are therefore initialized once per
            // application domain, however many classes list them.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbeval).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (Borland.Delphi.Units.System).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbtype).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbcommon).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbexpr).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbvalue).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbstring).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbdatetime).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbmath).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbconsts).TypeHandle);

            InitializeUnit();
        }

        #endregion
    }

    #endregion
}
