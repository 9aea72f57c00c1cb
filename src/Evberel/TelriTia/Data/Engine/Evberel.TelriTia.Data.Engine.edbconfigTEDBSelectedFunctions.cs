/*
 * Wraps a selected-config-objects collection so its entries come back typed as TEDBFunction,
 * through GetFunction and the FunctionObject indexer. The nested gl class holds one static
 * instance in adb and records TEDBSelectedFunctions' type handle, with fs.aci as its parent. Its
 * xg overloads build new TEDBSelectedFunctions, with or without an owning config. The static
 * constructors force the edbconfig unit's class constructor to run before this type is used.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
namespace Evberel.TelriTia.Data.Engine
{
	[TUnitName("Evberel.TelriTia.Data.Engine.edbconfig")]
	public class TEDBSelectedFunctions : TEDBSelectedConfigObjects
	{
		static TEDBSelectedFunctions()
		{
			RuntimeHelpers.RunClassConstructor(typeof (Units.edbconfig).TypeHandle);
		}

		internal TEDBFunction GetFunction(int Index)
		{
			// The as cast gives null, not an exception, when the entry at Index is not a
			// TEDBFunction.
			var result = Objects[Index] as TEDBFunction;
			return result;
		}

		[IndexerName("FunctionObject")]
		[Browsable(false)]
		public TEDBFunction this[int Index] => GetFunction(Index);

		public TEDBSelectedFunctions(TEDBConfig OwnerConfig) : base(OwnerConfig)
		{
		}

		public TEDBSelectedFunctions()
		{
		}

		[ComVisible(false)]
		[CLSCompliant(false)]
		public class gl : TEDBSelectedConfigObjects.fs
		{
			public static TEDBSelectedFunctions.gl adb;

			static gl()
			{
				// adb is assigned before TEDBSelectedFunctions' static constructor is forced to
				// run, so adb is already set when that constructor runs.
				adb = new TEDBSelectedFunctions.gl();
				RuntimeHelpers.RunClassConstructor(typeof (TEDBSelectedFunctions).TypeHandle);
			}

			public gl()
			{
				FInstanceTypeHandle = typeof (TEDBSelectedFunctions).TypeHandle;
				FClassParent = TEDBSelectedConfigObjects.fs.aci;
			}

			public override object xg(TEDBConfig OwnerConfig)
			{
				var result = new TEDBSelectedFunctions(OwnerConfig);
				return result;
			}

			public virtual object xg()
			{
				var result = new TEDBSelectedFunctions();
				return result;
			}
		}
	}
}
