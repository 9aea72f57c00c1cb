/*
 * Declares a filter handle object that adds only constructors to TEDBHandleObject. The nested jc
 * class keeps one static instance, whose sp override returns a new TEDBFilter, and the static
 * constructors chain so that edbcursor is initialized first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;

namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcursor")]
	public class TEDBFilter : TEDBHandleObject
	{
		static TEDBFilter()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcursor).TypeHandle);
		}

		public TEDBFilter() : base()
		{
		}

		[System.CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class jc : TEDBHandleObject.jd
		{
			public static TEDBFilter.jc afq;

			public jc() : base()
			{
				FInstanceTypeHandle = typeof(TEDBFilter).TypeHandle;
				FClassParent = TEDBHandleObject.jd.afr;
			}

			static jc()
			{
				// The instance is created before TEDBFilter's static constructor is forced to run.
				// Its constructor links it to TEDBHandleObject.jd.afr.
				TEDBFilter.jc.afq = new TEDBFilter.jc();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBFilter).TypeHandle);
			}

			public override object sp()
			{
				object Create = new TEDBFilter();
				return Create;
			}
		}
	}
}
