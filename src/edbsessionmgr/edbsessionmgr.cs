/*
 * Adapts the abstract progress tracker to a session manager. Every tick, elapsed-time, progress,
 * status and log hook is forwarded to the TEDBSessionManager passed to the constructor, with the
 * current percentage given to its DoProgress. The instance keeps the base class's nesting and
 * throttling rules; only where reports go changes.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel.Design;
using Borland.Delphi;
using edbcommon;
using edbprogress;
namespace edbsessionmgr
{
	namespace Units		// units are really static classes
	{
		public class edbsessionmgr
		{
			static edbsessionmgr()
			{
			}
		}
	} // Units

	[TUnitName("edbsessionmgr")]
	public class TEDBSessionProgress : TEDBProgress
	{
		// Private variables
		internal TEDBSessionManager FSessionManager;

		// Internal overridden methods
		protected internal override uint GetTickCount()
		{
			uint result = FSessionManager.GetProgressTickCount();
			return result;
		} // GetTickCount
		protected internal override uint CalcElapsedTime(uint BeginTicks, uint EndTicks)
		{
			uint result = FSessionManager.CalcElapsedTime(BeginTicks, EndTicks);
			return result;
		} // CalcElapsedTime
		protected internal override bool DoProgress()
		{
			// The session manager's answer becomes the return value of CheckInterval or
			// UpdateProgress.
			bool result = FSessionManager.DoProgress(ProgressInfo.PercentDone);
			return result;
		} // DoProgress
		protected internal override void DoStatus([In] string StatusMsg)
		{
			FSessionManager.DoStatusMessage(StatusMsg);
		} // DoStatus
		protected internal override void DoLog([In] string LogMsg)
		{
			FSessionManager.DoLogMessage(LogMsg);
		} // DoLog

		// Virtual constructors
		public TEDBSessionProgress(TEDBSessionManager SessionManagerToUse)
		{
			FSessionManager = SessionManagerToUse;
		}

		public TEDBSessionProgress()
		{
		}

		[CLSCompliant(false), ComVisible(false)]
		public class TEDBSessionProgressClass : edbprogress.TEDBProgress.TEDBProgressClass
		{
			public static TEDBSessionProgressClass SessionProgressClass;

			public TEDBSessionProgressClass()
			{
				FInstanceTypeHandle = typeof(TEDBSessionProgress).TypeHandle;
				FClassParent = TEDBProgressClass.ProgressClass;
			}
			static TEDBSessionProgressClass()
			{
				SessionProgressClass = new TEDBSessionProgressClass();
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBSessionProgress).TypeHandle);
			}

			/// <summary>
			/// Overload that builds a connected instance. The parameterless overload below gives
			/// one with no session manager.
			/// </summary>
			public virtual object CreateInstance(TEDBSessionManager SessionManagerToUse)
			{
				object result;
				result = new TEDBSessionProgress(SessionManagerToUse);
				return result;
			}

			public virtual object CreateInstance()
			{
				object result;
				result = new TEDBSessionProgress();
				return result;
			}
		}

		static TEDBSessionProgress()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbsessionmgr.Units.edbsessionmgr).TypeHandle);
		}
	} // TEDBSessionProgress
}
