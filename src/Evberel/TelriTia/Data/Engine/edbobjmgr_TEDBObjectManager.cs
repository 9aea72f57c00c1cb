namespace Evberel.TelriTia.Data.Engine {
	/// <summary>
	/// The callback receives the configuration object the notification is about.
	/// </summary>
	public delegate void TEDBConfigObjectNotifyEvent(TEDBConfigObject ConfigObject);
} // end of namespace Evberel.TelriTia.Data.Engine
