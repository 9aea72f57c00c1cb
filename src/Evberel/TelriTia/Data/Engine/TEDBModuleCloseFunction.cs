/*
 * Callback type taking only a module handle by value, returning bool.
 */
namespace Evberel.TelriTia.Data.Engine {
    using Borland.Delphi;
    
    
    public delegate bool TEDBModuleCloseFunction(NativeInt ModuleHandle);
}
