/*
 * Abstract base for a session that records the session's name, description, process and open state
 * along with row-lock and write options. It routes progress, status and log reporting through a
 * progress object that it owns. Subclasses supply login, logout, the current user name, tick
 * counting, collation lookup and database opening. Each of the four callbacks holds one handler at
 * a time, and the matching Do method calls that handler only if one is set. Lock and Unlock wrap a
 * critical section that the constructor creates and Dispose releases together with the progress
 * object.
 */
using System;
using System.Runtime.InteropServices;
using Borland.Delphi;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using edbcodepage;
using edbcommon;
using edbstring;
using edbmath;
using edbconvert;
using edbdebug;
using edbfunc;
using edberror;
using edbconfig;
using edbgarbage;
using edbprogress;
using edblogmgr;
using edbdbmgr;
using edbcatalog;
using edbhelper;
using edbtbldatamgr;
namespace edbsessionmgr
{
	[Borland.Delphi.TUnitName("edbsessionmgr")]
	public abstract class TEDBSessionManager : TEDBSignedObject
	{
		/// <summary>
		/// Class reference for the abstract type; sp returns null because an abstract class cannot
		/// be instantiated.
		/// </summary>
		[ComVisible(false)]
		[CLSCompliant(false)]
		public class MetaClass : TEDBSignedObject.cq
		{
			public static TEDBSessionManager.MetaClass Instance;
			public MetaClass()
			{
				FInstanceTypeHandle = typeof(TEDBSessionManager).TypeHandle;
				FClassParent = edbcommon.TEDBSignedObject.cq.vd;
			}
			public override object sp()
			{
				object Result = null;
				return Result;
			}
			static MetaClass()
			{
				TEDBSessionManager.MetaClass.Instance = new TEDBSessionManager.MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TEDBSessionManager).TypeHandle);
			}
		}
		
		internal int FID;
		internal bool FOpened;
		internal TEDBCriticalSection FSection;
		internal string FName;
		internal string FDescription;
		internal string FProcessName;
		internal bool FKeepTablesOpen;
		internal TEDBRowLockProtocol FRowLockProtocol;
		internal int FRowLockRetries;
		internal int FRowLockWait;
		internal bool FDetectRowChanges;
		internal bool FFlushWrites;
		internal TEDBProgress FProgress;
		
		internal TEDBHandledLoginEvent FOnLogin;
		internal TEDBProgressEvent FOnProgress;
		internal TEDBStatusMessageEvent FOnStatusMessage;
		internal TEDBLogMessageEvent FOnLogMessage;
		
		protected internal abstract string GetCurrentUserName();
		
		protected internal abstract uint GetProgressTickCount();
		
		protected internal abstract uint CalcElapsedTime(uint BeginTicks, uint EndTicks);
		
		public abstract void Login([In] string UserName, [In] string Password);
		
		public abstract void Logout();
		
		public abstract string GetCollationName(int ID);
		
		/// <summary>
		/// DatabaseLockType defaults to ltShared for callers that omit it.
		/// </summary>
		public abstract TEDBDatabaseManager OpenDatabase([In] string DatabaseName, [DefaultParameterValue(TEDBLockType.ltShared)] TEDBLockType DatabaseLockType);
		
		/// <summary>
		/// Sets the row-lock defaults to pessimistic, 15 retries and a wait of 100. The progress
		/// object is created with this session passed in and stays in place until Dispose.
		/// </summary>
		public TEDBSessionManager()
		{
			FSection = new TEDBCriticalSection();
			FRowLockProtocol = TEDBRowLockProtocol.rpPessimistic;
			FRowLockRetries = 15;
			FRowLockWait = 100;
			FProgress = new TEDBSessionProgress(this);
		}
		
		/// <summary>
		/// Disposed_ turns any second call into a no-op. The temporaries exist because a ref object
		/// parameter cannot bind a typed field directly, so each result is cast back into its
		/// field. Progress and section are released before base.Dispose runs.
		/// </summary>
		public override void Dispose()
		{
			if (!Disposed_)
			{
				object tempObj = FProgress;
				edbcommon.Units.edbcommon.FreeAndNil(ref tempObj);
				FProgress = tempObj as TEDBProgress;
				object tempObj2 = FSection;
				edbcommon.Units.edbcommon.FreeAndNil(ref tempObj2);
				FSection = tempObj2 as TEDBCriticalSection;
				base.Dispose();
				Disposed_ = true;
			}
		}
		
		/// <summary>
		/// Reads from FProgress, so this and the other progress accessors need the progress object
		/// the constructor created.
		/// </summary>
		internal uint GetTotalProgressTime()
		{
			uint Result = FProgress.TotalTime;
			return Result;
		}
		
		internal uint GetProgressInterval()
		{
			uint Result = FProgress.Interval;
			return Result;
		}
		
		internal void SetProgressInterval(uint Value)
		{
			FProgress.Interval = Value;
		}
		
		[Browsable(false)]
		public int ID
		{
			get
			{
				int Result = FID;
				return Result;
			}
		}
		
		[Browsable(false)]
		public string Name
		{
			get
			{
				string Result = FName;
				return Result;
			}
		}
		
		[Browsable(false)]
		public string Description
		{
			get
			{
				string Result = FDescription;
				return Result;
			}
		}
		
		[Browsable(false)]
		public string ProcessName
		{
			get
			{
				string Result = FProcessName;
				return Result;
			}
		}
		
		[Browsable(false)]
		public bool KeepTablesOpen
		{
			get
			{
				bool Result = FKeepTablesOpen;
				return Result;
			}
			set
			{
				FKeepTablesOpen = value;
			}
		}
		
		[Browsable(false)]
		public TEDBRowLockProtocol RowLockProtocol
		{
			get
			{
				TEDBRowLockProtocol Result = FRowLockProtocol;
				return Result;
			}
			set
			{
				FRowLockProtocol = value;
			}
		}
		
		[Browsable(false)]
		public int RowLockRetries
		{
			get
			{
				int Result = FRowLockRetries;
				return Result;
			}
			set
			{
				FRowLockRetries = value;
			}
		}
		
		[Browsable(false)]
		public int RowLockWait
		{
			get
			{
				int Result = FRowLockWait;
				return Result;
			}
			set
			{
				FRowLockWait = value;
			}
		}
		
		[Browsable(false)]
		public bool DetectRowChanges
		{
			get
			{
				bool Result = FDetectRowChanges;
				return Result;
			}
			set
			{
				FDetectRowChanges = value;
			}
		}
		
		[Browsable(false)]
		public bool FlushWrites
		{
			get
			{
				bool Result = FFlushWrites;
				return Result;
			}
			set
			{
				FFlushWrites = value;
			}
		}
		
		/// <summary>
		/// Synchronized locks on this session instance, so getter, setter and event accessor calls
		/// on one session run one at a time.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBProgressEvent get_OnProgress()
		{
			TEDBProgressEvent Result = FOnProgress;
			return Result;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnProgress(TEDBProgressEvent Value)
		{
			FOnProgress = Value;
		}
		
		/// <summary>
		/// Add replaces any existing handler instead of chaining it. Remove clears the slot only
		/// when given the delegate now stored, so removing any other delegate leaves the current
		/// one in place.
		/// </summary>
		[Browsable(false)]
		public event TEDBProgressEvent OnProgress
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnProgress(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if (FOnProgress == value)
				{
					set_OnProgress(null);
				}
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBStatusMessageEvent get_OnStatusMessage()
		{
			TEDBStatusMessageEvent Result = FOnStatusMessage;
			return Result;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnStatusMessage(TEDBStatusMessageEvent Value)
		{
			FOnStatusMessage = Value;
		}
		
		[Browsable(false)]
		public event TEDBStatusMessageEvent OnStatusMessage
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnStatusMessage(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if (FOnStatusMessage == value)
				{
					set_OnStatusMessage(null);
				}
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBLogMessageEvent get_OnLogMessage()
		{
			TEDBLogMessageEvent Result = FOnLogMessage;
			return Result;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnLogMessage(TEDBLogMessageEvent Value)
		{
			FOnLogMessage = Value;
		}
		
		[Browsable(false)]
		public event TEDBLogMessageEvent OnLogMessage
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnLogMessage(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if (FOnLogMessage == value)
				{
					set_OnLogMessage(null);
				}
			}
		}
		
		/// <summary>
		/// Gets and sets the interval stored in the progress object; the session keeps no copy of
		/// it.
		/// </summary>
		[Browsable(false)]
		public uint ProgressInterval
		{
			get
			{
				uint Result = GetProgressInterval();
				return Result;
			}
			set
			{
				SetProgressInterval(value);
			}
		}
		
		[Browsable(false)]
		public uint TotalProgressTime
		{
			get
			{
				uint Result = GetTotalProgressTime();
				return Result;
			}
		}
		
		/// <summary>
		/// The public ID property has no setter, so derived and same-assembly code assign the ID
		/// only through this method.
		/// </summary>
		protected internal void SetID(int Value)
		{
			FID = Value;
		}
		
		[Browsable(false)]
		public bool Opened
		{
			get
			{
				bool Result = FOpened;
				return Result;
			}
		}
		
		[Browsable(false)]
		public string CurrentUserName
		{
			get
			{
				string Result = GetCurrentUserName();
				return Result;
			}
		}
		
		/// <summary>
		/// Enters FSection; pair each call with Unlock in a finally block so an exception cannot
		/// leave the section entered.
		/// </summary>
		protected internal void Lock()
		{
			FSection.Enter();
		}
		
		protected internal void Unlock()
		{
			FSection.Leave();
		}
		
		/// <summary>
		/// Result starts false, so with no handler set the method returns false. A handler may set
		/// it to true and rewrite UserName, Password and Continue, which the caller sees through
		/// the ref parameters.
		/// </summary>
		protected internal virtual bool DoLogin(ref string UserName, ref string Password, ref bool Continue)
		{
			bool Result = false;
			if (FOnLogin != null)
			{
				FOnLogin(ref Result, ref UserName, ref Password, ref Continue);
			}
			return Result;
		}
		
		/// <summary>
		/// Returns true when no handler is set; a handler receives PercentDone and may set the flag
		/// to false, which becomes the return value.
		/// </summary>
		protected internal virtual bool DoProgress(int PercentDone)
		{
			bool Result = true;
			if (FOnProgress != null)
			{
				FOnProgress(PercentDone, ref Result);
			}
			return Result;
		}
		
		/// <summary>
		/// With no handler set, the message is dropped; the same holds for DoLogMessage.
		/// </summary>
		protected internal virtual void DoStatusMessage([In] string Msg)
		{
			if (FOnStatusMessage != null)
			{
				FOnStatusMessage(Msg);
			}
		}
		
		protected internal virtual void DoLogMessage([In] string Msg)
		{
			if (FOnLogMessage != null)
			{
				FOnLogMessage(Msg);
			}
		}
		
		/// <summary>
		/// Same single-handler rules as OnProgress: add replaces the stored handler, and remove
		/// clears it only on a matching delegate.
		/// </summary>
		[Browsable(false)]
		public event TEDBHandledLoginEvent OnLogin
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				set_OnLogin(value);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				if (FOnLogin == value)
				{
					set_OnLogin(null);
				}
			}
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public TEDBHandledLoginEvent get_OnLogin()
		{
			TEDBHandledLoginEvent Result = FOnLogin;
			return Result;
		}
		
		[MethodImpl(MethodImplOptions.Synchronized)]
		public void set_OnLogin(TEDBHandledLoginEvent Value)
		{
			FOnLogin = Value;
		}
		
		/// <summary>
		/// Marks the session open and stores its identity; SessionDescription defaults to an empty
		/// string. The open flag is not checked, so calling Open again simply overwrites the stored
		/// names.
		/// </summary>
		public virtual void Open([In] string SessionProcessName, [In] string SessionName, [In, DefaultParameterValue("")] string SessionDescription)
		{
			FOpened = true;
			FProcessName = SessionProcessName;
			FName = SessionName;
			FDescription = SessionDescription;
		}
		
		/// <summary>
		/// Only clears the open flag; the names, description and settings stay as they were for a
		/// later Open.
		/// </summary>
		public virtual void Close()
		{
			FOpened = false;
		}
		
		/// <summary>
		/// Closes through the manager's Close with false; the ref parameter is not reassigned here,
		/// so the caller's variable still refers to the same manager.
		/// </summary>
		public virtual void CloseDatabase(ref TEDBDatabaseManager DatabaseManagerToClose)
		{
			DatabaseManagerToClose.Close(false);
		}
		
		public virtual void StartProgress()
		{
			FProgress.Start();
		}
		
		/// <summary>
		/// The percentage is stored before the call because CheckInterval takes no argument, so
		/// ProgressInfo is the only way the value reaches it; SetProgress relies on the same order.
		/// </summary>
		public virtual bool CheckProgressInterval(int PercentDone)
		{
			FProgress.ProgressInfo.PercentDone = PercentDone;
			bool Result = FProgress.CheckInterval();
			return Result;
		}
		
		public virtual bool SetProgress(int PercentDone)
		{
			FProgress.ProgressInfo.PercentDone = PercentDone;
			bool Result = FProgress.UpdateProgress();
			return Result;
		}
		
		public virtual void EndProgress()
		{
			FProgress.Finish();
		}
		
		/// <summary>
		/// Hands the text to the progress object instead of calling DoStatusMessage directly;
		/// LogMessage does the same for log text.
		/// </summary>
		public virtual void StatusMessage([In] string Msg)
		{
			FProgress.Status(Msg);
		}
		
		public virtual void LogMessage([In] string Msg)
		{
			FProgress.Log(Msg);
		}
		
		/// <summary>
		/// Runs the edbsessionmgr unit's class constructor the first time this class is touched, so
		/// unit-level setup comes before any session is built.
		/// </summary>
		static TEDBSessionManager()
		{
			RuntimeHelpers.RunClassConstructor(typeof(edbsessionmgr.Units.edbsessionmgr).TypeHandle);
		}
	}
}
