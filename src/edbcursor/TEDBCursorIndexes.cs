/*
 * Holds index definitions bound to a cursor rather than to a config or catalog. The cursor
 * constructor passes null config and catalog to the base. GetColumns answers with the cursor's
 * Columns, so index columns resolve against the cursor's column list. The other constructors and
 * metaclass factories follow the base class's forms.
 */
using Borland.Delphi;
using Borland.Delphi.System;
using edbconfig;
using System;
using System.ComponentModel;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace edbcursor
{
	[Borland.Delphi.TUnitName("edbcursor")]
	public class TEDBCursorIndexes : TEDBIndexes
	{
		[ComVisible(false), CLSCompliant(false)]
		public class MetaTEDBCursorIndexes : TEDBIndexes.fc
		{
			public static TEDBCursorIndexes.MetaTEDBCursorIndexes Instance;

			public MetaTEDBCursorIndexes()
			  : base()
			{
				FInstanceTypeHandle = typeof(TEDBCursorIndexes).TypeHandle;
				FClassParent = TEDBIndexes.fc.xo;
			}

			static MetaTEDBCursorIndexes()
			{
				TEDBCursorIndexes.MetaTEDBCursorIndexes.Instance = new TEDBCursorIndexes.MetaTEDBCursorIndexes();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBCursorIndexes).TypeHandle);
			}

			public virtual object sp(TEDBCursor OwnerCursor)
			{
				object Result = (object)new TEDBCursorIndexes(OwnerCursor);
				return Result;
			}

			public override object sp(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
			{
				object Result = (object)new TEDBCursorIndexes(OwnerConfig, OwnerCatalog);
				return Result;
			}

			public override object sp(TEDBConfig OwnerConfig)
			{
				object Result = (object)new TEDBCursorIndexes(OwnerConfig);
				return Result;
			}

			public virtual object sp()
			{
				object Result = (object)new TEDBCursorIndexes();
				return Result;
			}
		}

		/// <summary>
		/// Owning cursor. Only the cursor constructor sets it; after the other constructors it
		/// stays null, so GetColumns then has no cursor to read.
		/// </summary>
		internal TEDBCursor FCursor;

		/// <summary>
		/// Reads the cursor's Columns on each call, so the result always reflects the current
		/// column list of the cursor.
		/// </summary>
		protected internal override TEDBColumns GetColumns()
		{
			TEDBColumns Result = this.FCursor.Columns;
			return Result;
		}

		/// <summary>
		/// Null config and catalog are passed on purpose, because the cursor supplies the columns
		/// instead.
		/// </summary>
		public TEDBCursorIndexes(TEDBCursor OwnerCursor)
		  : base((TEDBConfig)null, (TEDBCatalog)null)
		{
			this.FCursor = OwnerCursor;
		}

		[Browsable(false)]
		public TEDBCursor Cursor
		{
			get
			{
				TEDBCursor Result = this.FCursor;
				return Result;
			}
		}

		static TEDBCursorIndexes()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Units.edbcursor).TypeHandle);
		}

		public TEDBCursorIndexes(TEDBConfig OwnerConfig, TEDBCatalog OwnerCatalog)
		  : base(OwnerConfig, OwnerCatalog)
		{
		}

		public TEDBCursorIndexes(TEDBConfig OwnerConfig)
		  : base(OwnerConfig)
		{
		}

		public TEDBCursorIndexes()
		{
		}
	}
}
