/*
 * Declares callbacks: one takes a query manager and a table manager; the other returns a token for
 * a token.
 */
using Borland.Delphi;
using edbprivilege;
namespace edblocal {
	public delegate void TEDBReferencedTableManagerEvent(global::edblocal.TEDBQueryManager QueryManager, global::edblocal.TEDBTableManager TableManager);
	public delegate global::edbexpr.TEDBExprToken TEDBStatementEvaluator(global::edbexpr.TEDBExprToken Token);
} // end of namespace edblocal
