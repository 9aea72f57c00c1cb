/*
 * Callback type taking a module handle, a collation number, two UTF-16 strings each with an int
 * length, two ints by reference that the callee can change, and a bool flag.
 */
namespace Evberel.TelriTia.Data.Engine {
    using Borland.Delphi;
    
    
    public delegate bool TEDBModuleCallWordGeneratorFunction(NativeInt ModuleHandle, int Collation, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string TextData, int TextLength, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] string WordData, int WordLength, ref int ResultWordLength, ref int Position, bool SearchWords);
}
