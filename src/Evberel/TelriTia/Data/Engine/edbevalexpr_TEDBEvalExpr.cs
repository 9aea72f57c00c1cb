namespace Evberel.TelriTia.Data.Engine {
	/// <summary>
	/// Like TEDBOperatorEvaluator, this returns nothing, so any result goes back through Token.
	/// </summary>
	public delegate void TEDBFunctionEvaluator(TEDBExprToken Token);
} // end of namespace Evberel.TelriTia.Data.Engine
