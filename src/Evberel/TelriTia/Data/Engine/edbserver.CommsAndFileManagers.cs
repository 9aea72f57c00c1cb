/*
 * Server-side variants of a comms manager and two OS file managers, built on shared engine base
 * classes. The comms manager passes timeout, progress, error and trace events on to a server
 * thread, but only while one is attached; otherwise they are dropped. Both file managers change
 * only one thing from their bases: every stream they create is a TEDBServerFileStream. Each class
 * has a nested meta class that holds its type handle, links to its parent meta and builds
 * instances from the same constructor arguments. Static constructors make the edbserver unit's
 * type initializer run before any of these types is used.
 */
using Borland.Delphi;
using System;
using System.Runtime.InteropServices;

namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// TelriTia Server Connection Comms Manager
	/// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbserver")]
    public class TEDBServerCommsManager : TEDBCommsManager
    {

		/// <summary>
		/// The server thread to raise events on
		/// </summary>
        internal TEDBServerThread FThread;

		// protected and internal members
		internal protected void AttachThread(TEDBServerThread Thread)
		{
			// Replaces any thread attached before; events reach the thread only from this point
			// on.
			FThread = Thread;
		}

		/// <summary>
		/// After this, every event below is silently discarded until AttachThread is called again.
		/// </summary>
		internal protected void DetachThread ()
		{
			FThread = null;
		}

		/// <summary>
		/// When no thread is attached, StayConnected keeps the value the caller passed in, so the
		/// caller's default decides whether the connection stays up.
		/// </summary>
		internal protected override void DoTimeout (ref bool StayConnected)
		{
			// only allow raise of events if we are attached to the thread
			if (FThread != null)
			{
				// The thread may change StayConnected through the ref parameter, and that value
				// goes back to the caller.
				FThread.DoTimeout(ref StayConnected);
			}
		}

		internal protected override void DoSendProgress (Int32 NumBytes, Int32 PercentDone)
		{
			// only allow raise of events if we are attached to the thread
			if (FThread != null)
			{
				// Values are forwarded unchanged; this class does no range checks on them.
				FThread.DoSendProgress(NumBytes, PercentDone);
			}
		}

		internal protected override void DoReceiveProgress (Int32 NumBytes, Int32 PercentDone)
		{
			// only allow raise of events if we are attached to the thread
			if (FThread != null)
			{
				FThread.DoReceiveProgress(NumBytes, PercentDone);
			}
		}

		/// <summary>
		/// Without an attached thread the message is lost; nothing is logged or thrown here.
		/// </summary>
		internal protected override void DoError ([In] String ErrorMsg)
		{
			// only allow raise of events if we are attached to the thread
			if (FThread != null)
			{
				FThread.DoError(ErrorMsg);
			}
		}

		internal protected override void DoTrace (TEDBCommsTrace Trace)
		{
			// only allow raise of events if we are attached to the thread
			if (FThread != null)
			{
				// The trace object is handed to the thread directly; it is not copied here.
				FThread.DoTrace(Trace);
			}
		}



		// Type initializer.
		static TEDBServerCommsManager()
		{
            // Runs the edbserver unit's type initializer first, so unit-level setup is done before
            // this class is used.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.@edbserver).TypeHandle);
		}
		
		// Constructor.
		public TEDBServerCommsManager (TEDBEnvironment EnvironmentToUse, TEDBEngineManagerSettings EngineManagerSettingsToUse, TEDBCompressionManager CompressionManagerToUse) : base(EnvironmentToUse, EngineManagerSettingsToUse, CompressionManagerToUse) {}
		
		/// <summary>
		/// Meta class for TEDBServerCommsManager: it records the instance type handle and parent
		/// meta, and its xg builds instances.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
        [CLSCompliant(false)]
		public class sw : TEDBCommsManager.TEDBCommsManagerMeta
		{
			public static sw apj;
			public sw() : base()
			{
				FInstanceTypeHandle = typeof(TEDBServerCommsManager).TypeHandle;
				// Links this meta to the shared base comms manager meta instance, which forms the
				// parent chain.
				FClassParent = TEDBCommsManager.TEDBCommsManagerMeta.CommsManagerMeta;
			}
            static sw()
            {
                // The single apj instance is made once. The call after it then runs
                // TEDBServerCommsManager's static constructor, which in turn runs the unit
                // initializer.
                apj = new sw();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBServerCommsManager).TypeHandle);
            }
			/// <summary>
			/// Passes all three arguments through unchanged and returns the new manager typed as
			/// Object, so callers must cast it.
			/// </summary>
			public override Object xg(TEDBEnvironment EnvironmentToUse, TEDBEngineManagerSettings EngineManagerSettingsToUse, TEDBCompressionManager CompressionManagerToUse)
            {
				Object result;
				result = new TEDBServerCommsManager(EnvironmentToUse, EngineManagerSettingsToUse, CompressionManagerToUse);
				return result;
			}
		}
    }

	/// <summary>
	/// TelriTia Server Engine OS File Manager
	/// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbserver")]
    public class TEDBServerEngineOSFileManager : TEDBEngineOSFileManager
    {
		// protected and internal members
		internal protected override TEDBFileStream CreateFileStream (TEDBFile FileToUse)
		{
			TEDBFileStream result;
			// The stream type does not depend on FileToUse; every file gets a server stream.
			result = new TEDBServerFileStream(FileToUse);
			return result;
		}

		// Type initializer.
		static TEDBServerEngineOSFileManager()
		{
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.@edbserver).TypeHandle);
		}
		
		// Constructor.
		public TEDBServerEngineOSFileManager (TEDBEnvironment EnvironmentToUse, TEDBEngineManager EngineManagerToUse) : base(EnvironmentToUse, EngineManagerToUse) {}
		
		[System.Runtime.InteropServices.ComVisible(false)]
        [CLSCompliant(false)]
		public class sy : TEDBEngineOSFileManager.kk
		{
			public static sy apl;
			public sy() : base()
			{
				FInstanceTypeHandle = typeof(TEDBServerEngineOSFileManager).TypeHandle;
				// The parent meta is the base file manager's agy instance.
				FClassParent = TEDBEngineOSFileManager.kk.agy;
			}
            static sy()
            {
                // Same order as the comms meta: create apl, then force this manager's static
                // constructor.
                apl = new sy();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBServerEngineOSFileManager).TypeHandle);
            }
			public override Object xg(TEDBEnvironment EnvironmentToUse, TEDBEngineManager EngineManagerToUse)
            {
				Object result;
				result = new TEDBServerEngineOSFileManager(EnvironmentToUse, EngineManagerToUse);
				return result;
			}
		}
    }

	/// <summary>
	/// TelriTia Server Engine Large OS File Manager
	/// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbserver")]
    public class TEDBServerEngineLargeOSFileManager : TEDBEngineLargeOSFileManager
    {
		// protected and internal members
		internal protected override TEDBFileStream CreateFileStream (TEDBFile FileToUse)
		{
			TEDBFileStream result;
			// Same override as the non-large manager, so both server file managers produce the
			// same stream type.
			result = new TEDBServerFileStream(FileToUse);
			return result;
		}

		// Type initializer.
		static TEDBServerEngineLargeOSFileManager()
		{
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.@edbserver).TypeHandle);
		}
		
		// Constructor.
		public TEDBServerEngineLargeOSFileManager (TEDBEnvironment EnvironmentToUse, TEDBEngineManager EngineManagerToUse) : base(EnvironmentToUse, EngineManagerToUse) {}
		
		[System.Runtime.InteropServices.ComVisible(false)]
        [CLSCompliant(false)]
		public class ta : TEDBEngineLargeOSFileManager.Meta
		{
			public static ta apn;
			public ta() : base()
			{
				FInstanceTypeHandle = typeof(TEDBServerEngineLargeOSFileManager).TypeHandle;
				// Links to the large base manager's shared Meta.Instance.
				FClassParent = TEDBEngineLargeOSFileManager.Meta.Instance;
			}
            static ta()
            {
                apn = new ta();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBServerEngineLargeOSFileManager).TypeHandle);
            }
			public override Object xg(TEDBEnvironment EnvironmentToUse, TEDBEngineManager EngineManagerToUse)
            {
				Object result;
				// Returns a large manager with the given environment and engine manager.
				result = new TEDBServerEngineLargeOSFileManager(EnvironmentToUse, EngineManagerToUse);
				return result;
			}
		}
    }
}
