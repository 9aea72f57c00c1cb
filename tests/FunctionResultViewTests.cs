using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void MinOrMaxOfAKeyAloneOverAFilteredViewOrDerivedTableReadsItsRows()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE S (SID INTEGER, Region VARCHAR(10), Qty INTEGER, CONSTRAINT SPK PRIMARY KEY (SID))");
				Execute(shop, "INSERT INTO S VALUES (1, 'North', 5), (2, 'South', 3), (3, 'North', NULL), (5, 'North', 2), (6, 'South', 4)");
				Execute(shop, "CREATE VIEW VS AS SELECT * FROM S WHERE Region = 'South'");
				Assert.Equal("2;", Rows(shop, "SELECT MIN(SID) FROM VS"));
				Assert.Equal("2;", Rows(shop, "SELECT MIN(T.SID) FROM (SELECT SID FROM S WHERE Region = 'South') AS T"));
				Assert.Equal("5;", Rows(shop, "SELECT MAX(T.SID) FROM (SELECT SID FROM S WHERE Region = 'North') AS T"));
				Assert.Equal("6;", Rows(shop, "SELECT MAX(SID) FROM VS"));
				Assert.Equal("2,2;", Rows(shop, "SELECT MIN(SID), COUNT(*) FROM VS"));
			}
		}
	}
}
