/*
 * Holds the remote engine's constants. Its static constructor runs the type initializers of 29
 * listed types in order before calling an empty Initialize. edblocal is among them, and its own
 * initializer ends by calling its Initialize, so the local engine's setup, including its Randomize
 * call, is finished before this constructor returns. MAX_FILTER_COUNT is a ushort because 256 is
 * one past the 255 a byte can hold.
 */
namespace Evberel.TelriTia.Data.Engine.Units {
	using System.Runtime.CompilerServices;
	using IO = System.IO;

	public sealed class edbremote {
		//***********************************************************************
		//*
		//* Constants
		//*
		//***********************************************************************

		public const byte REMOTE_LOCK_WAIT = (byte)(10);

		// The default number of rows to read ahead when we cache
		public const byte DEFAULT_REMOTE_READAHEAD = (byte)(10);
		/// <summary>
		/// ROWSTATE_SIZE is a uint, the same type as the buffer sizes in edblocal, so sums of them
		/// stay uint. REMOTE_LOCK_WAIT and DEFAULT_REMOTE_READAHEAD are bytes, so neither can
		/// exceed 255, and their explicit casts fail at compile time rather than wrap if raised
		/// past that.
		/// </summary>
		public const uint ROWSTATE_SIZE = (uint)(4);

		// Maximum number of active filters
		public const ushort MAX_FILTER_COUNT = 256;
		//***********************************************************************
		//*
		//* Constructors/Destructors
		//*
		//***********************************************************************

		static edbremote() {
			// Several early entries, such as edbcommon and edbstmtmgr, also appear in edblocal's
			// own list. They are initialized here first, so edblocal's later requests for them do
			// nothing.
			RuntimeHelpers.RunClassConstructor (typeof (Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbtype).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbfunc).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbcommon).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbconfig).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbenv).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbenginemgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbsessionmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbdbmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbstoremgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbcursor).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbexpr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbvalue).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbrow).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbnavigate).TypeHandle);
			// Of the lists shown, only this one names edbsocket, so it gets initialized as part of
			// this constructor.
			RuntimeHelpers.RunClassConstructor (typeof (edbsocket).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbcompressmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbcommsmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbstmtmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbprocmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbscriptmgr).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbparam).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbstring).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbeval).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edblocal).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbconsts).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edberror).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbdatetime).TypeHandle);
			RuntimeHelpers.RunClassConstructor (typeof (edbmath).TypeHandle);
			Initialize();
		}
		public static void Initialize() {
		}
		/// <summary>
		/// Declares fields of the remote manager, event, value, filter and cursor types, and only
		/// edbremote can reach it.
		/// </summary>
		private sealed class UnitTypes {
			private TEDBRemoteDatabaseManager TEDBRemoteDatabaseManager;
			private TEDBRemoteStoreManager TEDBRemoteStoreManager;
			private TEDBRemoteSessionTimeoutEvent TEDBRemoteSessionTimeoutEvent;
			private TEDBRemoteSessionProgressEvent TEDBRemoteSessionProgressEvent;
			private TEDBHandledRemoteSessionReconnectEvent TEDBHandledRemoteSessionReconnectEvent;
			private TEDBRemoteCommsManager TEDBRemoteCommsManager;
			private TEDBRemoteColumnReferenceValue TEDBRemoteColumnReferenceValue;
			private TEDBRemoteExprEvaluator TEDBRemoteExprEvaluator;
			private TEDBRemoteSessionEngineManagerSettings TEDBRemoteSessionEngineManagerSettings;
			private TEDBRemoteSessionManager TEDBRemoteSessionManager;
			private TEDBRemoteStatementManager TEDBRemoteStatementManager;
			private TEDBRemoteProcedureManager TEDBRemoteProcedureManager;
			private TEDBRemoteScriptManager TEDBRemoteScriptManager;
			private TEDBRemoteFilter TEDBRemoteFilter;
			private TEDBRemoteCursor TEDBRemoteCursor;
		}
	}
}
