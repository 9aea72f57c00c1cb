/*
 * Declares handler types for log messages and for login, where the handler can set the user name
 * and password by reference.
 */
using System;
using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine {
	public delegate void TEDBHandledLoginEvent(ref System.Boolean Handled, ref System.String UserName, ref System.String Password, ref System.Boolean Continue);
	public delegate void TEDBLogMessageEvent(System.String LogMessage);
} // end of namespace Evberel.TelriTia.Data.Engine
