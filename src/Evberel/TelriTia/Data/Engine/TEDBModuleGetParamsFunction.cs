/*
 * Callback type taking a module handle and a byte array whose size goes by reference.
 */
namespace Evberel.TelriTia.Data.Engine {
    using Borland.Delphi;
    
    
    public delegate bool TEDBModuleGetParamsFunction(NativeInt ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPArray)] byte[] ParamData, ref int ParamDataSize);
}
