/*
 * Provides a local cursor for query results that changes only how the current row is fetched.
 * After the base cursor fills the row, SetGeneratedRowValues is applied to that row's values.
 * Navigation and storage come unchanged from TEDBLocalCursor. The constructors pass their
 * arguments straight to it, and the nested metadata class creates instances through sp overloads
 * that match each constructor.
 */
using System;
using Borland.Delphi;
using Borland.Delphi.System;

// Summary:
//     TelriTia Local Query Cursor Support
namespace edblocal
{
    [Borland.Delphi.TUnitName("edblocal")]
    public class TEDBLocalQueryCursor : TEDBLocalCursor
    {
        /// <summary>
        /// Runs the base fetch first, so SetGeneratedRowValues receives the values the base cursor
        /// has just filled in for CurrentRow.
        /// </summary>
        protected internal override void InternalGetCurrentRow(edbcursor.TEDBCursorRow CurrentRow)
        {
            base.InternalGetCurrentRow(CurrentRow);
            SetGeneratedRowValues(CurrentRow.Values);
        }
        static TEDBLocalQueryCursor()
        {
            // Forces the static constructor of the edblocal unit type to run before this class is
            // used.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
        }

        /// <summary>
        /// Binds the cursor to the given table manager. The read-only and exclusive flags go to the
        /// base unchanged and default to false when callers rely on default parameter values.
        /// </summary>
        public TEDBLocalQueryCursor(TEDBVirtualTableManager TableManagerToUse, [System.Runtime.InteropServices.In] string CursorName, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenReadOnly, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenExclusive) : base(TableManagerToUse, CursorName, OpenReadOnly, OpenExclusive)
        {
        }    // Create()
        /// <summary>
        /// Takes no table manager and leaves that choice to the base constructor. The two flags are
        /// passed on unchanged.
        /// </summary>
        public TEDBLocalQueryCursor([System.Runtime.InteropServices.In] string CursorName, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenReadOnly, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenExclusive) : base(CursorName, OpenReadOnly, OpenExclusive)
        {
        }    // Create()
        /// <summary>
        /// Parameterless form, used by the metadata sp() overload.
        /// </summary>
        public TEDBLocalQueryCursor() : base()
        {
        }    // Create()

        #region Metadata
        [System.Runtime.InteropServices.ComVisible(false)]
        [System.CLSCompliant(false)]
        public class mr : TEDBLocalCursor.mo
        {
            public static TEDBLocalQueryCursor.mr afb;
            public mr() 
                : base()
            {
                // Points this metadata at TEDBLocalQueryCursor and links it to aey from the
                // TEDBLocalCursor metadata as its parent.
                this.FInstanceTypeHandle = typeof(TEDBLocalQueryCursor).TypeHandle;
                this.FClassParent = edblocal.TEDBLocalCursor.mo.aey;
            }    // Create()
            static mr()
            {
                // Creates the shared instance afb before running the cursor class's own static
                // constructor.
                afb = new TEDBLocalQueryCursor.mr();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBLocalQueryCursor).TypeHandle);
            }

            /// <summary>
            /// Each sp overload mirrors one constructor with the same arguments and returns the new
            /// cursor typed as object.
            /// </summary>
            public override object sp(TEDBVirtualTableManager TableManagerToUse, [System.Runtime.InteropServices.In] string CursorName, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenReadOnly, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenExclusive)
            {
                object Result;
                Result = new TEDBLocalQueryCursor(TableManagerToUse, CursorName, OpenReadOnly, OpenExclusive);
                return Result;
            }

            public override object sp([System.Runtime.InteropServices.In] string CursorName, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenReadOnly, [System.Runtime.InteropServices.DefaultParameterValue(false)] bool OpenExclusive)
            {
                object Result;
                Result = new TEDBLocalQueryCursor(CursorName, OpenReadOnly, OpenExclusive);
                return Result;
            }

            public override object sp()
            {
                object Result;
                Result = new TEDBLocalQueryCursor();
                return Result;
            }
        } // mr (class)
        #endregion
    }    // TEDBLocalQueryCursor (class)
}    // edblocal namespace
