namespace Evberel.TelriTia.Data.Engine {
	/// <summary>
	/// The result follows the usual comparer sign rule: negative, zero or positive as FirstObject
	/// sorts before, equal to or after SecondObject.
	/// </summary>
	public delegate int TEDBConfigObjectsCompare(TEDBConfigObject FirstObject, TEDBConfigObject SecondObject);
} // end of namespace Evberel.TelriTia.Data.Engine
