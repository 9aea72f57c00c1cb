/*
 * Checks that aggregates nested in arithmetic, CASE, ROUND and HAVING take each group's value. The
 * expected text shows the orders: a null group with Qty 4, CID 1 with two rows summing 6, CID 2
 * with Qty 2 and 7, and CID 3 with Qty 3.
 */
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>Aggregates inside a select column's expression, and an AVG under IN in HAVING.</summary>
	public partial class LocalConnectionTests
	{
		[Fact]
		public void AggregateInsideAnExpressionTakesItsOwnValue()
		{
			using (EDBConnection shop = OpenShop())
			{
				CreateCustomersAndOrders(shop);
				Execute(shop, "ALTER TABLE O ADD COLUMN Price FLOAT");
				using (EDBCommand update = new EDBCommand("UPDATE O SET Price = :Price WHERE OID = :OID", shop))
				{
					// Each pair is an OID and its Price; the check on one changed row means OIDs
					// 10 to 15 all exist, which matches the six rows the COUNT(*) + 1 results add
					// up to.
					object[][] rows = { new object[] { 10, 1.5 }, new object[] { 11, 2.5 }, new object[] { 12, 1.5 }, new object[] { 13, 4.0 }, new object[] { 14, 4.0 }, new object[] { 15, 2.5 } };
					foreach (object[] row in rows)
					{
						update.Parameters["OID"].Value = row[0];
						update.Parameters["Price"].Value = row[1];
						Assert.Equal(1, update.ExecuteNonQuery());
					}
				}
				Assert.Equal("null,8;1,12;2,18;3,6;", Rows(shop, "SELECT CID, SUM(Qty) * 2 FROM O GROUP BY CID"));
				Assert.Equal("null,8;1,6;2,9;3,6;", Rows(shop, "SELECT CID, MIN(Qty) + MAX(Qty) FROM O GROUP BY CID"));
				Assert.Equal("null,2;1,3;2,3;3,2;", Rows(shop, "SELECT CID, COUNT(*) + 1 FROM O GROUP BY CID"));
				Assert.Equal("null,5;1,8;2,11;3,8;", Rows(shop, "SELECT CID, SUM(Price) * 2 FROM O GROUP BY CID"));
				Assert.Equal("null,4,8;1,6,12;2,9,18;3,3,6;", Rows(shop, "SELECT CID, SUM(Qty), SUM(Qty) * 2 FROM O GROUP BY CID"));
				Assert.Equal("null,small;1,big;2,big;3,small;", Rows(shop, "SELECT CID, CASE WHEN SUM(Qty) > 5 THEN 'big' ELSE 'small' END FROM O GROUP BY CID"));
				Assert.Equal("5;", Rows(shop, "SELECT MAX(Qty) - MIN(Qty) FROM O WHERE CID = 2"));
				// The six prices add up to 16, and 16 / 2 gives 8.
				Assert.Equal("8;", Rows(shop, "SELECT ROUND(SUM(Price) / 2 TO 2) FROM O"));
				Assert.Equal("null,8,null;1,12,Rome;2,18,Oslo;3,6,Rome;", Rows(shop, "SELECT CID, SUM(Qty) * 2, (SELECT City FROM C WHERE C.ID = O.CID) FROM O GROUP BY CID"));
				// AVG of INTEGER stays INTEGER: CID 2's 2 and 7 average 4, plus 1 gives 5.
				Assert.Equal("null,5;1,4;2,5;3,4;", Rows(shop, "SELECT CID, AVG(Qty) + 1 FROM O GROUP BY CID"));
				// Only the sums 6 and 9 double to more than 10.
				Assert.Equal("1,6;2,9;", Rows(shop, "SELECT CID, SUM(Qty) FROM O GROUP BY CID HAVING SUM(Qty) * 2 > 10"));
			}
		}

		[Fact]
		public void AverageUnderInInHavingReadsTheGroup()
		{
			using (EDBConnection shop = OpenShop())
			{
				CreateCustomersAndOrders(shop);
				Assert.Equal("1,2;3,1;", Rows(shop, "SELECT CID, COUNT(*) FROM O GROUP BY CID HAVING AVG(Qty) IN (SELECT Qty FROM O O2 WHERE O2.CID = 3)"));
				// CID 1 averages 3 but, unlike CID 3, has no row with Qty 3.
				Assert.Equal("3,1;", Rows(shop, "SELECT CID, COUNT(*) FROM O GROUP BY CID HAVING AVG(Qty) IN (SELECT Qty FROM O O2 WHERE O2.CID = O.CID)"));
				// The null group is dropped since O2.CID = O.CID is never true for a null CID.
				Assert.Equal("1,2;2,2;3,1;", Rows(shop, "SELECT CID, COUNT(*) FROM O GROUP BY CID HAVING MAX(Qty) IN (SELECT Qty FROM O O2 WHERE O2.CID = O.CID)"));
			}
		}
	}
}
