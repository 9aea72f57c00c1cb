using Borland.Delphi;
using Borland.Delphi.Classes;
using Borland.Delphi.Data;
using Borland.Delphi.System;

using System.Runtime.CompilerServices;
using NetFunc = edbnetfunc.Units.edbnetfunc;

using edbconsts;
using edbtype;
using edbcommon;
using edbmath;
using edbstring;
using System.Net.Sockets;

namespace edbsocket.Units
{
    /// <summary>
    /// Connection and thread collections grow in steps of 64 entries rather than one entry at a
    /// time.
    /// </summary>
    public sealed class edbsocket
    {
        // Constant definitions
        // Expansion constant for connection collection
        public const byte CONNECTION_EXPAND_COUNT = 64;
        // Expansion constant for thread collection
        public const byte THREAD_EXPAND_COUNT = 64;
    }
}
