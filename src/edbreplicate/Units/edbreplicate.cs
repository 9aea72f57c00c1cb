using Borland.Delphi;
using Borland.Delphi.Classes;
using Borland.Delphi.Data;
using Borland.Delphi.System;

using System.Runtime.CompilerServices;
using NetFunc = edbnetfunc.Units.edbnetfunc;

using edbcommon;
using edberror;
using edbconsts;
using edbenginemgr;
using edbconfig;
using edbtype;
using edblocal;
using edbremote;

namespace edbreplicate.Units
{
    /// <summary>
    /// This class declares no members; its usings tie local and remote engine units together.
    /// </summary>
    public sealed class edbreplicate
    {
    }
}
