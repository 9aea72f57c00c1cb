/*
 * Declares a TUniqueTypeModifier subclass that adds only a parameterless constructor.
 */
using Borland.Delphi;

namespace edbtype
{
    public class TEDBDataTypeSet : TUniqueTypeModifier
    {
        public TEDBDataTypeSet()
        {
        }
    }
}
