/*
 * Defines a query filter that differs from its expression-filter base only in the expression it
 * builds: a TEDBQueryFilterExpr given the database manager's catalog. A nested Meta class holds
 * one static instance, records the filter's type handle and its parent, and its xg override builds
 * new filters from a cursor and an evaluator context.
 */
namespace Evberel.TelriTia.Data.Engine
{
    using Evberel.TelriTia.Data.Engine.Units;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edblocal")]
    public class TEDBQueryFilter : TEDBExprFilter
    {

        protected internal override TEDBFilterExpr CreateExpression()
        {
            TEDBFilterExpr result = new TEDBQueryFilterExpr(this);
            // The catalog is read from the evaluator context each time an expression is created.
            result.Catalog = Context.DatabaseManager.Catalog;
            return result;
        }
        static TEDBQueryFilter()
        {
            // Forces the static constructor of the edblocal unit to run before this type is first
            // used.
            RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edblocal).TypeHandle);
        }

        public TEDBQueryFilter(TEDBLocalCursor OwnerCursor, TEDBEvaluatorContext ContextToUse)
                : base(OwnerCursor, ContextToUse)
        {
        }

        [ComVisible(false)]
        [CLSCompliant(false)]
        public class Meta : TEDBExprFilter.pq
        {
            public static TEDBQueryFilter.Meta Instance;

            public Meta()
            {
                FInstanceTypeHandle = typeof(Evberel.TelriTia.Data.Engine.TEDBQueryFilter).TypeHandle;
                FClassParent = TEDBExprFilter.pq.amc;
            }

            static Meta()
            {
                Instance = new TEDBQueryFilter.Meta();
                // Instance is assigned before the filter's static constructor is forced to run.
                RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.TEDBQueryFilter).TypeHandle);
            }

            public override object xg(TEDBLocalCursor OwnerCursor, TEDBEvaluatorContext ContextToUse)
            {
                object result = new TEDBQueryFilter(OwnerCursor, ContextToUse);
                return result;
            }
        }


    }

}
