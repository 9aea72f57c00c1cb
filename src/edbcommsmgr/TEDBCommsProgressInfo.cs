/*
 * Progress record for comms work that adds a byte count, NumBytes, to what TEDBProgressInfo
 * tracks. Start runs the base start logic and then sets the count back to 0, so each run counts
 * from zero. The count is read and written freely through NumBytes.
 */
using System;
using Borland.Delphi;
using Borland.Vcl;
using edbcommsmgr;
using edbcommsmgr.Units;
using edbprogress;
using edbprogress.Units;
using edbcommon;

namespace edbcommsmgr
{
  [Borland.Delphi.TUnitName("edbcommsmgr")]
  public class TEDBCommsProgressInfo : TEDBProgressInfo
  {
    /// <summary>
    /// Byte count for the current run; this class only resets and stores it.
    /// </summary>
    internal int FNumBytes;

    protected internal override void Start()
    {
      // The base start runs first and the count is cleared after it, so the count is 0 once Start
      // returns.
      base.Start();
      FNumBytes = 0;
    }

    [System.ComponentModel.Browsable(false)]
    public int NumBytes
    {
      get
      {
        int Result = FNumBytes;

        return Result;
      }

      set
      {
        FNumBytes = value;
      }
    }

    static TEDBCommsProgressInfo()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommsmgr.Units.edbcommsmgr).TypeHandle);
    }

    public TEDBCommsProgressInfo()
    {
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    [System.CLSCompliant(false)]
    new public class kz : TEDBProgressInfo.ix
    {
      public static kz adj;

      public kz() : base()
      {
        FInstanceTypeHandle = typeof(TEDBCommsProgressInfo).TypeHandle;
        FClassParent = TEDBProgressInfo.ix.abg;
      }

      static kz()
      {
        adj = new kz();
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TEDBCommsProgressInfo).TypeHandle);
      }

      /// <summary>
      /// Returns a new, empty TEDBCommsProgressInfo.
      /// </summary>
      new public virtual object sp()
      {
        object Result = new TEDBCommsProgressInfo();

        return Result;
      }
    }
  }
}
