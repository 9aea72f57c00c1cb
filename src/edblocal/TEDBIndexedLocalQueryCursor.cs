/*
 * An indexed local cursor over query results. It fills each current row through the base cursor
 * and then adds generated values to it with SetGeneratedRowValues.
 */
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.System;

using edberror;
using edbcommon;
using edbstring;
using efcmemotree;
using edbconfig;
using edbexpr;
using edbstore;
using edbengine;
using jclmime;
using edbcursor;
using edbindexedcursor;

namespace edblocal
{
	[TUnitName("edblocal")]
	public class TEDBIndexedLocalQueryCursor : TEDBIndexedLocalCursor
	{
		
		// protected:
		protected internal override void InternalGetCurrentRow(TEDBCursorRow CurrentRow)
		{
			base.InternalGetCurrentRow(CurrentRow);
			// Runs after the base fetch, so the generated values are written into the row values
			// just loaded.
			SetGeneratedRowValues(CurrentRow.Values);
		}

		static TEDBIndexedLocalQueryCursor()
		{
			{
				// Forces the unit's class constructor to run before this type is used.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edblocal.Units.edblocal).TypeHandle);
			}
		}

		public TEDBIndexedLocalQueryCursor(TEDBVirtualTableManager TableManagerToUse, [In] string CursorName, [DefaultParameterValue(false)] bool OpenReadOnly, [DefaultParameterValue(false)] bool OpenExclusive) : base(TableManagerToUse, CursorName, OpenReadOnly, OpenExclusive)
		{
		}

		public TEDBIndexedLocalQueryCursor([In] string CursorName, [DefaultParameterValue(false)] bool OpenReadOnly, [DefaultParameterValue(false)] bool OpenExclusive) : base(CursorName, OpenReadOnly, OpenExclusive)
		{
		}

		public TEDBIndexedLocalQueryCursor() : base()
		{
		}

	}
}
