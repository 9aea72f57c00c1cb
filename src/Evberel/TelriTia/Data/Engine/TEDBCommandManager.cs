namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	///  Holds the stages that the status methods of the local session manager (ExecuteStatus,
	///  CreateStatus, AlterStatus, DropStatus, ImportStatus, ...) report through their int Stage
	///  argument.
	/// </summary>
	public static class TEDBCommandManager
	{
		/// <summary>
		///  0 starts the operation, 1 reports that it did not complete, 2 that it completed.
		/// </summary>
		public enum StatusStages
		{
			ssBegin = 0,
			ssCompleteError = 1,
			ssCompleteSuccess = 2
		}
	}

	/// <summary>
	///  Stage of a session object action (create, alter, drop, grant, revoke ...), cast to the int
	///  Stage of the status methods: the same numbers as TEDBCommandManager.StatusStages.
	/// </summary>
	public enum TEDBSessionObjectAction
	{
		oaBegin = 0,
		oaCancel = 1,
		oaEnd = 2
	}

	/// <summary>
	///  Stage of a change to a configuration object. Its callers pass the values straight to the
	///  int Stage of the status methods, so they are int constants: the same numbers as
	///  TEDBCommandManager.StatusStages.
	/// </summary>
	public static class TEDBChangeStatus
	{
		public const int csBefore = 0;
		public const int csFailed = 1;
		public const int csAfter = 2;
	}

	/// <summary>
	///  Stage of an import or export, passed straight to the int Stage of ImportStatus and
	///  ExportStatus: the same numbers as TEDBCommandManager.StatusStages.
	/// </summary>
	public static class TEDBOperationStatus
	{
		public const int osStart = 0;
		public const int osCancel = 1;
		public const int osEnd = 2;
	}

	/// <summary>
	///  Stage of an executed statement, passed straight to the int Stage of ExecuteStatus: the
	///  same numbers as TEDBCommandManager.StatusStages.
	/// </summary>
	public static class TEDBSessionExecuteStatus
	{
		public const int essStart = 0;
		public const int essFailed = 1;
		public const int essSucceeded = 2;
	}

	/// <summary>
	///  Stage of a store file copy, passed straight to the int Stage of CopyFileStatus: the same
	///  numbers as TEDBCommandManager.StatusStages.
	/// </summary>
	public static class TEDBStoreFileStatus
	{
		public const int stCopyingFile = 0;
		public const int stCopyCancelled = 1;
		public const int stCopiedFile = 2;
	}

	/// <summary>
	///  Privilege numbers (the positions in edbconfig.PRIVILEGE_NAMES) that the database-wide
	///  operations check on the database: publishing is a maintenance operation, like saving and
	///  loading updates.
	/// </summary>
	public static class TEDBSystemPrivilege
	{
		public const int spPublishDatabase = 7;
		public const int spRestoreDatabase = 9;
	}
}
