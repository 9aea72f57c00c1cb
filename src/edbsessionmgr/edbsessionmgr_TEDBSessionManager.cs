/*
 * Declares session callbacks and a two-value row lock protocol; the login and progress callbacks
 * take ref arguments, so handlers can write UserName, Password and Continue back.
 */
using System;
using Borland.Delphi;
using edbfilemgr;
using edbretmem;
using edbswap;
using edbtransact;
namespace edbsessionmgr {
	public delegate void TEDBLoginEvent(ref System.String UserName, ref System.String Password, ref System.Boolean Continue);
	public delegate void TEDBProgressEvent(System.Int32 PercentDone, ref System.Boolean Continue);
	public enum TEDBRowLockProtocol : byte {
		rpPessimistic = 0,
		rpOptimistic
	}
	public delegate void TEDBStatusMessageEvent(System.String StatusMessage);
} // end of namespace edbsessionmgr
