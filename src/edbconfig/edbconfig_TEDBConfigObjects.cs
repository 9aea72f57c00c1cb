using Borland.Delphi;
using edbcollations;
namespace edbconfig {
	public delegate void TEDBReadCatalogEvent(global::edbconfig.TEDBDatabaseContainer Database);
} // end of namespace edbconfig
