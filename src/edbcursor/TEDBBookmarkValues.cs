/*
 * Adds no behaviour to cursor key values. It gives a cursor row a separately typed list for its
 * bookmark values, which TEDBCursorRow fills with the row's own value objects for each bookmark
 * column. The nested metaclass creates instances with or without an owning row.
 */
using Borland.Delphi;
using edbvalue;
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace edbcursor
{
	[Borland.Delphi.TUnitName("edbcursor")]
	public class TEDBBookmarkValues : TEDBCursorKeyValues
	{
		[ComVisible(false), CLSCompliant(false)]
		public class MetaTEDBBookmarkValues : TEDBCursorKeyValues.MetaTEDBCursorKeyValues
		{
			/// <summary>
			/// Hides the inherited Instance so that each metaclass level keeps its own singleton.
			/// </summary>
			public static new TEDBBookmarkValues.MetaTEDBBookmarkValues Instance;

			public MetaTEDBBookmarkValues()
			  : base()
			{
				FInstanceTypeHandle = typeof(TEDBBookmarkValues).TypeHandle;
				// Chains to the parent metaclass through its Instance, which that metaclass's
				// static constructor sets.
				FClassParent = TEDBCursorKeyValues.MetaTEDBCursorKeyValues.Instance;
			}

			static MetaTEDBBookmarkValues()
			{
				TEDBBookmarkValues.MetaTEDBBookmarkValues.Instance = new TEDBBookmarkValues.MetaTEDBBookmarkValues();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBBookmarkValues).TypeHandle);
			}

			public override object sp(TEDBCursorRow OwnerRow)
			{
				object Result = (object)new TEDBBookmarkValues(OwnerRow);
				return Result;
			}

			public override object sp()
			{
				object Result = (object)new TEDBBookmarkValues();
				return Result;
			}
		}

		static TEDBBookmarkValues()
		{
			RuntimeHelpers.RunClassConstructor(typeof(Units.edbcursor).TypeHandle);
		}

		public TEDBBookmarkValues(TEDBCursorRow OwnerRow)
		  : base(OwnerRow)
		{
		}

		public TEDBBookmarkValues()
		{
		}
	}
}
