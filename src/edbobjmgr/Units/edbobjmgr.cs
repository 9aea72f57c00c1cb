/*
 * Holds two byte constants that tell the ANSI character set (0) apart from the Unicode character
 * set (1); the class has no methods and keeps no state.
 */
using Borland.Delphi;
using Borland.Delphi.Data;
using Borland.Delphi.Classes;
using Borland.Delphi.System;

using System.Runtime.CompilerServices;
using NetFunc = edbnetfunc.Units.edbnetfunc;

using edbtype;
using edbcommon;
using edberror;
using edbconsts;
using edbmath;
using edbstring;
using edbconfig;
using edblockmgr;
using edbfilemgr;

namespace edbobjmgr.Units
{
    public sealed class edbobjmgr
    {
        // Constant definitions

        // ANSI character set
        public const byte ANSI_CHAR_SET = 0;
        // Unicode character set
        public const byte UNICODE_CHAR_SET = 1;
    }
}
