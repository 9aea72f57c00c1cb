/*
 * Callback type taking a module handle and one UTF-16 string whose length goes by reference.
 */
namespace Evberel.TelriTia.Data.Engine {
    using Borland.Delphi;
    
    
    public delegate bool TEDBModuleGetTableNamesFunction(NativeInt ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string TableNames, ref int TableNamesLength);
}
