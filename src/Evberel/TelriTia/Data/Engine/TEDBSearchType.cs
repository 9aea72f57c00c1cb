/*
 * Names seven byte-sized search kinds numbered from zero: stUpdateValues, then six kinds of value
 * search.
 */
namespace Evberel.TelriTia.Data.Engine {
	public enum TEDBSearchType : byte {
		stUpdateValues = 0,
		stSearchValues,
		stHigherSearchValues,
		stFirstSearchValues,
		stNextSearchValues,
		stPriorSearchValues,
		stLastSearchValues
	}
} // end of namespace Evberel.TelriTia.Data.Engine
