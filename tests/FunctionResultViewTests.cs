/*
 * Checks that MIN and MAX of the key SID alone, over a view or derived table that filters or
 * ranges S, come from the rows left after the filter or range. Table S holds SIDs 1, 2, 3, 5 and
 * 6, with no 4.
 */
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
				// The South rows are SIDs 2 and 6, so MIN is 2 and MAX is 6, while the whole of S
				// would give a MIN of 1.
				Assert.Equal("2;", Rows(shop, "SELECT MIN(SID) FROM VS"));
				Assert.Equal("2;", Rows(shop, "SELECT MIN(T.SID) FROM (SELECT SID FROM S WHERE Region = 'South') AS T"));
				Assert.Equal("5;", Rows(shop, "SELECT MAX(T.SID) FROM (SELECT SID FROM S WHERE Region = 'North') AS T"));
				Assert.Equal("6;", Rows(shop, "SELECT MAX(SID) FROM VS"));
				Assert.Equal("2,2;", Rows(shop, "SELECT MIN(SID), COUNT(*) FROM VS"));
			}
		}

		[Fact]
		public void MinOrMaxOfAKeyAloneOverARangedViewOrDerivedTableReadsItsRows()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE S (SID INTEGER, Region VARCHAR(10), Qty INTEGER, CONSTRAINT SPK PRIMARY KEY (SID))");
				Execute(shop, "INSERT INTO S VALUES (1, 'North', 5), (2, 'South', 3), (3, 'North', NULL), (5, 'North', 2), (6, 'South', 4)");
				// RANGE counts rows in SID order from 1, so VR holds SIDs 2 and 3. VT first keeps
				// SIDs above 1 (2, 3, 5, 6), then rows 1 to 2 of those, which are SIDs 2 and 3.
				Execute(shop, "CREATE VIEW VR AS SELECT * FROM S ORDER BY SID RANGE 2 TO 3");
				Execute(shop, "CREATE VIEW VT AS SELECT * FROM S WHERE SID > 1 ORDER BY SID RANGE 1 TO 2");
				Assert.Equal("2;", Rows(shop, "SELECT MIN(SID) FROM VR"));
				Assert.Equal("3;", Rows(shop, "SELECT MAX(SID) FROM VR"));
				Assert.Equal("3;", Rows(shop, "SELECT MAX(SID) FROM VT"));
				Assert.Equal("2;", Rows(shop, "SELECT MIN(T.SID) FROM (SELECT SID FROM S ORDER BY SID RANGE 2 TO 3) AS T"));
				// In descending order, rows 1 to 2 are SIDs 6 and 5, so MIN is 5.
				Assert.Equal("5;", Rows(shop, "SELECT MIN(SID) FROM (SELECT SID FROM S ORDER BY SID DESC RANGE 1 TO 2) AS T"));
				Assert.Equal("2;3;", Rows(shop, "SELECT SID FROM VR"));
				Assert.Equal("2,5;", Rows(shop, "SELECT COUNT(*), SUM(SID) FROM VR"));
				// VR's Qty values are 3 and null, and MIN skips the null.
				Assert.Equal("3;", Rows(shop, "SELECT MIN(Qty) FROM VR"));
				// The range cuts the one-row aggregate result, so MAX is still 6 from the whole of
				// S.
				Assert.Equal("6;", Rows(shop, "SELECT MAX(SID) FROM S RANGE 1 TO 1"));
			}
		}
	}
}
