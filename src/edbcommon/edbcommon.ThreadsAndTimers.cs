/*
 * Provides a thread wrapper with suspend counting, a termination flag and an on-terminate
 * callback, plus a manual-reset event wrapper, a signature-stamped base object and a background
 * timer built from these. TEDBThread launches its managed thread through TEDBThreadRunner. The
 * runner calls Execute, stores any exception that escapes it, raises OnTerminate, marks the thread
 * finished and optionally frees it. TEDBThreadTimer owns a TEDBTimerThread that waits on a
 * TEDBEvent for the interval. A timeout fires the timer callback, while a signal from Stop ends
 * the loop.
 */
using System;
using System.Threading;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Borland.Delphi;
namespace edbcommon
{
/// <summary>
/// Subclasses implement Execute and should poll Terminated, since Terminate only sets a flag. A
/// thread created suspended is not launched until Resume brings the suspend count to zero.
/// </summary>
public abstract class TEDBThread : System.IDisposable
{
	internal System.Threading.Thread FHandle;
	internal TEDBThreadPriority FPriority;
	internal bool FCreateSuspended;
	internal bool FSuspended;
	/// <summary>
	/// Counts outstanding Suspend calls. It starts at 1 for a thread created suspended, and the
	/// thread starts or resumes only when Resume lowers it to zero.
	/// </summary>
	internal int FSuspendCount;
	internal bool FTerminated;
	internal bool FFreeOnTerminate;
	internal bool FStarted;
	/// <summary>
	/// Set by the runner after DoTerminate. Dispose uses it to decide whether it still has to wait
	/// for the thread.
	/// </summary>
	internal bool FFinished;
	internal int FReturnValue;
	internal TEDBNotifyEvent FOnTerminate;
	internal Object FFatalException;
	protected internal bool Disposed_;
	abstract internal protected void Execute();
	/// <summary>
	/// Before the thread starts, the value is only stored; Start applies it once FHandle exists.
	/// </summary>
	internal void SetPriority(TEDBThreadPriority Value)
	{
		FPriority = Value;
		if (FStarted)
		{
			SetThreadPriority();
		}
	}
	internal void SetThreadPriority()
	{
		// Maps the enum ordinal to a managed ThreadPriority through the Priorities table.
		this.FHandle.Priority = edbcommon.Units.edbcommon.Priorities[(int)FPriority];
	}
	internal void SetSuspended(bool Value)
	{
		if (Value != FSuspended)
		{
			if (Value)
			{
				Suspend();
			}
			else
			{
				Resume();
			}
		}
	}
	/// <summary>
	/// The priority is applied right after launch, so Execute may already be running at the
	/// previous priority for a moment.
	/// </summary>
	internal protected void Start()
	{
		TEDBThreadRunner runner = new TEDBThreadRunner(this);
		this.FHandle = new Thread(new ThreadStart(runner.ThreadProc));
		this.FHandle.Start();
		FStarted = true;
		SetThreadPriority();
	}
	internal protected virtual void DoTerminate()
	{
		if (FOnTerminate != null)
			FOnTerminate(this);
	}
	internal protected int ReturnValue
	{
		get
		{
			int result = FReturnValue;
			return result;
		}
		set
		{
			FReturnValue = value;
		}
	}
	internal protected bool Terminated
	{
		get
		{
			bool result = FTerminated;
			return result;
		}
	}
	/// <summary>
	/// With CreateSuspended false the thread starts inside this base constructor, before any
	/// derived constructor body runs. Subclasses that must set fields before Execute should
	/// therefore be created suspended, as TEDBThreadTimer does.
	/// </summary>
	public TEDBThread(bool CreateSuspended)
	{
		
		FSuspended = CreateSuspended;
		FCreateSuspended = CreateSuspended;
		FPriority = TEDBThreadPriority.tpNormal;
		if (!FCreateSuspended)
		{
			Start();
		}
		else
		{
			FSuspendCount = 1;
		}
	}
	/// <summary>
	/// A started, unfinished thread is flagged to terminate and resumed until FSuspended is false.
	/// It is then joined, so Execute can see Terminated and return before the handle is dropped.
	/// </summary>
	virtual public void Dispose()
	{
		if (!Disposed_)
		{
			if ((FHandle != null) && (FStarted) && (!FFinished))
			{
				Terminate();
				while (FSuspended)
				{
					Resume();
				}
				WaitFor();
			}
			this.FHandle = null;
			TObjectHelper.Free(FFatalException);
			Disposed_ = true;
		}
	}
	/// <summary>
	/// Does nothing when the count is already zero. Example: after two Suspend calls the count is
	/// 2, so the first Resume leaves it at 1 and still suspended, and the second reaches 0 and
	/// resumes the handle.
	/// </summary>
	public void Resume()
	{
		if (FSuspendCount > 0)
		{
			Monitor.Enter(this);
			try
			{
				FSuspendCount--;
				if (FSuspendCount == 0)
				{
					if (!FStarted)
					{
                        Start();
					}
					else
					{
						this.FHandle.Resume();
					}
					FSuspended = false;
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
	}
	/// <summary>
	/// The count is raised under the lock, but the managed thread is suspended outside it. If that
	/// call throws, only the previous FSuspended flag is restored before rethrowing.
	/// </summary>
	public void Suspend()
	{
		bool OldState=FSuspended;
		try
		{
			Monitor.Enter(this);
			try
			{
				FSuspended = true;
				FSuspendCount++;
			}
			finally
			{
				Monitor.Exit(this);
			}
			FHandle.Suspend();
		}
		catch (Exception)
		{
			FSuspended = OldState;
				throw;
		}
	}
	public void Terminate()
	{
		FTerminated = true;
	}
	/// <summary>
	/// Join(-1) waits without limit, so the result is the thread's ReturnValue cast to uint.
	/// </summary>
	public uint WaitFor()
	{
		uint result = 0;
		if (this.FHandle.Join(-1))
		{
			result = (uint)FReturnValue;
		}
		return result;
	}
	[Browsable(false)]
	public Object FatalException
	{
		get
		{
			Object result = FFatalException;
			return result;
		}
	}
	[Browsable(false)]
	public bool FreeOnTerminate
	{
		get
		{
			bool result = FFreeOnTerminate;
			return result;
		}
		set
		{
			FFreeOnTerminate = value;
		}
	}
	[Browsable(false)]
	public System.Threading.Thread Handle
	{
		get
		{
			System.Threading.Thread result = FHandle;
			return result;
		}
	}
	[Browsable(false)]
	public TEDBThreadPriority Priority
	{
		get
		{
			TEDBThreadPriority result = FPriority;
			return result;
		}
		set
		{
			SetPriority(value);
		}
	}
	[Browsable(false)]
	public bool Suspended
	{
		get
		{
			bool result = FSuspended;
			return result;
		}
		set
		{
			SetSuspended(value);
		}
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public TEDBNotifyEvent get_OnTerminate()
	{
		TEDBNotifyEvent result = FOnTerminate;
		return result;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void set_OnTerminate(TEDBNotifyEvent Value)
	{
		FOnTerminate = Value;
	}
	/// <summary>
	/// Holds a single handler: add replaces any earlier one, and remove clears it only when given
	/// that same delegate.
	/// </summary>
	[Browsable(false)]
	public event TEDBNotifyEvent OnTerminate
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			set_OnTerminate(value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			if (FOnTerminate == value)
				set_OnTerminate(null);
		}
	}
	public void Free()
	{
		TObjectHelper.Free(this);
	}
}

internal class TEDBThreadRunner 
{
	internal TEDBThread FThread;
	public TEDBThreadRunner(TEDBThread AThread)
	{
		FThread = AThread;
	}
	/// <summary>
	/// Execute is skipped if Terminate was called before the thread began. The finally block still
	/// raises OnTerminate, on this worker thread, and sets FFinished.
	/// </summary>
	public void ThreadProc()
	{
		bool FreeThread;
		try
		{
			if (!FThread.Terminated)
			{
			    try
			    {
					Initialize();
					FThread.Execute();
				}
				catch (Exception E)
				{
						Exception AcquireException = E;
						FThread.FFatalException = AcquireException;
				}
			}
		}
		finally
		{
			// FreeOnTerminate is read before the handler runs, so a handler that changes it does
			// not affect this thread.
			FreeThread = FThread.FFreeOnTerminate;
			FThread.DoTerminate();
			FThread.FFinished = true;
			if (FreeThread)
			{
				FThread.Free();
			}
		}
	}
	public virtual void Initialize()
	{
	}
	public void Free()
	{
		TObjectHelper.Free(this);
	}
}

/// <summary>
/// Stamps a ten-character signature at construction and zeroes it on Dispose, so IsObject can tell
/// a live instance from a disposed one.
/// </summary>
public class TEDBSignedObject : System.IDisposable
{
	protected internal bool Disposed_;
	internal char[] FSignature = new char[10];
	internal void SetSignature()
	{
		int I=1;
		do
		{
			FSignature[I-1] = edbcommon.Units.edbcommon.EDB_SIGNATURE[I-1];
			I++;
		} while(I!=11);
	}
	internal void ClearSignature()
	{
		int I=1;
		do
		{
			FSignature[I-1] = '\0';
			I++;
		} while(I!=11);
	}
	internal bool CheckSignature()
	{
		int I;

		bool result = true;
		I=1;
		do
		{
			if (FSignature[I-1] != edbcommon.Units.edbcommon.EDB_SIGNATURE[I-1])
			{
				result = false;
				break;
			}
			I++;
		} while(I!=11);
		return result;
	}
	public TEDBSignedObject()
	{
		
		SetSignature();
	}
	virtual public void Dispose()
	{
		if (!Disposed_)
		{
			ClearSignature();
			Disposed_ = true;
		}
	}
	/// <summary>
	/// Returns false after Dispose because the signature was cleared. Any exception during the
	/// check also yields false.
	/// </summary>
	public bool IsObject()
	{
		bool result = false;
		try
		{
			int _tempc0;
			if ((this == null) || (!CheckSignature()))
			{
				_tempc0 = 0;
			}
			else
			{
				_tempc0 = 1;
			}
			result = _tempc0 != 0;
		}
		catch (Exception)
		{
				result = false;
		}
		return result;
	}
	public void Free()
	{
		TObjectHelper.Free(this);
	}
}

/// <summary>
/// Wraps a manual-reset event that starts unsignaled and stays signaled until Reset is called.
/// </summary>
public class TEDBEvent : System.IDisposable
{
	internal ManualResetEvent FHandle;
	protected internal bool Disposed_;
	public TEDBEvent()
	{
		
		this.FHandle = new ManualResetEvent(false);
	}
	virtual public void Dispose()
	{
		if (!Disposed_)
		{
			FHandle.Close();
			Object tempObject = this.FHandle;
			edbcommon.Units.edbcommon.FreeAndNil(ref tempObject);
			this.FHandle = tempObject as ManualResetEvent;
			Disposed_ = true;
		}
	}
	public void Signal()
	{
		FHandle.Set();
	}
	public void Reset()
	{
		FHandle.Reset();
	}
	/// <summary>
	/// Returns 1 if the event is signaled within Timeout milliseconds and 0 otherwise. In the
	/// default unchecked context, uint.MaxValue casts to -1, which means an infinite wait.
	/// </summary>
	public int WaitFor(uint Timeout)
	{
		int result;
		if (FHandle.WaitOne((int)Timeout, false))
		{
			result = 1;
		}
		else
		{
			result = 0;
		}
		return result;
	}
	public void Free()
	{
		TObjectHelper.Free(this);
	}
}

public class TEDBTimerThread : TEDBThread
{
	internal TEDBEvent FEvent;
	internal TEDBThreadTimer FTimer;
	internal uint FInterval;
	/// <summary>
	/// Each pass waits one interval and then resets the event so the next wait blocks again. A
	/// timeout (0) fires the timer on this worker thread, while a signal from Stop (1) ends the
	/// loop. Terminated is rechecked after the wait, so a termination raised during the wait fires
	/// no further tick.
	/// </summary>
	internal protected override void Execute()
	{
		
		while (!Terminated)
		{
			int Result = FEvent.WaitFor(FInterval);
			FEvent.Reset();
			if (!Terminated)
			{
				switch (Result)
				{
					case 0:
                {
						FTimer.FireTimer();
						break;
									}
					case 1:
                {
						Terminate();
						break;
									}
				}
			}
		}
	}
	/// <summary>
	/// Priority is stored here and applied when the thread is started by Resume.
	/// </summary>
	public TEDBTimerThread(bool CreateSuspended) : base(CreateSuspended)
	{
		Priority = TEDBThreadPriority.tpLower;
		FreeOnTerminate = false;
		FEvent = new TEDBEvent();
	}
	public override void Dispose()
	{
		if (!this.Disposed_)
		{
			Object tempObject = this.FEvent;
			edbcommon.Units.edbcommon.FreeAndNil(ref tempObject);
			this.FEvent = tempObject as TEDBEvent;
			base.Dispose();
			Disposed_ = true;
		}
	}
	[Browsable(false)]
	public TEDBThreadTimer Timer
	{
		get
		{
			TEDBThreadTimer result = FTimer;
			return result;
		}
		set
		{
			FTimer = value;
		}
	}
	[Browsable(false)]
	public uint Interval
	{
		get
		{
			uint result = FInterval;
			return result;
		}
		set
		{
			FInterval = value;
		}
	}
	/// <summary>
	/// Fully resumes the thread first so Execute can be waiting, then signals the event to wake and
	/// end it.
	/// </summary>
	public void Stop()
	{
		while (Suspended)
		{
			Resume();
		}
		FEvent.Signal();
	}
}

public class TEDBThreadTimer : System.IDisposable
{
	internal uint FInterval;
	internal TEDBTimerThread FThread;
	internal TEDBNotifyEvent FOnTimer;
	internal bool FEnabled;
	protected internal bool Disposed_;
	/// <summary>
	/// Every call stops, joins and frees any existing thread. A new one is built only when the
	/// interval is nonzero, the timer is enabled and a callback is set. It is created suspended so
	/// Timer and Interval are assigned before Resume starts it.
	/// </summary>
	internal void UpdateTimer()
	{
		if ((FInterval != 0) && (FEnabled) && (FOnTimer != null))
		{
			if (FThread != null)
			{
				FThread.Stop();
				FThread.WaitFor();
				Object tempObject = FThread;
				edbcommon.Units.edbcommon.FreeAndNil(ref tempObject);
				FThread = tempObject as TEDBTimerThread;
			}
			FThread = new TEDBTimerThread(true);
			TEDBTimerThread Thread = FThread;
			Thread.Timer = this;
			Thread.Interval = Interval;
			Thread.Resume();
		}
		else
		{
			if (FThread != null)
			{
				FThread.Stop();
				FThread.WaitFor();
				Object tempObject = FThread;
				edbcommon.Units.edbcommon.FreeAndNil(ref tempObject);
				FThread = tempObject as TEDBTimerThread;
			}
		}
	}
	/// <summary>
	/// Rebuilds only on an actual change; assigning the current value does nothing.
	/// </summary>
	internal void SetEnabled(bool Value)
	{
		if (Value != FEnabled)
		{
			FEnabled = Value;
			UpdateTimer();
		}
	}
	internal void SetInterval(uint Value)
	{
		if (Value != FInterval)
		{
			FInterval = Value;
			UpdateTimer();
		}
	}
	/// <summary>
	/// Rebuilds on every assignment, even when the same delegate is set again.
	/// </summary>
	internal void SetOnTimer(TEDBNotifyEvent Value)
	{
		FOnTimer = Value;
		UpdateTimer();
	}
	/// <summary>
	/// Runs on the timer thread, not the thread that configured the timer.
	/// </summary>
	internal void FireTimer()
	{
		if (FOnTimer != null)
			FOnTimer(this);
	}
	/// <summary>
	/// Defaults to 1000 ms but stays disabled with no callback, so no thread exists yet.
	/// </summary>
	public TEDBThreadTimer()
	{
		
		FInterval = 1000;
	}
	/// <summary>
	/// Clearing FEnabled makes UpdateTimer take its stop-only branch.
	/// </summary>
	virtual public void Dispose()
	{
		if (!Disposed_)
		{
			FEnabled = false;
			UpdateTimer();
			Disposed_ = true;
		}
	}
	[Browsable(false)]
	public bool Enabled
	{
		get
		{
			bool result = FEnabled;
			return result;
		}
		set
		{
			SetEnabled(value);
		}
	}
	[Browsable(false)]
	public uint Interval
	{
		get
		{
			uint result = FInterval;
			return result;
		}
		set
		{
			SetInterval(value);
		}
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public TEDBNotifyEvent get_OnTimer()
	{
		TEDBNotifyEvent result = FOnTimer;
		return result;
	}
	[MethodImpl(MethodImplOptions.Synchronized)]
	public void set_OnTimer(TEDBNotifyEvent Value)
	{
		SetOnTimer(Value);
	}
	/// <summary>
	/// Holds a single handler: add replaces the previous one and restarts the timer thread.
	/// </summary>
	[Browsable(false)]
	public event TEDBNotifyEvent OnTimer
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			set_OnTimer(value);
		}
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			if (FOnTimer == value)
				set_OnTimer(null);
		}
	}
	public void Free()
	{
		TObjectHelper.Free(this);
	}
}
}
