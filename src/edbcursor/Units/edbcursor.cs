/*
 * Groups the cursor-related types under one sealed class with no logic of its own: filter, column
 * and index collections, row, key and bookmark value holders, the filter-row event and TEDBCursor
 * itself. Its static constructor initializes every class it lists, from edbtype through edbmath,
 * and then calls the empty setup hook, so those classes are ready before any member here is used.
 */
using Borland.Delphi;
using Borland.Delphi.Units;
using edbvalue.Units;
using edbrow.Units;
using edbexpr.Units;
using edbnavigate.Units;
using edberror.Units;
using edbconsts.Units;
using edbstring.Units;
using edbenv.Units;
using edbcommon.Units;
using edbconfig.Units;
using edbtype.Units;
using edbmath.Units;
namespace edbcursor.Units
{
    #region Class edbcursor
    public sealed class edbcursor
    {
        #region TYPE

        #region TEDBCursor

        /// <summary>
        /// Each field is typed as one grouped type, except TEDBCursorRows, which is an array of
        /// TEDBCursorRow rather than a type of its own. None is assigned here, so each keeps its
        /// default value.
        /// </summary>
        static class UnitTypes
        {
            static TEDBFilter TEDBFilter;
            static TEDBCursorColumn TEDBCursorColumn;
            static TEDBCursorColumns TEDBCursorColumns;
            static TEDBMappedCursorColumns TEDBMappedCursorColumns;
            static TEDBCursorIndexes TEDBCursorIndexes;
            static TEDBCursorRowValues TEDBCursorRowValues;
            static TEDBContainedCursorColumnValues TEDBContainedCursorColumnValues;
            static TEDBBookmarkColumn TEDBBookmarkColumn;
            static TEDBBookmarkColumns TEDBBookmarkColumns;
            static TEDBCursorKeyValues TEDBCursorKeyValues;
            static TEDBBookmarkValues TEDBBookmarkValues;
            static TEDBContainedCursorKeyValues TEDBContainedCursorKeyValues;
            static TEDBContainedBookmarkValues TEDBContainedBookmarkValues;
            static TEDBCursorRow TEDBCursorRow;
            static TEDBCursorRow[] TEDBCursorRows;
            static TEDBFilterRowEvent TEDBFilterRowEvent;
            static TEDBCursor TEDBCursor;
        }

        #endregion

        #endregion

        #region METHODS

        /// <summary>
        /// This empty hook is called last by the static constructor. Initialization placed here can
        /// depend on every listed class.
        /// </summary>
        public static void InitializeUnit()
        {
        }

        #endregion


        #region CONSTRUCTOR

        static edbcursor()
        {
            // The calls run in list order, so edbtype and edbcommon come before edbvalue, edbrow,
            // edbexpr and edbnavigate. A RunClassConstructor call does nothing when that class's
            // static constructor has already run, so classes shared with other groups are not
            // initialized twice.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbcursor).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (Borland.Delphi.Units.System).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbtype.Units.edbtype).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbcommon.Units.edbcommon).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbconfig.Units.edbconfig).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbvalue.Units.edbvalue).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbrow.Units.edbrow).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbexpr.Units.edbexpr).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbnavigate.Units.edbnavigate).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edberror.Units.edberror).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbconsts.Units.edbconsts).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbstring.Units.edbstring).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbenv.Units.edbenv).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbmath.Units.edbmath).TypeHandle);

            InitializeUnit();
        }

        #endregion
    }

    #endregion
}
