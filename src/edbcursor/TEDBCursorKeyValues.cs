/*
 * Connects key values to a cursor row. The collation and descending flag for each key column come
 * from the cursor's active index, looked up again on every call. RowID is read from the row's
 * first value when the active index's IndexType is 0 or 2, and is 0 for any other type. Setting
 * RowID has no effect.
 */
using Borland.Delphi;
using edbmath;
using edbvalue;
using System;
using System.ComponentModel;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace edbcursor
{
	[Borland.Delphi.TUnitName("edbcursor")]
	public class TEDBCursorKeyValues : TEDBKeyValues
	{
		[ComVisible(false), CLSCompliant(false)]
		public class MetaTEDBCursorKeyValues : TEDBKeyValues.MetaTEDBKeyValues
		{
			public static new TEDBCursorKeyValues.MetaTEDBCursorKeyValues Instance;

			public MetaTEDBCursorKeyValues()
			  : base()
			{
				FInstanceTypeHandle = typeof(TEDBCursorKeyValues).TypeHandle;
				FClassParent = TEDBKeyValues.MetaTEDBKeyValues.Instance;
			}

			static MetaTEDBCursorKeyValues()
			{
				TEDBCursorKeyValues.MetaTEDBCursorKeyValues.Instance = new TEDBCursorKeyValues.MetaTEDBCursorKeyValues();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBCursorKeyValues).TypeHandle);
			}

			public override object sp(TEDBCursorRow OwnerRow)
			{
				object Result = (object)new TEDBCursorKeyValues(OwnerRow);
				return Result;
			}

			public override object sp()
			{
				object Result = (object)new TEDBCursorKeyValues();
				return Result;
			}
		}

		/// <summary>
		/// Owning row, through which the cursor and the row values are reached.
		/// </summary>
		internal TEDBCursorRow FCursorRow;

		/// <summary>
		/// Index is the key column's position within the active index. Because the lookup repeats
		/// each time, switching ActiveIndex changes the answer.
		/// </summary>
		protected internal override int GetColumnCollation(int Index)
		{
			TEDBCursor Cursor = this.FCursorRow.Cursor;
			int Result = Cursor.Indexes[Cursor.ActiveIndex].IndexColumns[Index].Collation;
			return Result;
		}

		protected internal override bool GetColumnDescending(int Index)
		{
			TEDBCursor Cursor = this.FCursorRow.Cursor;
			bool Result = Cursor.Indexes[Cursor.ActiveIndex].IndexColumns[Index].Descending;
			return Result;
		}

		/// <summary>
		/// Example: if the active index has IndexType 2 and the row's first value holds 57, RowID
		/// is 57. With IndexType 1 it is 0.
		/// </summary>
		protected internal override int GetRowID()
		{
			int Result;
			TEDBCursor Cursor = this.FCursorRow.Cursor;
			switch (Cursor.Indexes[Cursor.ActiveIndex].IndexType)
			{
				case 0:
				case 2:
					Result = this.FCursorRow.Values.Items[0].AsInteger;
					break;
				default:
					Result = 0;
					break;
			}
			return Result;
		}

		/// <summary>
		/// Empty, so assignments from TEDBKeyValues.Assign or Load are dropped and RowID always
		/// comes from the row values.
		/// </summary>
		protected internal override void SetRowID(int Value)
		{
		}

		public TEDBCursorKeyValues(TEDBCursorRow OwnerRow)
		{
			this.FCursorRow = OwnerRow;
		}

		[Browsable(false)]
		public TEDBCursorRow CursorRow
		{
			get
			{
				TEDBCursorRow Result = this.FCursorRow;
				return Result;
			}
		}

		static TEDBCursorKeyValues()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Units.edbcursor).TypeHandle);
		}

		public TEDBCursorKeyValues()
		{
		}
	}
}
