/*
 * Callback type taking a single int and returning a bool.
 */
namespace Evberel.TelriTia.Data.Engine {
    
    
    public delegate bool TEDBModuleValidateCharSetFunction(int CharacterSet);
}
