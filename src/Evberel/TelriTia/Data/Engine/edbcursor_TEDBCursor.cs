using System;
using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine {
	/// <summary>
	/// Accept is passed by reference, so a handler sets it to decide whether the row is kept.
	/// </summary>
	public delegate void TEDBFilterRowEvent(ref System.Boolean Accept);
} // end of namespace Evberel.TelriTia.Data.Engine
