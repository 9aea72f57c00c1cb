/*
 * Stores an integer server handle and a filter string, and exposes the handle read-only to derived
 * and assembly code. A nested metadata class keeps one static instance whose CreateObject builds
 * new filters from the same two values. Each class's static constructor forces another class
 * constructor to run first, so initialization runs in a fixed order whichever type is touched
 * first.
 */
namespace Evberel.TelriTia.Data.Engine
{
	using System;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	using Borland.Delphi;
	using Borland.Delphi.Units;
	using Evberel.TelriTia.Data.Engine.Units;
	/// <summary>
	///  Remote Engine Filter Class
	/// </summary>
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbremote")]
	public class TEDBRemoteFilter : TEDBFilter
	{
		internal int FServerHandle;
		internal string FFilter;
		protected internal int ServerHandle
		{
			get
			{
				return FServerHandle;
			}
		}

		// Create Object
		public TEDBRemoteFilter(int ServerHandleToUse, [In] string FilterToUse)
		{
			FServerHandle = ServerHandleToUse;
			FFilter = FilterToUse;
		}

		static TEDBRemoteFilter()
		{
			// Runs the edbremote static constructor before any member of this class is used.
			RuntimeHelpers.RunClassConstructor(typeof(edbremote).TypeHandle);
		}
		
		[ComVisible(false)]
		[CLSCompliant(false)]
		new public class TEDBRemoteFilterClass : TEDBFilter.jc
		{
		
			/// <summary>
			/// Built when the nested class is first initialized, and its static constructor then
			/// also initializes the outer filter class.
			/// </summary>
			public static TEDBRemoteFilterClass RemoteFilterClassInstance = new TEDBRemoteFilter.TEDBRemoteFilterClass();
			
			public TEDBRemoteFilterClass()
			{
				FInstanceTypeHandle = typeof(TEDBRemoteFilter).TypeHandle;
				FClassParent = TEDBFilter.jc.afq;
			}

			static TEDBRemoteFilterClass()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TEDBRemoteFilter).TypeHandle);
			}

			/// <summary> Create Object </summary>		
			public virtual object CreateObject(int ServerHandleToUse, [In] string FilterToUse)
			{
				object _Result = null;
				_Result = new TEDBRemoteFilter(ServerHandleToUse, FilterToUse);
				return _Result;
			}

		}
	}
}
