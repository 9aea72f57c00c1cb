/*
 * Callback type taking a single int and returning a bool.
 */
namespace Evberel.TelriTia.Data.Engine {
    
    
    public delegate bool TEDBModuleValidateFunction(int TypeOfModule);
}
