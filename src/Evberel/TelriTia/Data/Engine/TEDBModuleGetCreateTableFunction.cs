/*
 * Callback type taking a module handle and two strings as UTF-16 pointers; the length goes by
 * reference, so the callee can read and change it.
 */
namespace Evberel.TelriTia.Data.Engine {
    using Borland.Delphi;
    
    
    public delegate bool TEDBModuleGetCreateTableFunction(NativeInt ModuleHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string TableName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string CreateTableStatement, ref int CreateTableStatementLength);
}
