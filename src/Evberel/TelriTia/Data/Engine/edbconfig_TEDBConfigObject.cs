/*
 * Declares the lock state and lock type enumerations and a table-load callback type, with lock
 * states also held as a flags set.
 */
using System;
using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine {
	public delegate void TEDBLoadTableMethod();
	public enum TEDBLockState : byte { // this is a Base #0 enum
		lsSharedLocked = 0,
		lsExclusiveLocked = 1,
		lsReadLocked = 2,
		lsWriteLocked = 3,
		lsTransactionLocked = 4
	}
	[Flags]
	[TSetElementType(typeof(TEDBLockState))]
	[Serializable]
	public enum TEDBLockStates : byte {
		/// <summary>
		/// Each bit is 1 shifted left by the matching TEDBLockState value, so lsWriteLocked 3
		/// becomes 8.
		/// </summary>
		lsSharedLocked = 1,
		lsExclusiveLocked = 2,
		lsReadLocked = 4,
		lsWriteLocked = 8,
		lsTransactionLocked = 16
	}
	public enum TEDBLockType : byte {
		ltNone = 0,
		ltShared,
		ltExclusive,
		ltRead,
		ltWrite,
		ltTransaction
	}
} // end of namespace Evberel.TelriTia.Data.Engine
