/*
 * Owns one shared TEDBVersionInfo. The static constructor forces its dependencies' initialization,
 * registers Finalization and calls Initialization, which builds the instance; Finalization later
 * frees it.
 */
using System;

using Borland.Delphi;
using Borland.Delphi.Units;
using StringType = System.String;

namespace Evberel.TelriTia.Data.Engine.Units
{
  public sealed class edbversion
  {
    public static TEDBVersionInfo VersionInfo;

    
    private class UnitTypes
    {
      private TEDBVersionInfo TEDBVersionInfo;
    }

    static edbversion()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbversion).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbtype).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbconsts).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbstring).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(edbcommon).TypeHandle);
      Borland.Delphi.Units.System.aur(new _FinalizeHandler(Finalization));
      edbversion.Initialization();
    }

    public static void Finalization()
    {
      // FreeAndNil takes a ref object, and a ref argument must match its parameter type exactly,
      // so the field goes through an object local. The as cast then writes back whatever the call
      // leaves there, which is null if the local is null.
      System.Object sysobj = VersionInfo;
      edbcommon.FreeAndNil(ref sysobj);
      VersionInfo = sysobj as TEDBVersionInfo;
    }

    public static void Initialization()
    {
      edbversion.VersionInfo = new TEDBVersionInfo("");
    }
  }
}
