/*
 * Supplies a key-value list whose entries mirror the columns of a cursor's active index. The
 * constructor stores the cursor and adds one value object per index column, each typed from its
 * source column and collated as the index column specifies. Collation and descending order are
 * looked up from the active index on every call rather than stored, while the row id is kept in a
 * field. TEDBContainedBookmarkValues reuses all of this under its own type, and each nested class
 * object records the handle of its outer type and builds instances of that type in sp.
 */
using System;
using System.ComponentModel;
using Borland.Delphi;
using edbconfig;
using edbvalue;

namespace edbcursor
{
    [TUnitName("edbcursor")]
    public class TEDBContainedCursorKeyValues : TEDBKeyValues
    {
        /// <summary>
        /// Cursor whose active index sets the number and types of the values; it stays null after
        /// the parameterless constructor, and then the index-reading overrides must not be called.
        /// </summary>
        internal TEDBCursor FCursor;
        /// <summary>
        /// Row id handed back by GetRowID; zero until SetRowID is called.
        /// </summary>
        internal int FRowID;

        protected internal override bool GetOwnsValues()
        {
            bool result;

            result = true;
            return result;
        }

        protected internal override TEDBValue CreateValueObject(int Position)
        {
            TEDBValue result;
            TEDBIndexColumn LIndexColumn;

            // Type, subtype, length and scale come from the underlying table column, but collation
            // comes from the index column, so the value compares the way the index orders it.
            // Position must be a valid position in the active index's column list.
            result = new TEDBContainedValue();
            LIndexColumn = FCursor.Indexes[FCursor.ActiveIndex].IndexColumns[Position];
            result.DataType = LIndexColumn.SourceColumn.DataType;
            result.SubType = LIndexColumn.SourceColumn.SubType;
            result.Length = LIndexColumn.SourceColumn.Length;
            result.Scale = LIndexColumn.SourceColumn.Scale;
            result.Collation = LIndexColumn.Collation;
            return result;
        }

        protected internal override int GetColumnCollation(int Index)
        {
            int result;

            // Read from whatever index is active at call time, so it matches the value objects
            // only while ActiveIndex is the same one used at construction; the descending flag
            // below works the same way.
            result = FCursor.Indexes[FCursor.ActiveIndex].IndexColumns[Index].Collation;
            return result;
        }

        protected internal override bool GetColumnDescending(int Index)
        {
            bool result;

            result = FCursor.Indexes[FCursor.ActiveIndex].IndexColumns[Index].Descending;
            return result;
        }

        protected internal override int GetRowID()
        {
            int result;

            result = FRowID;
            return result;
        }

        protected internal override void SetRowID(int Value)
        {
            FRowID = Value;
        }

        public TEDBContainedCursorKeyValues(TEDBCursor OwnerCursor)
        {
            int LIndex;

            // The cursor must be stored before the loop, because CreateValueObject reads FCursor.
            // An active index with three columns adds values for positions 0, 1 and 2; an index
            // with no columns leaves the list empty.
            FCursor = OwnerCursor;
            for (LIndex = 0; LIndex <= FCursor.Indexes[FCursor.ActiveIndex].IndexColumns.Count - 1; LIndex++)
            {
                Add(CreateValueObject(LIndex));
            }
        }

        [Browsable(false)]
        public TEDBCursor Cursor
        {
            get
            {
                TEDBCursor result;

                result = FCursor;
                return result;
            }
        }

        /// <summary>
        /// Forces the static constructor of the edbcursor unit type to run before this class is
        /// first used.
        /// </summary>
        static TEDBContainedCursorKeyValues()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::edbcursor.Units.edbcursor).TypeHandle);
        }

        /// <summary>
        /// Leaves FCursor null and adds no values.
        /// </summary>
        public TEDBContainedCursorKeyValues()
        {
        }

        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class CursorKeyValuesClass : TEDBKeyValues.ig
        {
            public static TEDBContainedCursorKeyValues.CursorKeyValuesClass Instance;

            public CursorKeyValuesClass()
            {
                FInstanceTypeHandle = typeof(TEDBContainedCursorKeyValues).TypeHandle;
                FClassParent = TEDBKeyValues.ig.aar;
            }

            static CursorKeyValuesClass()
            {
                Instance = new TEDBContainedCursorKeyValues.CursorKeyValuesClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBContainedCursorKeyValues).TypeHandle);
            }

            public override object sp(TEDBCursor OwnerCursor)
            {
                object o = new TEDBContainedCursorKeyValues(OwnerCursor);
                return o;
            }

            public override object sp()
            {
                object o = new TEDBContainedCursorKeyValues();
                return o;
            }
        }

    }

    /// <summary>
    /// Adds no members, so it behaves exactly like its base and differs only in runtime type, which
    /// its class object below reports.
    /// </summary>
    [TUnitName("edbcursor")]
    public class TEDBContainedBookmarkValues : TEDBContainedCursorKeyValues
    {
        public TEDBContainedBookmarkValues(TEDBCursor OwnerCursor) : base(OwnerCursor)
        {
        }

        public TEDBContainedBookmarkValues()
        {
        }

        static TEDBContainedBookmarkValues()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(global::edbcursor.Units.edbcursor).TypeHandle);
        }

        [CLSCompliant(false)]
        [System.Runtime.InteropServices.ComVisible(false)]
        public class BookmarkValuesClass : TEDBContainedCursorKeyValues.CursorKeyValuesClass
        {
            public static new TEDBContainedBookmarkValues.BookmarkValuesClass Instance;

            public BookmarkValuesClass()
            {
                FInstanceTypeHandle = typeof(TEDBContainedBookmarkValues).TypeHandle;
                // Reading Instance runs CursorKeyValuesClass's static constructor if it has not
                // run yet, so the parent object exists before it is stored.
                FClassParent = TEDBContainedCursorKeyValues.CursorKeyValuesClass.Instance;
            }

            static BookmarkValuesClass()
            {
                Instance = new TEDBContainedBookmarkValues.BookmarkValuesClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBContainedBookmarkValues).TypeHandle);
            }

            public override object sp(TEDBCursor OwnerCursor)
            {
                object o = new TEDBContainedBookmarkValues(OwnerCursor);
                return o;
            }

            public override object sp()
            {
                object o = new TEDBContainedBookmarkValues();
                return o;
            }
        }

    }
}
