using Borland.Delphi;
using Borland.Delphi.Classes;
using Borland.Delphi.Data;
using Borland.Delphi.System;

using System.Runtime.CompilerServices;
using NetFunc = edbnetfunc.Units.edbnetfunc;

using edbtype;
using edberror;
using edbstring;
using edbcommon;
using edbconsts;

namespace edbversion.Units
{
    /// <summary>
    /// Holds the engine's version information for the life of the process.
    /// </summary>
    public sealed class edbversion
    {
        // Variable definitions

        /* The embedded version information, whether a constant or
      from a resource */
        public static TEDBVersionInfo VersionInfo;

        // Finalization procedure
        public static void Finalization()
        {
            // The field is copied to an object local because FreeAndNil takes an object by
            // reference. The cast back then stores the null that FreeAndNil leaves, so VersionInfo
            // does not keep a freed instance.
            object tmpObj1 = VersionInfo;
            edbcommon.Units.edbcommon.FreeAndNil(ref tmpObj1);
            VersionInfo = tmpObj1 as TEDBVersionInfo;
        }
    }
}
