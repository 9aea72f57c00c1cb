/*
 * Key value sets tied to a cursor's active index. Each set holds one value per index column, typed
 * like the table column that the index column draws on and using that index column's collation.
 * Collation and descending order are looked up on the cursor's current active index at each call,
 * while the values themselves are built once in the constructor. The two therefore agree only
 * while the active index stays the one in use at construction. The bookmark variant behaves the
 * same way and differs only in type, with its own class record to create it.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.ComponentModel;
	using Borland.Delphi;
	using Evberel.TelriTia.Data;
	using Evberel.TelriTia.Data.Engine.Units;

	/**
	 * * TEDBContainedCursorKeyValues
	 * */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
	public class TEDBContainedCursorKeyValues : TEDBKeyValues
	{
		internal TEDBCursor FCursor;
		internal int FRowID;
		protected internal override bool GetOwnsValues()
		{
			// The set always reports that it owns its values.
			bool result = true;
			return result;
		}

		protected internal override TEDBValue CreateValueObject(int Position)
		{
			// Position is an index-column position. Data type, subtype, length and scale come from
			// the source table column, but collation comes from the index column.
			TEDBValue result = new TEDBContainedValue(FCursor.CharacterSet);
			TEDBIndexColumn LIndexColumn;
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
			int result = FCursor.Indexes[FCursor.ActiveIndex].IndexColumns[Index].Collation;
			return result;
		}

		protected internal override bool GetColumnDescending(int Index)
		{
			bool result = FCursor.Indexes[FCursor.ActiveIndex].IndexColumns[Index].Descending;
			return result;
		}

		protected internal override int GetRowID()
		{
			// The row ID is held in this object and is not read from the cursor.
			int result = FRowID;
			return result;
		}

		protected internal override void SetRowID(int Value)
		{
			FRowID = Value;
		}

		public TEDBContainedCursorKeyValues(TEDBCursor OwnerCursor)
			: base(OwnerCursor.CharacterSet)
		{
			FCursor = OwnerCursor;

			int i;
			TEDBCursor tempOwnerCursor = FCursor;
			int tempLow = 0;
			// i becomes the column count, so 3 index columns add values for positions 0, 1 and 2.
			// An index with no columns leaves i at -1 and adds nothing.
			i = tempOwnerCursor.Indexes[tempOwnerCursor.ActiveIndex].IndexColumns.Count - 1;
			int tempLow_ = tempLow;
			if (i >= tempLow_)
			{
				i++;
				do
				{
                    Add(CreateValueObject(tempLow_));
					tempLow_++;
				} while (!(tempLow_ == i));
			}
		}

		[Browsable(false)]
		public TEDBCursor Cursor
		{
			get
			{
				TEDBCursor result = FCursor;
				return result;
			}
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class CursorKeyValuesMeta : TEDBKeyValues.jp
		{
			public static CursorKeyValuesMeta Instance;

			public CursorKeyValuesMeta()
			{
				FInstanceTypeHandle = typeof(TEDBContainedCursorKeyValues).TypeHandle;
				FClassParent = TEDBKeyValues.jp.agd;
			}

			static CursorKeyValuesMeta()
			{
				Instance = new CursorKeyValuesMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBContainedCursorKeyValues).TypeHandle);
			}

			public virtual object xg(TEDBCursor OwnerCursor)
			{
				// Builds cursor key values for the given cursor.
				object result = new TEDBContainedCursorKeyValues(OwnerCursor);
				return result;
			}
		}
	}

	/**
	 * TEDBContainedBookmarkValues
	 * */
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
	public class TEDBContainedBookmarkValues : TEDBContainedCursorKeyValues
	{
		public TEDBContainedBookmarkValues(TEDBCursor OwnerCursor)
			: base(OwnerCursor)
		{
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class BookmarkValuesMeta : TEDBContainedCursorKeyValues.CursorKeyValuesMeta
		{
			/// <summary>
			/// Hides the base class's Instance so each class keeps its own record; FClassParent
			/// links back to the base record.
			/// </summary>
			public static new BookmarkValuesMeta Instance;

			public BookmarkValuesMeta()
			{
				FInstanceTypeHandle = typeof(TEDBContainedBookmarkValues).TypeHandle;
				FClassParent = TEDBContainedCursorKeyValues.CursorKeyValuesMeta.Instance;
			}

			static BookmarkValuesMeta()
			{
				Instance = new BookmarkValuesMeta();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBContainedBookmarkValues).TypeHandle);
			}

			public override object xg(TEDBCursor OwnerCursor)
			{
				// Overrides the base creator so the bookmark record builds the bookmark type.
				object result = new TEDBContainedBookmarkValues(OwnerCursor);
				return result;
			}
		}
	}
}
