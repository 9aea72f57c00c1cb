/*
 * Defines a fixed 20-byte index header holding five 32-bit counts.
 */
using System;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Evberel.TelriTia.Data.Engine
{
    #region TEDBIndexHeader

    /// <summary>
    /// Sequential layout with Pack = 1 keeps the field order and leaves no padding between fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TEDBIndexHeader {

        public Int32 RootNumber;
        public Int32 InternalPages;
        public Int32 InternalKeys;
        public Int32 ExternalPages;
        public Int32 ExternalKeys;
    }
    #endregion
}
