/*
 * Base progress tracker for the comms layer. Timing is taken from the comms manager's Environment:
 * the tick source and the elapsed-time calculation between two tick readings both come from there.
 * Progress records are TEDBCommsProgressInfo objects, so they carry a byte count. Status and log
 * messages are accepted and dropped unless a subclass overrides DoStatus or DoLog.
 */
using System;
using Borland.Delphi;
using Borland.Vcl;
using edbcommsmgr;
using edbcommsmgr.Units;
using edbprogress;
using edbprogress.Units;

namespace edbcommsmgr
{
  [Borland.Delphi.TUnitName("edbcommsmgr")]
  public abstract class TEDBCommsProgress : TEDBProgress
  {
    /// <summary>
    /// Manager whose Environment supplies ticks and elapsed time. It is set only by the constructor
    /// taking a manager.
    /// </summary>
    internal TEDBCommsManager FCommsManager;

    /// <summary>
    /// Returns the comms-specific info type so progress records carry NumBytes.
    /// </summary>
    protected internal override edbprogress.TEDBProgressInfo CreateProgressInfo()
    {
      edbprogress.TEDBProgressInfo Result = new TEDBCommsProgressInfo();

      return Result;
    }

    /// <summary>
    /// Reading ticks goes through FCommsManager, so the parameterless constructor leaves this
    /// unusable until a manager is set.
    /// </summary>
    protected internal override uint GetTickCount()
    {
      uint Result = FCommsManager.Environment.TickCount;

      return Result;
    }

    protected internal override uint CalcElapsedTime(uint BeginTicks, uint EndTicks)
    {
      uint Result = FCommsManager.Environment.CalcElapsedTime(BeginTicks, EndTicks);

      return Result;
    }

    /// <summary>
    /// Both message hooks are empty here, so messages go nowhere by default.
    /// </summary>
    protected internal override void DoStatus([System.Runtime.InteropServices.In] string StatusMsg)
    {
    }

    protected internal override void DoLog([System.Runtime.InteropServices.In] string LogMsg)
    {
    }

    public TEDBCommsProgress(edbcommsmgr.TEDBCommsManager CommsManagerToUse) : base()
    {
      FCommsManager = CommsManagerToUse;
    }

    static TEDBCommsProgress()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommsmgr.Units.edbcommsmgr).TypeHandle);
    }

    public TEDBCommsProgress()
    {
    }

    /// <summary>
    /// Nested class whose single instance adk is created in its static constructor.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CLSCompliant(false)]
    new public class la : TEDBProgress.iy
    {
      public static la adk;

      public la() : base()
      {
        FInstanceTypeHandle = typeof(TEDBCommsProgress).TypeHandle;
        FClassParent = TEDBProgress.iy.abh;
      }

      static la()
      {
        adk = new la();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCommsProgress).TypeHandle);
      }

      public override object sp(TEDBCommsManager CommsManagerToUse)
      {
        object Result = null;

        return Result;
      }

      new public virtual object sp()
      {
        object Result = null;

        return Result;
      }
    }
  }
}
