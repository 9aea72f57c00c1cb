/*
 * Declares a callback that receives one of six session manager event kinds together with a session
 * manager.
 */
namespace edbserver {
	public delegate void TEDBServerSessionManagerEvent(global::edbserver.TEDBServerSessionManagerEventType EventType, global::edbserver.TEDBServerSessionManager SessionManager);
	public enum TEDBServerSessionManagerEventType : byte {
		meOpen = 0,
		meConnect,
		meLogin,
		meLogout,
		meDisconnect,
		meClose
	}
} // end of namespace edbserver
