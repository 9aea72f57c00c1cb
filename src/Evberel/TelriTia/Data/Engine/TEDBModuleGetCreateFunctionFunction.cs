/*
 * Callback type taking a module handle and two strings as UTF-16 pointers; the length goes by
 * reference, so the callee can read and change it.
 */
namespace Evberel.TelriTia.Data.Engine {
    using Borland.Delphi;
    
    
    public delegate bool TEDBModuleGetCreateFunctionFunction(NativeInt ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string FunctionName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string CreateFunctionStatement, ref int CreateFunctionStatementLength);
}
