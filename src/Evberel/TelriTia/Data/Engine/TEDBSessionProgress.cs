/*
 * TEDBSessionProgress forwards every tick, elapsed-time, progress, status and log hook of the base
 * progress tracker to the session manager given to its constructor. The base class's Start,
 * CheckInterval, UpdateProgress and Finish call these hooks, so the manager's clock decides when
 * interval refreshes fire.
 */
namespace Evberel.TelriTia.Data.Engine;
using Borland.Delphi;
using Evberel.TelriTia.Data.Engine.Units;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[Borland.Delphi.TUnitName("Evberel.TelriTia.Data.Engine.edbsessionmgr")]
public class TEDBSessionProgress : TEDBProgress
{
    internal TEDBSessionManager FSessionManager;


    protected internal override uint GetTickCount()
    {
        uint Result = FSessionManager.GetProgressTickCount();
        return Result;
    }


    protected internal override uint CalcElapsedTime(uint BeginTicks, uint EndTicks)
    {
        uint Result = FSessionManager.CalcElapsedTime(BeginTicks, EndTicks);
        return Result;
    }


    protected internal override bool DoProgress()
    {
        // A false result from the manager becomes the return value of CheckInterval and
        // UpdateProgress, signalling an abort; Start and Finish ignore it.
        bool Result = FSessionManager.DoProgress(ProgressInfo.PercentDone);
        return Result;
    }


    protected internal override void DoStatus([In]string StatusMsg)
    {
        FSessionManager.DoStatusMessage(StatusMsg);
    }


    protected internal override void DoLog([In]string LogMsg)
    {
        FSessionManager.DoLogMessage(LogMsg);
    }


    // Constructor
    public TEDBSessionProgress(TEDBSessionManager SessionManagerToUse)
    {
        // The manager is assigned after the base constructor has already built ProgressInfo. It is
        // not checked for null, so a null manager fails on the first hook call, such as Start.
        FSessionManager = SessionManagerToUse;
    }

    [global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
    [global::System.CLSCompliantAttribute(false)]
    public class ke : kd
    {
        public static ke ags;

        static ke()
        {
            ags = new ke();
            RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.TEDBSessionProgress).TypeHandle);
        }

        public ke():base()
        {
            FInstanceTypeHandle = typeof(global::Evberel.TelriTia.Data.Engine.TEDBSessionProgress).TypeHandle;
            // Points this type's parent entry at the base class's static instance.
            FClassParent = global::Evberel.TelriTia.Data.Engine.TEDBProgress.kd.agr;
        }

        public virtual object xg(TEDBSessionManager SessionManagerToUse)
        {
            object Result = new global::Evberel.TelriTia.Data.Engine.TEDBSessionProgress(SessionManagerToUse);
            return Result;
        }
    }

    // static initializer
    static TEDBSessionProgress()
    {
        RuntimeHelpers.RunClassConstructor(typeof(global::Evberel.TelriTia.Data.Engine.Units.edbsessionmgr).TypeHandle);
    }

}
