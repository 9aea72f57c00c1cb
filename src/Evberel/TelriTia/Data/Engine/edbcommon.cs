/*
 * Wraps managed threads, wait events and a monitor lock for the engine. TEDBThread owns a
 * System.Threading.Thread whose body is ThreadProc: subclasses override Execute, call Start at the
 * end of their own constructor, and poll Terminated, which Terminate only sets as a flag. WaitFor
 * joins the thread and returns ReturnValue. Dispose terminates and joins a thread that has started
 * and not yet finished. TEDBEvent wraps a wait handle with Signal, Reset and a timed wait, and
 * TEDBCriticalSection maps Enter and Leave onto Monitor locking of the instance itself.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.ComponentModel;

namespace Evberel.TelriTia.Data.Engine
{
    #region Classes
    #region TEDBThread

    public abstract partial class TEDBThread : TEDBHandleObject, IDisposable
    {
        #region Field Handling
        /// <summary>
        /// Created by Start, so it is null before Start and again after Dispose; ThreadHandle then
        /// returns null and WaitFor returns 0 without joining.
        /// </summary>
        internal Thread FThreadHandle; /* protected */
        internal TEDBThreadPriority FPriority; /* protected */
        /// <summary>
        /// Cooperative stop flag, set by Terminate and read by ThreadProc and, through Terminated,
        /// by Execute loops; nothing here interrupts a blocking call.
        /// </summary>
        internal Boolean FTerminated; /* protected */
        internal Boolean FFreeOnTerminate; /* protected */
        internal Boolean FStarted; /* protected */
        internal Boolean FFinished; /* protected */
        internal Int32 FReturnValue; /* protected */
        internal TEDBNotifyEvent FOnTerminate; /* protected */
        /// <summary>
        /// Holds the exception Execute raised, caught in ThreadProc so it does not escape the
        /// thread; nothing in this class rethrows it.
        /// </summary>
        internal Exception FFatalException; /* protected */
        #endregion Field Handling

        #region Protected/Internal

        /// <summary>
        /// Thread body supplied by subclasses; a long-running body stops only where it checks
        /// Terminated.
        /// </summary>
        protected internal abstract void Execute();
        #endregion /* Protected/Internal */

        #region Methods
        #region Property Setters

        /// <summary>
        /// Before Start the value is only stored and Start applies it; after Start it goes to the
        /// live thread at once.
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
            // The enum's ordinal indexes Units.edbcommon.Priorities; FThreadHandle must already
            // exist, which Start ensures by creating it first and SetPriority ensures by checking
            // FStarted.
            FThreadHandle.Priority = Units.edbcommon.Priorities[((int)FPriority)];
        }


        #endregion Property Setters

        #region Protected/Internal

        /// <summary>
        /// Zero means success and returns silently; any other code throws, with the OS message text
        /// and the numeric code in parentheses.
        /// </summary>
        protected internal void CheckThreadError(Int32 ErrorCode)
        {
            if (ErrorCode != 0)
            {
                throw new Exception(Units.edbstring.FormatString("Thread error: %s (%s)", new string[] { Units.edbenv.OSErrorMessage(ErrorCode),Units.edbstring.IntToString(ErrorCode) }));
            }
        }

        /// <summary>
        /// Priority is applied before Thread.Start, so Execute begins at the requested priority.
        /// </summary>
        protected internal void Start()
        {
            FThreadHandle = new Thread(new ThreadStart(this.ThreadProc));
            FStarted = true;
            this.SetThreadPriority();
            FThreadHandle.Start();
        }

        /// <summary>
        /// The thread's body. Execute runs unless Terminate came first; an exception it raises is
        /// kept in FFatalException, so OnTerminate and the finished flag still follow. FreeOnTerminate
        /// is read before OnTerminate runs, and the object frees itself last.
        /// </summary>
        internal void ThreadProc()
        {
            bool FreeThread;
            try
            {
                if (!FTerminated)
                {
                    try
                    {
                        Execute();
                    }
                    catch (Exception E)
                    {
                        FFatalException = E;
                    }
                }
            }
            finally
            {
                FreeThread = FFreeOnTerminate;
                DoTerminate();
                // Set before freeing, so Dispose sees the thread finished and does not wait for
                // the thread it runs on.
                FFinished = true;
                if (FreeThread)
                {
                    Borland.Delphi.TObjectHelper.Free(this);
                }
            }
        }

        /// <summary>
        /// Runs the single stored handler, if any, on the worker thread itself, before FFinished is
        /// set.
        /// </summary>
        protected internal virtual void DoTerminate()
        {
            if (this.FOnTerminate != null)
            {
                this.FOnTerminate(this);
            }
        }

        protected internal Int32 ReturnValue
        {
            get
            {
                return FReturnValue;
            }
            set
            {
                FReturnValue = value;
            }
        }

        protected internal Boolean Terminated
        {
            get
            {
                return FTerminated;
            }
        }


        #endregion Protected/Internal
        #endregion Methods

        #region Constructors/Destructors

        public TEDBThread([Optional, DefaultParameterValue(TEDBThreadPriority.tpNormal)] TEDBThreadPriority ThreadPriority)
        {
            FPriority = ThreadPriority;
            // The thread is not started here: each concrete class starts it at the end of its own
            // constructor, so Execute runs only after the fields it uses are assigned.
        }

        #endregion Constructors/Destructors
        #region Finalizer

        // To detect redundant calls
        protected internal Boolean Disposed_ = false;

        /// <summary>
        /// Terminate is virtual, so a subclass override, such as one that also wakes a waiting
        /// event, runs here before WaitFor blocks.
        /// </summary>
        public virtual void Dispose()
        {
            if (!this.Disposed_)
            {
                if (this.FThreadHandle != null)
                {
                    /* If the thread has been started, it must finish before the destructor finishes. To do this, the destructor calls Terminate and WaitFor. */
                    if (((FStarted) && !(FFinished)))
                    {
                        this.Terminate();
                        this.WaitFor();
                    }
                }

                // Cleared whether or not the thread ran, so later WaitFor calls return 0 without
                // joining.
                this.FThreadHandle = null;
                Disposed_ = true;
            }
        }



        #endregion

        #region Properties

        [Browsable(false)]
        public Boolean FreeOnTerminate
        {
            get
            {
                return FFreeOnTerminate;
            }
            set
            {
                FFreeOnTerminate = value;
            }
        }

        [Browsable(false)]
        public Thread ThreadHandle
        {
            get
            {
                return FThreadHandle;
            }
        }

        [Browsable(false)]
        public TEDBThreadPriority Priority
        {
            get
            {
                return FPriority;
            }
            set
            {
                this.SetPriority(value);
            }
        }

        /// <summary>
        /// MethodImplOptions.Synchronized locks the instance for each accessor, so reads and writes
        /// of the handler do not interleave.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public TEDBNotifyEvent get_OnTerminate()
        {
            return FOnTerminate;
        }

        [MethodImpl(MethodImplOptions.Synchronized)]
        public void set_OnTerminate(TEDBNotifyEvent Value)
        {
            FOnTerminate = Value;
        }

        /// <summary>
        /// Holds a single handler: adding replaces any previous one, and removing clears it only
        /// when the given delegate equals the current one.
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
                {
                    set_OnTerminate(null);
                }
            }
        }
        #endregion

        #region Class Structure

        /// <summary>
        /// Runs the edbcommon unit's static constructor first, so Priorities and the other unit
        /// data exist before any thread is built.
        /// </summary>
        static TEDBThread()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcommon).TypeHandle);
        }

        #endregion

        [CLSCompliant(false)]
        [ComVisible(false)]
        public class kw : TEDBHandleObject.jd
        {
            public static kw ahk;

            public kw()
            {
                FInstanceTypeHandle = typeof(TEDBThread).TypeHandle;
                FClassParent = TEDBHandleObject.jd.afr;
            }

            static kw()
            {
                ahk = new kw();
                RuntimeHelpers.RunClassConstructor(typeof(TEDBThread).TypeHandle);
            }
        }

        /// <summary>
        /// Only sets the flag; a thread blocked inside Execute keeps running until it next checks
        /// Terminated, so subclasses override this to wake such waits.
        /// </summary>
        public virtual void Terminate()
        {
            FTerminated = true;
        }

        /// <summary>
        /// Join(-1) waits without limit and returns true once the thread ends; the int result is
        /// reinterpreted, so -1 comes back as 4294967295. Called on the worker thread itself, Join
        /// never returns.
        /// </summary>
        public uint WaitFor()
        {
            uint Result = 0;
            if ((FThreadHandle != null) && (FThreadHandle.Join(-1)))
            {
                Result = (uint)FReturnValue;
            }
            return Result;
        }

    }
    #endregion /* TEDBThread */
    #region TEDBEvent

    public class TEDBEvent : IDisposable
    {
        #region Field Handling
        internal bool FManualReset; /* protected */
        internal WaitHandle FHandle; /* public */
        #endregion Field Handling


        #region Constructors/Destructors

        public TEDBEvent()
        {
            // Always false here, so the constructor builds an AutoResetEvent and Signal and Reset
            // take the auto-reset branch.
            FManualReset = false;
            if (this.FManualReset)
            {
                FHandle = new ManualResetEvent(false);
            }
            else
            {
                FHandle = new AutoResetEvent(false);
            }
        }
        #endregion Constructors/Destructors

        #region Finalizer

        // To detect redundant calls
        protected internal Boolean Disposed_ = false;

        /// <summary>
        /// The field passes through an object local because a ref argument must match FreeAndNil's
        /// object parameter type exactly; it is then read back with as.
        /// </summary>
        public virtual void Dispose()
        {
            if (!this.Disposed_)
            {
                FHandle.Close();
                object OldHandle = FHandle;
                Units.edbcommon.FreeAndNil(ref OldHandle);
                FHandle = OldHandle as WaitHandle;
                Disposed_ = true;
            }
        }


        #endregion

        #region Methods

        /// <summary>
        /// With auto-reset, Set releases one waiting thread and the event resets itself; with no
        /// waiter it stays set until the next WaitFor consumes it.
        /// </summary>
        public void Signal()
        {
            if (this.FManualReset)
            {
                ((ManualResetEvent)FHandle).Set();
            }
            else
            {
                ((AutoResetEvent)FHandle).Set();
            }
        }

        public void Reset()
        {
            if (this.FManualReset)
            {
                ((ManualResetEvent)FHandle).Reset();
            }
            else
            {
                ((AutoResetEvent)FHandle).Reset();
            }
        }

        /// <summary>
        /// Returns 1 when signalled and 0 on timeout. The uint is cast to int, so in an unchecked
        /// context uint.MaxValue becomes -1, which WaitOne treats as an infinite wait.
        /// </summary>
        public Int32 WaitFor(uint Timeout)
        {
            Int32 Result;
            if (FHandle.WaitOne((int)Timeout, false))
            {
                Result = 1;
            }
            else
            {
                Result = 0;
            }
            return Result;
        }


        #endregion Methods

        #region Class Structure

        static TEDBEvent()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbcommon).TypeHandle);
        }

        #endregion

    }
    #endregion /* TEDBEvent */
    #region TEDBCriticalSection

    /// <summary>
    /// Reentrant through Monitor on the instance itself: one thread may Enter repeatedly but must
    /// Leave as often, and Leave from a thread not holding the lock throws
    /// SynchronizationLockException.
    /// </summary>
    [Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbcommon")]
    public class TEDBCriticalSection : IDisposable
    {
        protected internal bool Disposed_;

        public TEDBCriticalSection()
        {
        }

        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                Disposed_ = true;
            }
        }

        public void Enter()
        {
            Monitor.Enter((object)this);
        }

        public void Leave()
        {
            Monitor.Exit((object)this);
        }
    }
    #endregion /* TEDBCriticalSection */

    #endregion Classes
}
