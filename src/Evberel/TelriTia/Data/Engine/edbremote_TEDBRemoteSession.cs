/*
 * Declares the reconnect event handler type, which sets its three flags by reference.
 */
using System;
using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine {
	public delegate void TEDBHandledRemoteSessionReconnectEvent(ref System.Boolean Handled, ref System.Boolean Continue, ref System.Boolean StopAsking);
} // end of namespace Evberel.TelriTia.Data.Engine
