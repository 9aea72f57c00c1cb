/*
 * Declares a removal callback, object states both as ordinals and as a byte flag set, and the
 * kinds of privileged catalog and config objects.
 */
using System;
using Borland.Delphi;
namespace edbconfig {
	public delegate void TEDBObjectRemovedEvent(global::edbconfig.TEDBConfigObject ConfigObject);
	public enum TEDBObjectState : byte { // this is a Base #0 enum
		osInTransaction = 0,
		osInBatchUpdate = 1,
		osInRepair = 2,
		osRemoved = 3
	}
	/// <summary>
	/// Each flag is 1 shifted left by the matching ordinal, so osRemoved, ordinal 3, is 8.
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
