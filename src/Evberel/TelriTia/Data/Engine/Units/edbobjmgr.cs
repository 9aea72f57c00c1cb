/*
 * Holds the configuration object block size, 64 * 1024 = 65536 bytes as a uint. Its static
 * constructor runs the type initializers of the listed types in order, from the runtime System
 * type to edbstring, and then calls an empty Initialize.
 */
namespace Evberel.TelriTia.Data.Engine.Units {
	using System.Runtime.CompilerServices;
	using IO = System.IO;

	public sealed class edbobjmgr {
		//***********************************************************************
		//*
		//* Constants
		//*
		//***********************************************************************

		public const uint CONFIG_OBJECT_BLOCK_SIZE = 64 * 1024; // 64k
		//***********************************************************************
		//*
		//* Constructors/Destructors
		//*
		//***********************************************************************

		static edbobjmgr() {
			RuntimeHelpers.RunClassConstructor (typeof (Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbtype).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbcommon).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbconfig).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edblockmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbfilemgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edberror).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbconsts).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbmath).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbstring).TypeHandle);
			// edbobjmgr does not name edblocal, while edblocal names edbobjmgr, so when edblocal
			// is initialized it brings this type up without a cycle between the two.
			Initialize();
		}
		public static void Initialize() {
		}
		private sealed class UnitTypes {
			private TEDBConfigObjectNotifyEvent TEDBConfigObjectNotifyEvent;
			private TEDBConfigObjectManager TEDBConfigObjectManager;
		}
	}
}
