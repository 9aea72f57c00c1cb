namespace Evberel.TelriTia.Data.Engine.Units
{
	/// <summary>
	/// Results of the value compare functions: the first value is less than, equal to or greater
	/// than the second, as -1, 0 and 1.
	/// </summary>
	public sealed class edbresult
	{
		public const int eqLESS_THAN = -1;
		public const int eqEQUAL = 0;
		public const int eqGREATER_THAN = 1;
	}
}
