/*
 * Checks that locale collations are listed and that DEU_CI sorts and compares without regard to
 * case, while the Items table's own Name column compares with case.
 */
using System;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>Locale collations from the runtime's cultures beside UNI.</summary>
	public partial class LocalConnectionTests
	{
		[Fact]
		public void LocaleCollationsAreListedAndSortAndCompareByTheirCulture()
		{
			using (EDBConnection connection = new EDBConnection(Config()))
			{
				connection.Open();
				Assert.Equal("DEU;ENU;UNI;", Rows(connection, "SELECT Name FROM Collations WHERE Name IN ('UNI', 'ENU', 'DEU') ORDER BY Name"));
			}
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE L (Name VARCHAR(20) COLLATE \"DEU_CI\")");
				using (EDBCommand insert = new EDBCommand("INSERT INTO L VALUES (:Name)", shop))
					foreach (string name in new[] { "Zebra", "Ärger", "apfel" })
					{
						insert.Parameters["Name"].Value = name;
						insert.ExecuteNonQuery();
					}
				// By character code Zebra would sort first and Ärger last; the German collation
				// places Ä with A and ignores case.
				Assert.Equal("apfel;Ärger;Zebra;", Rows(shop, "SELECT Name FROM L ORDER BY Name"));
				Assert.Equal("apfel;", Rows(shop, "SELECT Name FROM L WHERE Name = 'APFEL'"));
				Assert.Equal("Apple;", Rows(shop, "SELECT Name FROM Items WHERE Name = 'Apple'"));
				// Items.Name does not match APPLE, but once its rows are copied into a UNI_CI
				// column, APPLE matches.
				Assert.Equal("", Rows(shop, "SELECT Name FROM Items WHERE Name = 'APPLE'"));
				Execute(shop, "CREATE TABLE U (Name VARCHAR(20) COLLATE \"UNI_CI\")");
				Execute(shop, "INSERT INTO U SELECT Name FROM Items");
				Assert.Equal("Apple;", Rows(shop, "SELECT Name FROM U WHERE Name = 'APPLE'"));
			}
		}
	}
}
