namespace edbeval {
	/// <summary>
	/// Like TEDBOperatorEvaluator, this returns nothing, so any result goes back through Token.
	/// </summary>
	public delegate void TEDBFunctionEvaluator(global::edbexpr.TEDBExprToken Token);
} // end of namespace edbeval
