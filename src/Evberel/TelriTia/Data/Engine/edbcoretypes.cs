namespace Evberel.TelriTia.Data.Engine.edbcoretypes
{
	/// <summary>
	/// Core data type codes that the validater writes into a token's DataType (an int), the same
	/// numbers as edbtype's TYPE_ constants.
	/// </summary>
	public static class TEDBCoreType
	{
		public const int ctSTRING = 1;
		public const int ctBOOLEAN = 4;
		public const int ctINTEGER = 6;
		public const int ctFLOAT = 8;
	}
}
