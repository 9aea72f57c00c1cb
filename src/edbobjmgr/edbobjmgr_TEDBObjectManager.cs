namespace edbobjmgr {
	/// <summary>
	/// The callback receives the configuration object the notification is about.
	/// </summary>
	public delegate void TEDBConfigObjectNotifyEvent(edbconfig.TEDBConfigObject ConfigObject);
} // end of namespace edbobjmgr
