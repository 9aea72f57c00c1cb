namespace Evberel.TelriTia.Data.Engine
{
	/// <summary>
	/// Values of TEDBConstraint.ConstraintType, an int: the key constraints are enforced by an
	/// index of the same kind, a check constraint by its expression.
	/// </summary>
	public static class TEDBConstraintType
	{
		public const int ctPrimaryKey = 1;
		public const int ctForeignKey = 2;
		public const int ctUnique = 3;
		public const int ctCheck = 4;
	}
}
