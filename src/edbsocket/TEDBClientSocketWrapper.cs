/*
 * Wraps a client Socket by handing it to the base socket wrapper. A nested class object, exposed
 * as one shared Instance, builds wrappers through Create. Static constructors run the edbsocket
 * unit's type initializer first, so its setup is done before either type is used.
 */
namespace edbsocket
{
	using System;
	using System.Net.Sockets;

	/// <summary>
	/// Service
	/// </summary>
	[Borland.Delphi.TUnitName("edbsocket")]
	public class TEDBClientSocketWrapper : TEDBSocketWrapper
	{
		static TEDBClientSocketWrapper()
		{
			// Runs the edbsocket unit's static constructor before this type is used; once it has
			// run, later calls do nothing.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbsocket.Units.edbsocket).TypeHandle);
		}

		/// <summary>
		/// Constructor Create
		/// </summary>
		/// <param name="ASocket">A Socket value.</param>
		public TEDBClientSocketWrapper(Socket ASocket)
			: base(ASocket)
		{
		}


		/// <summary>
		/// Class TypeInfo.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class TEDBClientSocketWrapperClass : TEDBSocketWrapper.kp
		{

			#region Refs
			public static TEDBClientSocketWrapperClass Instance;
			#endregion

			#region Constructors
			public TEDBClientSocketWrapperClass()
			{
				FInstanceTypeHandle = typeof(TEDBClientSocketWrapper).TypeHandle;
				FClassParent = TEDBSocketWrapper.kp.acy;
			}
			#endregion

			#region Methods
			public virtual object Create(Socket ASocket)
			{
				return new TEDBClientSocketWrapper(ASocket);
			}
			#endregion

			static TEDBClientSocketWrapperClass()
			{
				Instance = new edbsocket.TEDBClientSocketWrapper.TEDBClientSocketWrapperClass();
				// Also initializes the wrapper type itself, which in turn initializes the
				// edbsocket unit.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbsocket.TEDBClientSocketWrapper).TypeHandle);
			}
		}
	}
}
