namespace edbsocket
{
	using System;

	/// <summary>
	/// Service
	/// </summary>
	[Borland.Delphi.TUnitName("edbsocket")]
	public class TEDBServerAcceptThread : edbcommon.TEDBThread
	{
		internal TEDBServerSocketWrapper FServerSocketWrapper;

		/// <summary>
		/// Perform Execute.
		/// </summary>
		protected internal override void Execute()
		{
			// Terminated is only checked between Accept calls, so stopping the loop also needs the
			// blocking Accept to return, which closing the socket causes.
			while (!Terminated)
			{
				FServerSocketWrapper.Accept(FServerSocketWrapper.Socket);
			}
		}

		/// <summary>
		/// Constructor Create
		/// </summary>
		/// <param name="CreateSuspended">A Boolean value.</param>
		/// <param name="ASocketWrapper">A TEDBServerSocketWrapper value.</param>
		public TEDBServerAcceptThread(bool CreateSuspended, TEDBServerSocketWrapper ASocketWrapper)
			: base(true)
		{
			// The base is always created suspended so FServerSocketWrapper, which Execute reads,
			// is set before the thread can run.
			FServerSocketWrapper = ASocketWrapper;
			if (!CreateSuspended)
			{
				Resume();
			}
		}

		/// <summary>
		/// ServerSocketWrapper of the TEDBServerAcceptThread instance.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public TEDBServerSocketWrapper ServerSocketWrapper
		{
			get
			{
				TEDBServerSocketWrapper Result;
				Result = FServerSocketWrapper;
				return Result;
			}
		}

		static TEDBServerAcceptThread()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbsocket.Units.edbsocket).TypeHandle);
		}


		/// <summary>
		/// Class TypeInfo.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		[System.CLSCompliant(false)]
		public class TEDBServerAcceptThreadClass : edbcommon.TEDBThread.co
		{

			#region Refs
			public static TEDBServerAcceptThreadClass Instance;
			#endregion

			#region Constructors
			public TEDBServerAcceptThreadClass()
			{
				FInstanceTypeHandle = typeof(TEDBServerAcceptThread).TypeHandle;
				FClassParent = edbcommon.TEDBThread.co.vb;
			}
			#endregion

			#region Methods
			public virtual object Create(bool CreateSuspended, TEDBServerSocketWrapper ASocketWrapper)
			{
				return new TEDBServerAcceptThread(CreateSuspended, ASocketWrapper);
			}
			#endregion

			static TEDBServerAcceptThreadClass()
			{
				Instance = new edbsocket.TEDBServerAcceptThread.TEDBServerAcceptThreadClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbsocket.TEDBServerAcceptThread).TypeHandle);
			}
		}
	}
}
