namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// What an ALTER changed in a table or index definition, and so what has to be rebuilt. The
	/// flags are ORed into AlterState; asNONE is the empty set. Dropping a key constraint sets
	/// asRebuild, asRebuildIndexes, asConstraintsAltered and asKeyConstraintDropped, which its
	/// caller writes as the mask 0x12009.
	/// </summary>
	[System.Flags, System.Serializable]
	public enum TEDBAlterStates : uint
	{
		asNONE = 0,
		asRebuild = 0x1,
		asRebuildAll = 0x2,
		asRebuildRows = 0x4,
		asRebuildIndexes = 0x8,
		asRebuildAllIndexes = 0x10,
		asRebuildIndex = 0x20,
		asRebuildUpdates = 0x40,
		asColumnsAltered = 0x80,
		asColumnAdded = 0x100,
		asColumnAltered = 0x200,
		asColumnDropped = 0x400,
		asIdentityColumnsAltered = 0x800,
		asIndexesAltered = 0x1000,
		asConstraintsAltered = 0x2000,
		asKeyConstraintAdded = 0x4000,
		asKeyConstraintAltered = 0x8000,
		asKeyConstraintDropped = 0x10000,
		asCheckConstraintAdded = 0x20000,
		asCheckConstraintAltered = 0x40000,
		asCheckConstraintDropped = 0x80000,
		asIndexAltered = 0x100000,
		asIndexesDropped = 0x200000
	}

	/// <summary>
	/// The int UpdateAction and DeleteAction of a foreign key: 0 no action, 1 cascade, 2 set
	/// null, 3 set default, 4 restrict.
	/// </summary>
	public static class TEDBConstraintActionTypes
	{
		public const int caNoAction = 0;
		public const int caCascade = 1;
		public const int caSetNull = 2;
		public const int caSetDefault = 3;
		public const int caRestrict = 4;
	}

	/// <summary>
	/// The int RunType of a job. The values are the token IDs that the parser gives the run
	/// clauses of CREATE and ALTER JOB, which the evaluator stores as they are.
	/// </summary>
	public static class TEDBJobRunType
	{
		public const int rtOneTime = 0;
		public const int rtDaily = 1;
		public const int rtWeekly = 2;
		public const int rtMonthly = 3;
		public const int rtHoursInterval = 4;
		public const int rtDaysInterval = 5;
		public const int rtHourly = 6;
		public const int rtMinutesInterval = 7;
		public const int rtSecondsInterval = 8;
		public const int rtStartup = 9;
	}

	/// <summary>
	/// The int StoreType of a store: 1 a local path, 2 a link to a remote store.
	/// </summary>
	public static class TEDBStoreType
	{
		public const int stLocalPath = 1;
		public const int stLocalLink = 1;
		public const int stRemoteLink = 2;
	}

	/// <summary>
	/// The int ModuleType of a module after its path is set: 0 a file that is not a valid module,
	/// 10 a file that does not exist.
	/// </summary>
	public static class TEDBModuleType
	{
		public const int mtInvalid = 0;
		public const int mtNone = 10;
	}

	/// <summary>
	/// Privilege numbers, in the order of the privilege keywords: SELECT 0, INSERT 1, UPDATE 2,
	/// DELETE 3, CREATE 4, ALTER 5, DROP 6, MAINTAIN 7, BACKUP 8, RESTORE 9, EXECUTE 10.
	/// </summary>
	public static class TEDBPrivilegeType
	{
		public const int ptSelect = 0;
		public const int ptInsert = 1;
		public const int ptUpdate = 2;
		public const int ptDelete = 3;
		public const int ptCreate = 4;
		public const int ptAlter = 5;
		public const int ptDrop = 6;
		public const int ptMaintain = 7;
		public const int ptBackup = 8;
		public const int ptRestore = 9;
		public const int ptExecute = 10;
	}

	/// <summary>
	/// The int ActionTime of a trigger: 1 before, 2 after, 3 error, 4 instead of.
	/// </summary>
	public static class TEDBTriggerActionTime
	{
		public const int tatBefore = 1;
		public const int tatAfter = 2;
		public const int tatError = 3;
		public const int tatInsteadOf = 4;
	}
}
