using Borland.Delphi;
using edbcfi;
using edbcomps;
namespace edbeval {
	/// <summary>
	/// Evaluates the operator carried by Token and leaves its result on that token, since the
	/// delegate returns nothing.
	/// </summary>
	public delegate void TEDBOperatorEvaluator(global::edbexpr.TEDBExprToken Token);
} // end of namespace edbeval
