/*
 * Declares byte enums for row operations (insert, update, delete) and write behaviors.
 */
using Borland.Delphi;
namespace edblocal {
	public enum TEDBTableOperation : byte {
		toInsertRow = 0,
		toUpdateRow,
		toDeleteRow
	}
	public enum TEDBWriteBehavior : byte {
		wbNormal = 0,
		wbWhenFull,
		wbNever
	}
} // end of namespace edblocal
