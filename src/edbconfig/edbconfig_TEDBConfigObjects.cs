using Borland.Delphi;
using edbcollations;
namespace edbconfig {
	/// <summary>
	/// The result follows the usual comparer sign rule: negative, zero or positive as FirstObject
	/// sorts before, equal to or after SecondObject.
	/// </summary>
	public delegate int TEDBConfigObjectsCompare(global::edbconfig.TEDBConfigObject FirstObject, global::edbconfig.TEDBConfigObject SecondObject);
	public delegate void TEDBReadCatalogEvent(global::edbconfig.TEDBDatabaseContainer Database);
} // end of namespace edbconfig
