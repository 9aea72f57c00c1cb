/*
 * Holds server-side classes built on engine base classes. A comms manager hands its timeout,
 * progress and error callbacks to its server thread. A local cursor's overrides all pass straight
 * to the base class. A replication-derived session manager sets its current user from the
 * configuration under a read lock. A job thread runs one configured job: it creates its own
 * session manager, opens it, logs in as the job's run user and executes the job. It then undoes
 * each step in reverse through nested finally blocks, ending by clearing the job's InProgress
 * flag.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using edbcommon;
using edbstring;
using edbsessionmgr;
using edbdbmgr;
using edbreplicate;
using edbremote;
using edblocal;

namespace edbserver
{
	#region TEDBServerCommsManager

	public class TEDBServerCommsManager : edbcommsmgr.TEDBCommsManager
	{
		/// <summary>
		/// Receives every callback; only the four-argument constructor assigns it, and the
		/// three-argument one leaves it unset.
		/// </summary>
		internal TEDBServerThread FThread;

		#region Private

		protected internal override bool DoTimeout(ref bool StayConnected)
		{
			// Both the return value and StayConnected come from the server thread.
			bool Result = FThread.DoTimeout(ref StayConnected);
			return Result;
		}

		protected internal override void DoSendProgress(int NumBytes, int PercentDone)
		{
			FThread.DoSendProgress(NumBytes, PercentDone);
		}

		protected internal override void DoReceiveProgress(int NumBytes, int PercentDone)
		{
			FThread.DoReceiveProgress(NumBytes, PercentDone);
		}

		protected internal override void DoError([In] string ErrorMsg)
		{
			FThread.DoError(ErrorMsg);
		}

		#endregion

		#region Public

		public TEDBServerCommsManager(edbenv.TEDBEnvironment EnvironmentToUse, edbenginemgr.TEDBEngineManagerSettings EngineManagerSettingsToUse, edbcompressmgr.TEDBCompressionManager CompressionManagerToUse, TEDBServerThread ThreadToUse) : base(EnvironmentToUse, EngineManagerSettingsToUse, CompressionManagerToUse)
		{
			FThread = ThreadToUse;
		}

		[Browsable(false)]
		public TEDBServerThread Thread
		{
			get
			{
				TEDBServerThread Result = FThread;
				return Result;
			}
		}

		// unit initialization routine . . .
		static TEDBServerCommsManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbserver.Units.edbserver).TypeHandle);
		}

		public TEDBServerCommsManager(edbenv.TEDBEnvironment EnvironmentToUse, edbenginemgr.TEDBEngineManagerSettings EngineManagerSettingsToUse, edbcompressmgr.TEDBCompressionManager CompressionManagerToUse) : base(EnvironmentToUse, EngineManagerSettingsToUse, CompressionManagerToUse)
		{
		}

		#endregion
	}

	#endregion

	#region TEDBServerLocalCursor

	public class TEDBServerLocalCursor : edblocal.TEDBIndexedLocalCursor
	{
		#region Protected

		protected internal override void SetActiveIndex(int Value)
		{
			base.SetActiveIndex(Value);
		}

		protected internal override void ReadBlobStream(int RowVersion, int BlockNumber, edbcommon.TEDBMemoryStream BlobStream, bool Decompress)
		{
			base.ReadBlobStream(RowVersion, BlockNumber, BlobStream, Decompress);
		}

		protected internal override void WriteBlobStream(int RowVersion, ref int BlockNumber, edbcommon.TEDBMemoryStream BlobStream, int BlobCompression, ref int CompressedSize)
		{
			base.WriteBlobStream(RowVersion, ref BlockNumber, BlobStream, BlobCompression, ref CompressedSize);
		}

		#endregion

		#region Public

		// unit initialization routine . . .
		static TEDBServerLocalCursor()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbserver.Units.edbserver).TypeHandle);
		}

		public TEDBServerLocalCursor(edblocal.TEDBVirtualTableManager TableManagerToUse, [In] string CursorName, bool OpenReadOnly = false, bool OpenExclusive = false) : base(TableManagerToUse, CursorName, OpenReadOnly, OpenExclusive)
		{
		}

		public TEDBServerLocalCursor([In] string CursorName, bool OpenReadOnly = false, bool OpenExclusive = false) : base(CursorName, OpenReadOnly, OpenExclusive)
		{
		}

		public TEDBServerLocalCursor()
		{
		}

		#endregion
	}

	#endregion

	#region TEDBServerJobSessionManager

	public class TEDBServerJobSessionManager : edbreplicate.TEDBReplicationSessionManager
	{
		#region Public

		public void LoginSystemUser()
		{
			// The configuration is read only between BeginRead and EndRead, and the finally block
			// releases the read lock even if SetCurrentUser throws.
			ConfigManager.BeginRead();
			try
			{
				SetCurrentUser(Config.SystemUser);
			}
			finally
			{
				ConfigManager.EndRead();
			}
		}

		public void LoginJobUser([In] string UserName)
		{
			ConfigManager.BeginRead();
			try
			{
				// If the lookup does not yield a TEDBUser, the as cast passes null to
				// SetCurrentUser.
				edbconfig.TEDBUser TempUser = Config.Users.FindByName(UserName, true) as edbconfig.TEDBUser;
				SetCurrentUser(TempUser);
			}
			finally
			{
				ConfigManager.EndRead();
			}
		}

		public void LogoutJobUser()
		{
			// Reads no configuration, so no read lock is taken.
			SetCurrentUser(null);
		}

		// unit initialization routine . . .
		static TEDBServerJobSessionManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbserver.Units.edbserver).TypeHandle);
		}

		public TEDBServerJobSessionManager(edbenginemgr.TEDBEngineManager EngineManagerToUse) : base(EngineManagerToUse)
		{
		}

		public TEDBServerJobSessionManager()
		{
		}

		#endregion
	}

	#endregion

	#region TEDBServerJobThread

	public class TEDBServerJobThread : edbcommon.TEDBThread
	{
		internal edbenginemgr.TEDBEngineManager FEngineManager;
		internal edbconfig.TEDBJob FJob;
		internal TEDBServerJobSessionManager FSessionManager;

		protected internal override void Execute()
		{
			// The outer finally runs even if creating the session manager throws, so InProgress is
			// always cleared.
			try
			{
				FSessionManager = new TEDBServerJobSessionManager(FEngineManager);
				try
				{
					TEDBServerJobSessionManager TempSessionManager = FSessionManager;
					((edblocal.TEDBLocalSessionManager)(TempSessionManager)).Open(FEngineManager.Environment.ComputerName + ":" + edbstring.Units.edbstring.IntToString(FEngineManager.Environment.ProcessID), FJob.Name, FJob.Description);
					try
					{
						TempSessionManager.LoginJobUser(FJob.RunUser.Name);
						try
						{
							TempSessionManager.ExecuteJob(FJob.Name);
						}
						finally
						{
							// Logout, session close and freeing run in the reverse order of login,
							// open and creation, on success or exception.
							TempSessionManager.LogoutJobUser();
						}
					}
					finally
					{
						((edblocal.TEDBLocalSessionManager)(TempSessionManager)).Close();
					}
				}
				finally
				{
					object TempObj1 = FSessionManager;
					edbcommon.Units.edbcommon.FreeAndNil(ref TempObj1);
					FSessionManager = TempObj1 as TEDBServerJobSessionManager;
				}
			}
			finally
			{
				FJob.InProgress = false;
			}
		}

		#region Public

		[Browsable(false)]
		public edbenginemgr.TEDBEngineManager EngineManager
		{
			get
			{
				edbenginemgr.TEDBEngineManager Result = FEngineManager;
				return Result;
			}
			set
			{
				FEngineManager = value;
			}
		}

		[Browsable(false)]
		public edbconfig.TEDBJob Job
		{
			get
			{
				edbconfig.TEDBJob Result = FJob;
				return Result;
			}
			set
			{
				FJob = value;
			}
		}

		// unit initialization routine . . .
		static TEDBServerJobThread()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbserver.Units.edbserver).TypeHandle);
		}

		/// <summary>
		/// EngineManager and Job must be assigned before Execute runs, because it dereferences
		/// both.
		/// </summary>
		public TEDBServerJobThread(bool CreateSuspended) : base(CreateSuspended)
		{
		}

		#endregion
	}

	#endregion
}
