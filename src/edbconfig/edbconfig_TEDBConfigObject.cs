using System;
using Borland.Delphi;
namespace edbconfig {
	public delegate void TEDBLoadTableMethod();
	/// <summary>
	/// Each ordinal here picks a bit in TEDBLockStates, so the two lists must keep the same names
	/// in the same order.
	/// </summary>
	public enum TEDBLockState : byte { // this is a Base #0 enum
		lsSharedLocked = 0,
		lsExclusiveLocked = 1,
		lsReadLocked = 2,
		lsWriteLocked = 3,
		lsTransactionLocked = 4
	}
	/// <summary>
	/// Each flag is 1 shl the ordinal of the same-named TEDBLockState, for example
	/// lsTransactionLocked, ordinal 4, is 16. All five bits fit in a byte.
	/// </summary>
	[Flags]
	[TSetElementType(typeof(TEDBLockState))]
	[Serializable]
	public enum TEDBLockStates : byte {
		lsSharedLocked = 1,
		lsExclusiveLocked = 2,
		lsReadLocked = 4,
		lsWriteLocked = 8,
		lsTransactionLocked = 16
	}
	/// <summary>
	/// Unlike TEDBLockState, this type starts with ltNone = 0. Its ordinals are therefore one
	/// higher than those of the matching lock states and cannot be cast between the two types
	/// directly.
	/// </summary>
	public enum TEDBLockType : byte {
		ltNone = 0,
		ltShared,
		ltExclusive,
		ltRead,
		ltWrite,
		ltTransaction
	}
	public delegate void TEDBObjectRemovedEvent(global::edbconfig.TEDBConfigObject ConfigObject);
	/// <summary>
	/// Each ordinal here picks a bit in TEDBObjectStates. Keep both lists in step.
	/// </summary>
	public enum TEDBObjectState : byte { // this is a Base #0 enum
		osInTransaction = 0,
		osInBatchUpdate = 1,
		osInRepair = 2,
		osRemoved = 3
	}
	/// <summary>
	/// Each flag is 1 shl the ordinal of the matching TEDBObjectState, for example osRemoved,
	/// ordinal 3, is 8.
	/// </summary>
	[Flags]
	[TSetElementType(typeof(TEDBObjectState))]
	[Serializable]
	public enum TEDBObjectStates : byte {
		osInTransaction = 1,
		osInBatchUpdate = 2,
		osInRepair = 4,
		osRemoved = 8
	}
	public enum TEDBPrivilegedCatalogObjectType : byte {
		otTable = 0,
		otView = 1,
		otProcedure = 2,
		otFunction = 3
	}
	public enum TEDBPrivilegedConfigObjectType : byte {
		otDatabase = 0
	}
} // end of namespace edbconfig
