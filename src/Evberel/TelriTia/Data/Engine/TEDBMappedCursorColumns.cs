/*
 * Keeps an ordered list of columns that belong to a cursor without owning them, and stores that
 * list as positions rather than as column data. Save writes the count and then each column's
 * Position. Load clears the list, reads the same integers back, and looks each one up in the
 * owning cursor's CursorColumns, so the cursor must already have its columns when Load runs. The
 * nested metaclass has one xg factory per constructor, so callers can build instances through the
 * class reference.
 */
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
	public class TEDBMappedCursorColumns : TEDBCursorColumns
	{
		/// <summary>
		/// Metaclass: the static constructor creates the single Instance, and FClassParent links it
		/// to the base list's metaclass.
		/// </summary>
		[ComVisible(false), CLSCompliant(false)]
		public class MetaTEDBMappedCursorColumns : TEDBCursorColumns.hw
		{
			public static TEDBMappedCursorColumns.MetaTEDBMappedCursorColumns Instance;

			public MetaTEDBMappedCursorColumns()
			  : base()
			{
				FInstanceTypeHandle = typeof(TEDBMappedCursorColumns).TypeHandle;
				FClassParent = TEDBCursorColumns.hw.aai;
			}

			static MetaTEDBMappedCursorColumns()
			{
				TEDBMappedCursorColumns.MetaTEDBMappedCursorColumns.Instance = new TEDBMappedCursorColumns.MetaTEDBMappedCursorColumns();
				// Forces this class's static constructor to run, which in turn initializes the
				// edbcursor unit.
				RuntimeHelpers.RunClassConstructor(typeof(TEDBMappedCursorColumns).TypeHandle);
			}

			public override object xg(TEDBCursor OwnerCursor)
			{
				object Result = (object)new TEDBMappedCursorColumns(OwnerCursor);
				return Result;
			}

			public override object xg(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object Result = (object)new TEDBMappedCursorColumns(OwnerConfig, OwnerCatalog);
				return Result;
			}

			public override object xg(TEDBConfig OwnerConfig)
			{
				object Result = (object)new TEDBMappedCursorColumns(OwnerConfig);
				return Result;
			}

			public virtual object xg()
			{
				object Result = (object)new TEDBMappedCursorColumns();
				return Result;
			}
		}

		/// <summary>
		/// False because the entries are the same objects held in the cursor's CursorColumns, which
		/// Load takes them from.
		/// </summary>
		protected internal override bool GetOwnsObjects()
		{
			bool Result = false;
			return Result;
		}

		/// <summary>
		/// Example: three columns at positions 4, 0 and 7 are written as 3, 4, 0, 7. CRCOnly does
		/// not change the output.
		/// </summary>
		public override void Save(TEDBMemoryStream Stream, bool CRCOnly = false)
		{
			Stream.WriteInteger(this.Count);
			int I = 0;
			// Last is made an exclusive bound for the do-while loop; an empty list gives Last = -1
			// and writes only the count.
			int Last = this.Count - 1;
			if (Last >= I)
			{
				++Last;
				do
				{
					Stream.WriteInteger(this[I].Position);
					++I;
				}
				while (I != Last);
			}
		}

		/// <summary>
		/// Clearing first means a reload replaces the list rather than appending to it. Each
		/// integer read must be a valid index into Cursor.CursorColumns.
		/// </summary>
		public override void Load(TEDBMemoryStream Stream)
		{
			this.Clear();
			int ColumnCount = Stream.ReadInteger();
			// A stored count of zero skips the loop. Otherwise Remaining counts down from
			// ColumnCount to zero, one stream read per column.
			int Remaining = ColumnCount - 1;
			if (Remaining >= 0)
			{
				++Remaining;
				do
				{
					this.Add(this.Cursor.CursorColumns[Stream.ReadInteger()]);
					--Remaining;
				}
				while (Remaining != 0);
			}
		}

		static TEDBMappedCursorColumns()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Units.edbcursor).TypeHandle);
		}

		public TEDBMappedCursorColumns(TEDBCursor OwnerCursor)
		  : base(OwnerCursor)
		{
		}

		public TEDBMappedCursorColumns(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
		  : base(OwnerConfig, OwnerCatalog)
		{
		}

		public TEDBMappedCursorColumns(TEDBConfig OwnerConfig)
		  : base(OwnerConfig)
		{
		}

		public TEDBMappedCursorColumns()
		{
		}
	}
}
