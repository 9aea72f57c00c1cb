/*
 * Runs a view's query and hands out cursors over its result, keeping a link to the owning view
 * manager. CreateResultCursor returns null while no result table manager exists. For a live result
 * it uses the base cursor and attaches the view manager to it. Otherwise it opens an indexed
 * cursor over the view manager itself. The first constructor takes the database manager, evaluator
 * and definition tokens from the view manager.
 */
using System;
using Borland.Delphi;
using Borland.Delphi.System;

// Summary:
//     TelriTia Local View Query Support
namespace edblocal
{
    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBViewQueryManager : TEDBQueryManager
    {
        internal TEDBViewManager FViewManager;

        /// <summary>
        /// In the non-live branch, ResultCursorName and ReadOnlyCursor are not used. The cursor is
        /// opened under the view's name with true and false as its flags, then given FResultIndex
        /// as its active index and mapped to the default table columns.
        /// </summary>
        protected internal override TEDBLocalCursor CreateResultCursor([System.Runtime.InteropServices.In] string ResultCursorName, bool ReadOnlyCursor)
        {
            TEDBLocalCursor Result;
            Result = null;
            if (ResultTableManager != null)
            {
                if (LiveResult)
                {
                    Result = base.CreateResultCursor(ResultCursorName, ReadOnlyCursor);
                    // The live cursor from the base class is also tied to this view manager
                    // through AddViewManager.
                    Result.AddViewManager(this.FViewManager);
                }
                else
                {
                    Result = new TEDBIndexedLocalCursor(this.FViewManager, this.FViewManager.View.Name, true, false);
                    Result.ActiveIndex = FResultIndex;
                    Result.MapDefaultTableColumns();
                }
            }
            return Result;
        }

        public TEDBViewQueryManager(TEDBViewManager OwnerViewManager) 
            : base(OwnerViewManager.DatabaseManager, OwnerViewManager.Evaluator, OwnerViewManager.View.Definition.Tokens)
        {
            // FViewManager is set after the base constructor has read the view manager's members.
            // The other constructor leaves it unset.
            this.FViewManager = OwnerViewManager;
        }    // Create()
        static TEDBViewQueryManager()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
        }

        public TEDBViewQueryManager(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, edbexpr.TEDBExprToken TokensToUse) : base(DatabaseManagerToUse, EvaluatorToUse, TokensToUse)
        {
        }    // Create()

        #region Metadata
        [System.Runtime.InteropServices.ComVisible(false)]
        [System.CLSCompliant(false)]
        public class mq : TEDBQueryManager.mm
        {
            public static TEDBViewQueryManager.mq afa;
            public mq() 
                : base()
            {
                this.FInstanceTypeHandle = typeof(TEDBViewQueryManager).TypeHandle;
                // Points this metadata at TEDBViewQueryManager and links it to aew from the query
                // manager metadata as parent.
                this.FClassParent = edblocal.TEDBQueryManager.mm.aew;
            }    // Create()
            static mq()
            {
                // Creates the shared instance in afa, then runs TEDBViewQueryManager's static
                // constructor.
                afa = new TEDBViewQueryManager.mq();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBViewQueryManager).TypeHandle);
            }

            /// <summary>
            /// Each sp overload mirrors one constructor and returns the new query manager typed as
            /// object.
            /// </summary>
            public override object sp(TEDBViewManager OwnerViewManager)
            {
                object Result;
                Result = new TEDBViewQueryManager(OwnerViewManager);
                return Result;
            }

            public override object sp(TEDBLocalDatabaseManager DatabaseManagerToUse, TEDBDatabaseEvaluator EvaluatorToUse, edbexpr.TEDBExprToken TokensToUse)
            {
                object Result;
                Result = new TEDBViewQueryManager(DatabaseManagerToUse, EvaluatorToUse, TokensToUse);
                return Result;
            }
        } // mq (class)
        #endregion
    }    // TEDBViewQueryManager (class)
}    // edblocal namespace
