/*
 * Runs a scheduled job on its own lower-priority thread and supplies the session manager the job
 * runs under. The thread starts itself from its constructor. Execute opens a job session, logs in
 * as the job's run user, and prepares and executes the job. It then undoes logout, close and free
 * in nested finally blocks, so each step is undone even when a later one throws. The job session
 * manager reports its open and close to the owning TEDBServerEngineManager through
 * DoSessionManagerEvent, and any exception that escapes Execute goes to the engine manager instead
 * of being rethrown.
 */
using System;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data;
using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine
{
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbserver")]
	public class TEDBServerJobThread : TEDBThread
	{
		internal TEDBServerEngineManager FEngineManager;
		internal TEDBJob FJob;
		internal TEDBServerJobSessionManager FSessionManager;
		/// <summary>
		/// FreeOnTerminate is set before anything else, so it is in place before any step below can
		/// throw.
		/// </summary>
		protected internal override void Execute()
		{
			FreeOnTerminate = true;
			try
			{
				try
				{
					FSessionManager = new TEDBServerJobSessionManager(FEngineManager, false, true);
					try
					{
						TEDBServerJobSessionManager SessionManager = FSessionManager;
						// The flag is set before Open, so the session is already marked as
						// excluded from the license count when it opens.
						SessionManager.ExcludeFromLicenseCount = true;
						// The process name is the computer name and process ID joined by a colon;
						// for example, host SRV with process ID 1234 gives "SRV:1234". The session
						// name and description come from the job.
						SessionManager.Open(FEngineManager.Environment.ComputerName + ":" + Evberel.TelriTia.Data.Engine.Units.edbstring.IntToString(FEngineManager.Environment.ProcessID), FJob.Name, FJob.Description);
						try
						{
							SessionManager.LoginJobUser(FJob.RunUser.Name);
							try
							{
								// PrepareJob looks the job up by name in this session. A null
								// result is not thrown; it is recorded as PrepareError on the
								// shared FJob object.
								TEDBJob Job = SessionManager.PrepareJob(FJob.Name);
								if (Job != null)
								{
									SessionManager.ExecuteJob(Job);
								}
								else
								{
									FJob.PrepareError = true;
								}
							}
							finally
							{
								// Logout, Close and freeing run in reverse order of the setup
								// steps, each in its own finally, so a failure in ExecuteJob still
								// releases the session.
								SessionManager.LogoutJobUser();
							}
						}
						finally
						{
							SessionManager.Close();
						}
					}
					finally
					{
						// FreeAndNil takes an object by ref, so the field is copied to a local,
						// passed in, and whatever it leaves is cast back into the field.
						object SessionManagerObject = FSessionManager;
						Evberel.TelriTia.Data.Engine.Units.edbcommon.FreeAndNil(ref SessionManagerObject);
						FSessionManager = SessionManagerObject as TEDBServerJobSessionManager;
					}
				}
				finally
				{
					// InProgress is cleared even when setup, login or the job itself failed.
					FJob.InProgress = false;
				}
			}
			catch (System.Exception E)
			{
				// ExceptionObject holds the exception only while HandleServerException runs and is
				// reset to null afterwards.
				Borland.Delphi.Units.System.ExceptionObject = E;
				FEngineManager.HandleServerException(E, 94);
				Borland.Delphi.Units.System.ExceptionObject = null;
			}
		}
		/// <summary>
		/// Owner and job are stored before Start because Execute reads both fields on the new
		/// thread.
		/// </summary>
		public TEDBServerJobThread(TEDBServerEngineManager Owner, TEDBJob Job) : base(TEDBThreadPriority.tpLower)
		{
			FEngineManager = Owner;
			FJob = Job;
			Start();
		}
		static TEDBServerJobThread()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbserver).TypeHandle);
		}
		[ComVisible(false), CLSCompliant(false)]
		public new class ClassType : TEDBThread.kw
		{
			public new static ClassType Class;
			public ClassType() : base()
			{
				FInstanceTypeHandle = typeof(TEDBServerJobThread).TypeHandle;
				FClassParent = TEDBThread.kw.ahk;
			}
			static ClassType()
			{
				Class = new ClassType();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBServerJobThread).TypeHandle);
			}
			/// <summary>
			/// Factory for class-reference creation; constructing the thread also starts it.
			/// </summary>
			public virtual object Create(TEDBServerEngineManager Owner, TEDBJob Job)
			{
				object result = new TEDBServerJobThread(Owner, Job);
				return result;
			}
		}
	}
	[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbserver")]
	public class TEDBServerJobSessionManager : TEDBServerSystemSessionManager
	{
		/// <summary>
		/// A second Open does nothing, and meOpen fires only after base.Open returns without
		/// throwing.
		/// </summary>
		public override void Open([In] string SessionProcessName, [In] string SessionName, [In, Optional, DefaultParameterValue("")] string SessionDescription)
		{
			if (!Opened)
			{
				base.Open(SessionProcessName, SessionName, SessionDescription);
				TEDBServerEngineManager EngineManager = this.EngineManager as TEDBServerEngineManager;
				EngineManager.DoSessionManagerEvent(TEDBServerSessionManagerEventType.meOpen, this);
			}
		}
		/// <summary>
		/// meClose is raised in finally, so listeners are told of the close even if base.Close
		/// throws.
		/// </summary>
		public override void Close()
		{
			if (Opened)
			{
				try
				{
					base.Close();
				}
				finally
				{
					TEDBServerEngineManager EngineManager = this.EngineManager as TEDBServerEngineManager;
					EngineManager.DoSessionManagerEvent(TEDBServerSessionManagerEventType.meClose, this);
				}
			}
		}
		static TEDBServerJobSessionManager()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbserver).TypeHandle);
		}
		public TEDBServerJobSessionManager(TEDBEngineManager EngineManagerToUse, [Optional, DefaultParameterValue(false)] bool AcquireLock, [Optional, DefaultParameterValue(true)] bool CreateConfigInformation) : base(EngineManagerToUse, AcquireLock, CreateConfigInformation)
		{
		}
		[ComVisible(false), CLSCompliant(false)]
		public new class ClassType : TEDBServerSystemSessionManager.MetaServerSystemSessionManager
		{
			public new static ClassType Class;
			public ClassType() : base()
			{
				FInstanceTypeHandle = typeof(TEDBServerJobSessionManager).TypeHandle;
				FClassParent = TEDBServerSystemSessionManager.MetaServerSystemSessionManager.ServerSystemSessionManagerMeta;
			}
			static ClassType()
			{
				Class = new ClassType();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBServerJobSessionManager).TypeHandle);
			}
			public override object xg(TEDBEngineManager EngineManagerToUse, [Optional, DefaultParameterValue(false)] bool AcquireLock, [Optional, DefaultParameterValue(true)] bool CreateConfigInformation)
			{
				object result = new TEDBServerJobSessionManager(EngineManagerToUse, AcquireLock, CreateConfigInformation);
				return result;
			}
		}
	}
}
