using Borland.Delphi;
using Borland.Delphi.Classes;
using Borland.Delphi.Data;
using Borland.Delphi.System;

using System.Runtime.CompilerServices;
using NetFunc = edbnetfunc.Units.edbnetfunc;

using edbcommon;
using edberror;
using edbconsts;
using edbprogress;
using edbmath;
using edbprocmgr;
using edbstmtmgr;
using edbcommsmgr;
using edbsessionmgr;
using edbenginemgr;
using edbconfig;
using edbdatetime;
using edbstring;
using edbenv;
using edbtype;
using edbfunc;
using edbcursor;
using edbdbmgr;
using edbscriptmgr;
using edbexpr;
using edbvalue;
using edbrow;
using edbparam;
using edbnavigate;
using edbsocket;
using edbcompressmgr;

namespace edbremote.Units
{
    /// <summary>
    /// Defaults for remote cursors that fetch rows from the server.
    /// </summary>
    public sealed class edbremote
    {
        // Constant definitions

        /* The default remote fetch count, the number of cursor rows that the
      client will request from the server in a single fetch */
        public const byte DEFAULT_REMOTE_READAHEAD = 10;

        /* The number of bytes in the rowstate buffer for one fetched row.
   Incorporates an extra place at the end for the rowstate byte for
   the row */
        public const uint ROWSTATE_SIZE = 4;
    }
}
