using Borland.Delphi;
namespace Evberel.TelriTia.Data.Engine {
	/// <summary>
	/// The values run 0 to 12 with no gaps. Code that steps from one mode to the next by ordinal
	/// depends on this order, so insert new modes only where that stepping still holds.
	/// </summary>
	public enum TEDBInflateMode : byte { // this is a Base #0 enum
		imMethod = 0,
		imFlag = 1,
		imDict4 = 2,
		imDict3 = 3,
		imDict2 = 4,
		imDict1 = 5,
		imDict0 = 6,
		imBlocks = 7,
		imCheck4 = 8,
		imCheck3 = 9,
		imCheck2 = 10,
		imCheck1 = 11,
		imDone = 12
	}
} // end of namespace Evberel.TelriTia.Data.Engine
