/*
 * Callback type taking a module handle, a UTF-16 string and a byte array with its int size,
 * returning bool as 4-byte BOOL.
 */
namespace Evberel.TelriTia.Data.Engine {
    using Borland.Delphi;
    
    
    public delegate bool TEDBModuleCallRoutineFunction(NativeInt ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string RoutineName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] ParamData, int ParamDataSize);
}
