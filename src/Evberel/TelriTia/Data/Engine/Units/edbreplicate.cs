/*
 * Declares an empty sealed class with no members or methods.
 */
using Borland.Delphi;

using System.Runtime.CompilerServices;

using Evberel.TelriTia.Data.Engine;

namespace Evberel.TelriTia.Data.Engine.Units
{
    public sealed class edbreplicate
    {
    }
}
