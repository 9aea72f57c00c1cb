/*
 * Tests for modules loaded from shared object files in the configuration folder. A missing file's
 * name appears in the error, a function backed by a module returns the module's results until the
 * file is deleted, two text filters share one module, and a migrator module's parameters and
 * tables follow SET MIGRATOR. Each test registers the module on a connection without a database,
 * then uses it on Shop, so CREATE MODULE must come before any use.
 */
using System.IO;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void CreatingAModuleFromAMissingFileNamesTheFile()
		{
			using (EDBConnection connection = new EDBConnection(Config()))
			{
				connection.Open();
				// The path is checked by CREATE MODULE itself, since the throw comes from that
				// statement.
				EDBException error = Assert.Throws<EDBException>(() => Execute(connection, "CREATE MODULE Nothing PATH 'nothing.so'"));
				Assert.Contains("The module nothing.so does not exist", error.Message);
			}
		}

		[Fact]
		public void FunctionFromAModuleReturnsWhatTheModuleComputed()
		{
			// The test project builds modules/routines.c beside the tests; a module's path is taken
			// in the configuration folder.
			string module = Path.Combine(folder, "routines.so");
			// The copy must come before CREATE MODULE, whose path is taken in folder; File.Copy
			// without overwrite throws if routines.so is already there.
			File.Copy(Path.Combine(Path.GetDirectoryName(typeof(LocalConnectionTests).Assembly.Location), "routines.so"), module);
			using (EDBConnection connection = new EDBConnection(Config()))
			{
				connection.Open();
				Execute(connection, "CREATE MODULE Routines PATH 'routines.so'");
			}
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE FUNCTION Square (IN X INTEGER) RETURNS INTEGER EXTERNAL NAME Routines");
				// Square runs once per row: IDs 1, 2 and 3 give 1, 4 and 9.
				Assert.Equal("1,1;2,4;3,9;", Rows(shop, "SELECT ID, Square(ID) FROM Items ORDER BY ID"));
				// Once the file is gone, loading the module fails with the system's reason.
				File.Delete(module);
				// The first query worked, yet this one fails after the delete, so the file is
				// opened again for this query rather than kept from the last one.
				EDBException error = Assert.Throws<EDBException>(() => Rows(shop, "SELECT Square(ID) FROM Items"));
				Assert.Contains("(OS Error: " + module + ": cannot open shared object file: No such file or directory)", error.Message);
			}
		}

		/// <summary>Copies a module that the test project built into the configuration folder, where CREATE MODULE finds it.</summary>
		void CopyModule(string file)
		{
			// As File.Copy is called without overwrite, a second copy of the same file into one
			// folder throws.
			File.Copy(Path.Combine(Path.GetDirectoryName(typeof(LocalConnectionTests).Assembly.Location), file), Path.Combine(folder, file));
		}

		[Fact]
		public void TwoTextFiltersOnOneModuleFilterTheTextAndCloseWithTheSession()
		{
			CopyModule("textfilter.so");
			using (EDBConnection connection = new EDBConnection(Config()))
			{
				connection.Open();
				Execute(connection, "CREATE MODULE Tags PATH 'textfilter.so'");
				Execute(connection, "CREATE TEXT FILTER Html TYPE 'text/html' MODULE Tags");
				Execute(connection, "CREATE TEXT FILTER Xml TYPE 'text/xml' MODULE Tags");
			}
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE Docs (ID INTEGER, Kind VARCHAR(20), Body VARCHAR(100))");
				// FILTER TYPE COLUMN Kind picks each row's filter by the value in Kind, which must
				// match a TYPE given in CREATE TEXT FILTER.
				Execute(shop, "CREATE TEXT INDEX Words ON Docs (Body) FILTER TYPE COLUMN Kind");
				Execute(shop, "INSERT INTO Docs VALUES (1, 'text/html', '<b>apple</b> pie')");
				Execute(shop, "INSERT INTO Docs VALUES (2, 'text/xml', '<pear/> plum')");
				// The filters drop the tags: a word inside one is not indexed.
				Assert.Equal("1;", Rows(shop, "SELECT ID FROM Docs WHERE Body CONTAINS 'apple'"));
				Assert.Equal("2;", Rows(shop, "SELECT ID FROM Docs WHERE Body CONTAINS 'plum'"));
				// 'pear' only appears as the tag name in row 2, so no row matches once the filter
				// drops it.
				Assert.Equal("", Rows(shop, "SELECT ID FROM Docs WHERE Body CONTAINS 'pear'"));
				// Closing the session closes both filters' handles before the module is unloaded.
				shop.Close();
			}
		}

		[Fact]
		public void MigratorTablesShowItsParametersInOrderAndTheValuesGivenWithUsing()
		{
			CopyModule("migrator.so");
			using (EDBConnection connection = new EDBConnection(Config()))
			{
				connection.Open();
				Execute(connection, "CREATE MODULE Source PATH 'migrator.so'");
				Execute(connection, "CREATE MIGRATOR FruitSource MODULE Source");
				Execute(connection, "SET MIGRATOR TO FruitSource");
				// Without USING, MaxRows shows its default 2 and two tables are listed.
				Assert.Equal("MaxRows,2,0;", Rows(connection, "SELECT Name, DefaultValue, OrdinalPos FROM MigratorParams"));
				Assert.Equal("Apple;Pear;", Rows(connection, "SELECT Name FROM MigratorTables ORDER BY Name"));
				// With MaxRows = 1 the shown value changes and only one table is left, so the
				// value reaches the module.
				Execute(connection, "SET MIGRATOR TO FruitSource USING MaxRows = 1");
				Assert.Equal("MaxRows,1,0;", Rows(connection, "SELECT Name, DefaultValue, OrdinalPos FROM MigratorParams"));
				Assert.Equal("Apple;", Rows(connection, "SELECT Name FROM MigratorTables ORDER BY Name"));
			}
		}
	}
}
