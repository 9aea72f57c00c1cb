namespace Evberel.TelriTia.Data.Engine;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Evberel.TelriTia.Data.Engine.Units;
using Borland.Delphi;
using System.ComponentModel;

[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbprogress")]
public abstract class TEDBProgress : IDisposable
{
    /// <summary>
    /// Minimum number of ticks that must pass between interval notifications; it is compared with
    /// &gt;= in CheckInterval, so an interval of 0 reports on every check.
    /// </summary>
    internal uint FInterval;
    /// <summary>
    /// Nesting depth of Start/Finish calls. Only the outermost pair records times and notifies, and
    /// interval, update and status checks act only at depth 1.
    /// </summary>
    internal int FUseCount;
    internal uint FStartTicks;
    internal uint FStartIntervalTicks;
    internal uint FEndIntervalTicks;
    /// <summary>
    /// Zero while a progress is running. GetTotalTime treats zero as "not finished", so a finish
    /// whose tick count reads 0 yields a total time of 0.
    /// </summary>
    internal uint FEndTicks;
    internal TEDBProgressInfo FProgressInfo;
    protected internal bool Disposed_;

    /// <summary>
    ///      Returns the current number of ticks
    /// </summary>
    /// <returns>
    ///      A uint whose value is the current number of ticks
    /// </returns>
    protected internal abstract uint GetTickCount();

    /// <summary>
    ///      Calculates the elapsed time in ticks between the interval of two tick count values.
    /// </summary>
    /// <param name="BeginTicks">
    ///      A uint that holds the begin tick count.
    /// </param>
    /// <param name="EndTicks">
    ///      A uint that holds the end tick count.
    /// </param>
    /// <returns>
    ///      A uint whose value is the elapsed time in ticks between the interval of the two
    ///      specified tick count values.
    /// </returns>
    protected internal abstract uint CalcElapsedTime(uint BeginTicks, uint EndTicks);

    /// <summary>
    ///      Called internally to notify the progress handler of the current progress status.
    /// </summary>
    /// <returns>
    ///      A bool whose value is true if the progress was not aborted.
    /// </returns>
    protected internal abstract bool DoProgress();

    /// <summary>
    ///      Called internally to broadcast a status message.
    /// </summary>
    /// <param name="StatusMsg">
    ///      A constant string that specifies the status message
    /// </param>
    protected internal abstract void DoStatus([In]string StatusMsg);

    /// <summary>
    ///      Called internally to log a message.
    /// </summary>
    /// <param name="LogMsg">
    ///      A constant string that specifies the message to log
    /// </param>
    protected internal abstract void DoLog([In]string LogMsg);

    /// <summary>
    /// Returns 0 unless every Start has been matched by a Finish and an end tick was recorded. For
    /// example, start 500 and end 2500 give CalcElapsedTime(500, 2500).
    /// </summary>
    internal uint GetTotalTime()
    {
        uint Result;

        if ((FUseCount == 0) && (FEndTicks > 0))
        {
            Result = CalcElapsedTime( FStartTicks, FEndTicks);
        }
        else
        {
            Result = 0U;
        }

        return Result;
    }

    /// <summary>
    ///      Creates the progress information object
    /// </summary>
    protected internal virtual TEDBProgressInfo CreateProgressInfo()
    {
        TEDBProgressInfo Result = new TEDBProgressInfo();
        return Result;
    }

    /// <summary>
    ///      Constructor for TEDBProgress
    /// </summary>
    public TEDBProgress()
    {
        FInterval = 1000U;
        // This is a virtual call from the constructor, so a descendant override runs before that
        // descendant's own constructor body.
        FProgressInfo = (this as TEDBProgress).CreateProgressInfo();
    }

    /// <summary>
    ///      Releases the progress information.
    /// </summary>
    public virtual void Dispose()
    {
        if (! Disposed_)
        {
            // FreeAndNil takes a ref object, so the field goes through a local and is read back,
            // leaving FProgressInfo null afterwards.
            object ExplicitArgumentToCheckClass = FProgressInfo;
            edbcommon.FreeAndNil( ref  ExplicitArgumentToCheckClass);
            FProgressInfo = ExplicitArgumentToCheckClass as TEDBProgressInfo;
            // The flag makes a second Dispose a no-op, so the info object is never freed twice.
            Disposed_ = true;
        }
    }

    /// <summary>
    ///      This property specifies the elapsed time between notifications of the progress.
    /// </summary>
    /// <remarks>
    ///      The default interval is 1000.
    /// </remarks>
    [Browsable(false)]
    public uint Interval
    {
        get
        {
            uint Result = FInterval;
            return Result;
        }
        set
        {
            FInterval = value;
        }
    }

    [Browsable(false)]
    public uint TotalTime
    {
        get
        {
            uint Result = GetTotalTime();
            return Result;
        }
    }

    [Browsable(false)]
    public TEDBProgressInfo ProgressInfo
    {
        get
        {
            TEDBProgressInfo Result = FProgressInfo;
            return Result;
        }
    }

    /// <summary>
    ///      Starts the progress
    /// </summary>
    public virtual void Start()
    {
        // Nested Start calls only raise the count, so an inner operation does not reset the timing
        // or the info of the outer one.
        FUseCount = FUseCount + 1;
        if (FUseCount == 1)
        {
            FStartTicks = GetTickCount();
            // Clears the previous end time so that TotalTime reads 0 while this run is active.
            FEndTicks = 0U;
            // The first interval is measured from the start itself, so the first timed
            // notification comes one Interval after Start.
            FStartIntervalTicks = FStartTicks;
            FProgressInfo.Start();
            (this as TEDBProgress).DoProgress();
        }
    }

    /// <summary>
    ///      Checks the progress interval to see if the progress needs refreshing
    /// </summary>
    /// <returns>
    ///      Returns False if the progress was refreshed and it aborted the operation
    /// </returns>
    /// <seealso cref="TEDBProgress.Interval"/>
    public virtual bool CheckInterval()
    {
        bool Result = true;

        // Only the outermost level checks the interval. While nested, this always returns true and
        // reads no ticks.
        if (FUseCount == 1)
        {
            FEndIntervalTicks = GetTickCount();

            if (CalcElapsedTime(FStartIntervalTicks , FEndIntervalTicks) >= FInterval)
            {
                Result = (this as TEDBProgress).DoProgress();
                // The interval restarts only after a notification. Checks that fall short keep the
                // old start, so the time they measured carries forward.
                FStartIntervalTicks = FEndIntervalTicks;
            }
        }
        return Result;
    }

    /// <summary>
    ///      Updates the progress
    /// </summary>
    /// <returns>
    ///      Returns False if the progress was refreshed and it aborted the operation
    /// </returns>
    /// <seealso cref="TEDBProgress.CheckInterval"/>
    public virtual bool UpdateProgress()
    {
        bool Result = true;

        // Forces a notification regardless of the interval, but only at depth 1. At any other
        // depth this returns true.
        if (FUseCount == 1)
        {
            Result = (this as TEDBProgress).DoProgress();
        }
        return Result;
    }

    /// <summary>
    ///      Finishes the currently active progress
    /// </summary>
    public virtual void Finish()
    {
        // Surplus Finish calls with no matching Start are ignored rather than driving the count
        // negative.
        if (FUseCount > 0)
        {
            FUseCount--;
            if (FUseCount == 0)
            {
                FEndTicks = GetTickCount();
                FProgressInfo.Finish();
                (this as TEDBProgress).DoProgress();
            }
        }
    }

    /// <summary>
    ///      Displays a status message
    /// </summary>
    /// <param name="StatusMsg">
    ///      A constant string that specifies the status message to display
    /// </param>
    /// <param name="UserStatus">
    ///      [Default false] A bool that specifies whether or not to treat the method as a call from user
    ///      code.
    /// </param>
    public virtual void Status([In]string StatusMsg, bool UserStatus = false)
    {
        // Status is passed on when no progress is active. During a progress it is passed on only
        // for user status at depth 1, so nested engine status is suppressed.
        if ((FUseCount == 0) || ((UserStatus) && (FUseCount == 1)))
        {
            DoStatus( StatusMsg);
        }
    }

    /// <summary>
    ///      Writes an informative message to the log
    /// </summary>
    /// <param name="LogMsg">
    ///      A constant string that specifies the log message to display
    /// </param>
    public virtual void Log([In]string LogMsg)
    {
        // Log messages are passed on at any nesting depth, unlike Status.
        DoLog( LogMsg);
    }

    // ClassType
    [return: global::Borland.Delphi.TAliasType(typeof(global::Borland.Delphi.g))]
    public global::Borland.Delphi.g ClassType()
    {
        return global::Borland.Delphi.TObjectHelper.ClassType(this);
    }

    // ClassName
    [global::Borland.Delphi.TMethodAttribute(4)]
    public static string ClassName(kd Self)
    {
        return global::Borland.Delphi.TObjectHelper.ClassName(Self);
    }

    // ClassNameIs
    [global::Borland.Delphi.TMethodAttribute(4)]
    public static bool ClassNameIs(kd Self, [In]string Name)
    {
        return global::Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
    }

    // ClassParent
    [global::Borland.Delphi.TMethodAttribute(4)]
    [return: global::Borland.Delphi.TAliasType(typeof(global::Borland.Delphi.g))]
    public static global::Borland.Delphi.g ClassParent(kd Self)
    {
        return global::Borland.Delphi.TObjectHelper.ClassParent(Self);
    }

    // ClassInfo
    [global::Borland.Delphi.TMethodAttribute(4)]
    public static global::System.Type ClassInfo(kd Self)
    {
        return global::Borland.Delphi.TObjectHelper.ClassInfo(Self);
    }

    // InheritsFrom
    [global::Borland.Delphi.TMethodAttribute(4)]
    public static bool InheritsFrom(kd Self, global::Borland.Delphi.g AClass)
    {
        return global::Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
    }

    // MethodAddress
    [global::Borland.Delphi.TMethodAttribute(4)]
    public static global::System.Reflection.MemberInfo MethodAddress(kd Self, [In]string AName)
    {
        return global::Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
    }

    // MethodName
    [global::Borland.Delphi.TMethodAttribute(4)]
    public static string MethodName(kd Self, global::System.Reflection.MemberInfo ACode)
    {
        return global::Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
    }

    // FieldAddress
    public object FieldAddress([In]string AName)
    {
        return global::Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
    }

    // Dispatch
    public void Dispatch(ref object Message)
    {
        global::Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
    }

    // Free
    public void Free()
    {
        global::Borland.Delphi.TObjectHelper.Free(this);
    }

    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [global::System.CLSCompliantAttribute(false)]
    public class kd : g
    {
        public static kd agr;

        static kd()
        {
            agr = new kd();
            RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.TEDBProgress).TypeHandle);
        }

        public kd():base()
        {
            FInstanceTypeHandle = typeof(global::Evberel.TelriTia.Data.Engine.TEDBProgress).TypeHandle;
        }

        public virtual object xg()
        {
            object Result = null;
            return Result;
        }
    }

    // static initializer
    static TEDBProgress()
    {
        RuntimeHelpers.RunClassConstructor(typeof(Evberel.TelriTia.Data.Engine.Units.edbprogress).TypeHandle);
    }

}
