/*
 * Checks AVG over a table and per group, RANGE on ordered rows, and an unnamed CASE column.
 */
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>Queries with AVG, RANGE and unnamed expression columns.</summary>
	public partial class LocalConnectionTests
	{
		[Fact]
		public void AverageIsTakenOverTheWholeTableAndPerGroup()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE Sales (SID INTEGER, ItemID INTEGER, Qty INTEGER)");
				Execute(shop, "INSERT INTO Sales VALUES (1, 1, 5)");
				Execute(shop, "INSERT INTO Sales VALUES (2, 1, 3)");
				Execute(shop, "INSERT INTO Sales VALUES (3, 2, 4)");
				Execute(shop, "INSERT INTO Sales VALUES (4, 9, 1)");
				// The average of INTEGER values is an INTEGER: 13 / 4 gives 3.
				Assert.Equal("3;", Rows(shop, "SELECT AVG(Qty) FROM Sales"));
				// ItemID 1 has 5 and 3, averaging 4; items 2 and 9 have one row each.
				Assert.Equal("1,4;2,4;9,1;", Rows(shop, "SELECT ItemID, AVG(Qty) FROM Sales GROUP BY ItemID ORDER BY ItemID"));
				// The prices 0.5, 1.5 and 2.5 are not INTEGER, so the average keeps its fraction.
				Assert.Equal("1.5;", Rows(shop, "SELECT AVG(Price) FROM Items"));
			}
		}

		[Fact]
		public void RangeKeepsTheRowsAtThoseOrderedPositions()
		{
			// Positions count from 1: of IDs 1, 2 and 3, RANGE 2 TO 3 keeps the second and third.
			using (EDBConnection shop = OpenShop())
				Assert.Equal("2;3;", Rows(shop, "SELECT ID FROM Items ORDER BY ID RANGE 2 TO 3"));
		}

		[Fact]
		public void LongUnnamedExpressionColumnIsNamedAndRead()
		{
			using (EDBConnection shop = OpenShop())
				Assert.Equal("cheap;dear;dear;", Rows(shop, "SELECT CASE WHEN Price > 1 THEN 'dear' ELSE 'cheap' END FROM Items ORDER BY ID"));
		}
	}
}
