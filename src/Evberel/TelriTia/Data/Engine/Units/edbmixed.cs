/*
 * Initializes the mixed-mode engine type. Its static constructor runs the type initializers of the
 * runtime System type, edbtype, edbconfig, edblocal, edbremote and the other listed types in
 * order, then calls an empty Initialize. edbremote's own initializer also names edblocal. Because
 * edblocal is listed before edbremote here, edblocal is already initialized when edbremote asks
 * for it, and that second request does nothing.
 */
namespace Evberel.TelriTia.Data.Engine.Units {
	using System.Runtime.CompilerServices;
	using IO = System.IO;

	public sealed class edbmixed {
		//***********************************************************************
		//*
		//* Constructors/Destructors
		//*
		//***********************************************************************

		static edbmixed() {
			RuntimeHelpers.RunClassConstructor (typeof (Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbtype).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbconfig).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edblocal).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbremote).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbcommon).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbstring).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbfilemgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbstoremgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbenginemgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbconsts).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbsessionmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbenv).TypeHandle);
			Initialize();
		}
		public static void Initialize() {
		}
		/// <summary>
		/// Declares fields of the mixed store manager and mixed session manager types, and only
		/// edbmixed can reach it.
		/// </summary>
		private sealed class UnitTypes {
			private TEDBMixedStoreManager TEDBMixedStoreManager;
			private TEDBMixedSessionManager TEDBMixedSessionManager;
		}
	}
}
