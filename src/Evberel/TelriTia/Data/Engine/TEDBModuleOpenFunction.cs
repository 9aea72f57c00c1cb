/*
 * Callback type taking the module handle by reference, so the callee can set it.
 */
namespace Evberel.TelriTia.Data.Engine {
    using Borland.Delphi;
    
    
    public delegate bool TEDBModuleOpenFunction(ref NativeInt ModuleHandle);
}
