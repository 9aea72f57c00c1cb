/*
 * Binds Windows kernel32 calls for opening, reading, writing, flushing, truncating, seeking,
 * byte-range locking and closing file handles. MakeLongLong and HiLong convert between one 64-bit
 * value and the low and high 32-bit halves that SetFilePointer, LockFile and UnlockFile take.
 * CreateDirectory and OSFileName work on path strings through .NET and need no handle. The static
 * constructor initializes the dependent classes before the empty setup hook.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using Borland.Delphi;
using Borland.Delphi.Units;
using Evberel.TelriTia.Data.Engine;
namespace Evberel.TelriTia.Data.Engine.Units
{
    #region Class edbosfilemgr
    public sealed class edbosfilemgr
    {
        #region FIELDS
        public const byte ATTR_NORMAL = 0;
        public const byte ATTR_READONLY = 1;
        #endregion

        #region TYPE

        #region TEDBOSFile

        static class UnitTypes
        {
            static TEDBOSFile TEDBOSFile;
            static TEDBOSFileManager TEDBOSFileManager;
            static TOverlapped TOverlapped;
            static TSecurityAttributes TSecurityAttributes;
        }

        #endregion

        #endregion

        #region METHODS


        /// <summary>
        /// With CharSet.Unicode the marshaller binds the wide-character entry point and passes
        /// lpFileName as UTF-16. SetLastError keeps a failing call's error code readable afterward.
        /// </summary>
        [DllImport("kernel32.dll",
            EntryPoint = "CreateFile",
            CharSet = CharSet.Unicode,
            SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        [return: THandle]
        public static extern IntPtr CreateFile(
            string lpFileName,
            uint dwDesiredAccess,
            uint dwShareMode,
            IntPtr lpSecurityAttributes,
            uint dwCreationDisposition,
            uint dwFlagsAndAttributes,
            [THandle] IntPtr hTemplateFile);


        /// <summary>
        /// Buffer must hold at least nNumberOfBytesToRead bytes. The count actually read comes back
        /// through lpNumberOfBytesRead and can be smaller than requested at end of file.
        /// </summary>
        [DllImport("kernel32.dll",
            EntryPoint = "ReadFile",
            CharSet = CharSet.Ansi,
            SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern LongBool ReadFile(
            [THandle] IntPtr hFile,
            [Out] byte[] Buffer,
            uint nNumberOfBytesToRead,
            out uint lpNumberOfBytesRead,
            IntPtr lpOverlapped);


        [DllImport("kernel32.dll",
            EntryPoint = "FlushFileBuffers",
            CharSet = CharSet.Ansi,
            SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern LongBool FlushFileBuffers(
            [THandle] IntPtr hFile);


        [DllImport("kernel32.dll",
            EntryPoint = "SetEndOfFile",
            CharSet = CharSet.Ansi,
            SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern LongBool SetEndOfFile(
            [THandle] IntPtr hFile);


        /// <summary>
        /// This overload carries the high 32 bits of a 64-bit distance in through
        /// lpDistanceToMoveHigh and gets the new high half back the same way. The low half is the
        /// return value, so positions beyond 32 bits can be reached.
        /// </summary>
        [DllImport("kernel32.dll",
            EntryPoint = "SetFilePointer",
            CharSet = CharSet.Ansi,
            SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint SetFilePointer(
            [THandle] IntPtr hFile,
            int lDistanceToMove,
            [In] ref int lpDistanceToMoveHigh,
            uint dwMoveMethod);


        /// <summary>
        /// Passing IntPtr.Zero as lpDistanceToMoveHigh selects the 32-bit form, in which
        /// lDistanceToMove alone is the signed move distance.
        /// </summary>
        [DllImport("kernel32.dll",
            EntryPoint = "SetFilePointer",
            CharSet = CharSet.Ansi,
            SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern uint SetFilePointer(
            [THandle] IntPtr hFile,
            int lDistanceToMove,
            IntPtr lpDistanceToMoveHigh,
            uint dwMoveMethod);


        /// <summary>
        /// As with ReadFile, nNumberOfBytesToWrite must not exceed the length of Buffer. The count
        /// written is returned separately through lpNumberOfBytesWritten.
        /// </summary>
        [DllImport("kernel32.dll",
            EntryPoint = "WriteFile",
            CharSet = CharSet.Ansi,
            SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern LongBool WriteFile(
            [THandle] IntPtr hFile,
            [In] byte[] Buffer,
            uint nNumberOfBytesToWrite,
            out uint lpNumberOfBytesWritten,
            IntPtr lpOverlapped);


        /// <summary>
        /// Offset and length are each split into low and high 32-bit halves. Each locked range must
        /// later be released with UnlockFile using the same offset and length.
        /// </summary>
        [DllImport("kernel32.dll",
            EntryPoint = "LockFile",
            CharSet = CharSet.Ansi,
            SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern LongBool LockFile(
            [THandle] IntPtr hFile,
            uint dwFileOffsetLow,
            uint dwFileOffsetHigh,
            uint nNumberOfBytesToLockLow,
            uint nNumberOfBytesToLockHigh);


        [DllImport("kernel32.dll",
            EntryPoint = "UnlockFile",
            CharSet = CharSet.Ansi,
            SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern LongBool UnlockFile(
            [THandle] IntPtr hFile,
            uint dwFileOffsetLow,
            uint dwFileOffsetHigh,
            uint nNumberOfBytesToUnlockLow,
            uint nNumberOfBytesToUnlockHigh);


        [DllImport("kernel32.dll",
            EntryPoint = "CloseHandle",
            CharSet = CharSet.Ansi,
            SetLastError = true)]
        [SuppressUnmanagedCodeSecurity]
        public static extern LongBool CloseHandle(
            [THandle] IntPtr hObject);


        /// <summary>
        /// Uses a as the low 32 bits and b as the high 32 bits. b is widened to ulong before the
        /// shift, so none of its bits are lost. Example: a = 5, b = 1 gives 4294967301.
        /// </summary>
        public static ulong MakeLongLong(
            uint a,
            uint b)
        {
            ulong result = (a | ((ulong) (b) << 32));
            return result;
        }


        /// <summary>
        /// Returns the upper 32 bits of L as an int, which fits the signed high-distance argument
        /// of SetFilePointer. Example: 4294967301 gives 1. In an unchecked context, an upper half
        /// with its top bit set comes out negative.
        /// </summary>
        public static int HiLong(
            ulong L)
        {
            int result = (int) (L >> 32);

            return result;
        }


        public static uint GetLastError()
        {
            uint result = (uint) (Borland.Delphi.Units.System.GetLastError());

            return result;
        }


        /// <summary>
        /// Returns Value unchanged; IsHidden has no effect on the result.
        /// </summary>
        public static string OSFileName(
            [In] string Value,
            bool IsHidden)
        {
            string result = Value;
            return result;
        }


        /// <summary>
        /// Creates the directory only when its parent already exists, so at most one missing level
        /// is added. A root path or a missing parent returns false without creating anything.
        /// Directory.CreateDirectory succeeds on a directory that already exists, so that case
        /// returns true. A null or empty Value makes the DirectoryInfo constructor throw.
        /// </summary>
        public static bool CreateDirectory(
            [In] string Value)
        {
            DirectoryInfo disys;
            bool result;
            disys = new DirectoryInfo(Value);
            disys = disys.Parent;
            result = (disys != null) && (disys.Exists);

            if (result)
            {
                disys = Directory.CreateDirectory(Value);
                result = (disys != null) && (disys.Exists);
            }

            return result;
        }

        public static void InitializeUnit()
        {
        }

        #endregion


        #region CONSTRUCTOR

        static edbosfilemgr()
        {
            // Forces these static constructors to run in order, each at most once, before
            // InitializeUnit.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (edbosfilemgr).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (Borland.Delphi.Units.System).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (Evberel.TelriTia.Data.Engine.Units.edbtype).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (Evberel.TelriTia.Data.Engine.Units.edbcommon).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (Evberel.TelriTia.Data.Engine.Units.edbfilemgr).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (Evberel.TelriTia.Data.Engine.Units.edbstring).TypeHandle);
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(
                typeof (Evberel.TelriTia.Data.Engine.Units.edbenv).TypeHandle);

            InitializeUnit();
        }

        #endregion
    }

    #endregion
}
