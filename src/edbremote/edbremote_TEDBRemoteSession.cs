/*
 * Declares remote session callbacks: a timeout handler that sets two flags through ref, a progress
 * report, and a trace receiver.
 */
using System;
using Borland.Delphi;
namespace edbremote {
	public delegate void TEDBHandledRemoteSessionTimeoutEvent(ref System.Boolean Handled, ref System.Boolean StayConnected);
	public delegate void TEDBRemoteSessionProgressEvent(System.Int32 NumBytes, System.Int32 PercentDone);
	public delegate void TEDBRemoteSessionTraceEvent(global::edbremote.TEDBRemoteSessionTrace Trace);
} // end of namespace edbremote
