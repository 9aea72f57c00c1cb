namespace Evberel.TelriTia.Data.Engine {
	/// <summary>
	/// The values are listed in the order csAllocated then csConnected.
	/// </summary>
	public enum TEDBConnectionState : byte {
		csAllocated = 0,
		csConnected
	}
} // end of namespace Evberel.TelriTia.Data.Engine
