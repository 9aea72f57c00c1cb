/*
 * Checks EXISTS and IN subqueries whose inner EXISTS holds a UNION. One branch names O from the
 * middle query, or C from the outermost query, and that branch is placed first or last. The OID =
 * 99 branch never matches, so each result rests on the correlated branch alone.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>A query after a set operator, inside a subquery, that names a column of the query around that subquery.</summary>
	public partial class LocalConnectionTests
	{
		[Fact]
		public void QueryAfterASetOperatorNamingTheMiddleQuerysColumn()
		{
			Task task = Task.Run(() =>
			{
				using (EDBConnection shop = OpenShop())
				{
					CreateCustomersAndOrders(shop);
					// Orders with Qty over 4 are 10 (customer 1) and 13 (customer 2), which gives
					// 1;2;.
					Assert.Equal("1;2;", Rows(shop, "SELECT ID FROM C WHERE EXISTS (SELECT 1 FROM O WHERE O.CID = C.ID AND EXISTS (SELECT 1 FROM O O2 WHERE O2.OID = 99 UNION SELECT 1 FROM O O3 WHERE O3.OID = O.OID AND O3.Qty > 4)) ORDER BY ID"));
					// Only order 14 has Qty 3, and its CID is 3.
					Assert.Equal("3;", Rows(shop, "SELECT ID FROM C WHERE ID IN (SELECT CID FROM O WHERE EXISTS (SELECT 1 FROM O O2 WHERE O2.OID = 99 UNION SELECT 1 FROM O O3 WHERE O3.OID = O.OID AND O3.Qty = 3)) ORDER BY ID"));
					Assert.Equal("1;2;", Rows(shop, "SELECT ID FROM C WHERE EXISTS (SELECT 1 FROM O WHERE O.CID = C.ID AND EXISTS (SELECT 1 FROM O O3 WHERE O3.OID = O.OID AND O3.Qty > 4 UNION SELECT 1 FROM O O2 WHERE O2.OID = 99)) ORDER BY ID"));
					Assert.Equal("3;", Rows(shop, "SELECT ID FROM C WHERE ID IN (SELECT CID FROM O WHERE EXISTS (SELECT 1 FROM O O3 WHERE O3.OID = O.OID AND O3.Qty = 3 UNION SELECT 1 FROM O O2 WHERE O2.OID = 99)) ORDER BY ID"));
					// Here the correlated branch names C.ID, two levels out, instead of O.
					Assert.Equal("1;2;", Rows(shop, "SELECT ID FROM C WHERE EXISTS (SELECT 1 FROM O WHERE O.CID = C.ID AND EXISTS (SELECT 1 FROM O O2 WHERE O2.OID = 99 UNION SELECT 1 FROM O O3 WHERE O3.CID = C.ID AND O3.Qty > 4)) ORDER BY ID"));
				}
			});
			Assert.True(task.Wait(TimeSpan.FromSeconds(120)));
		}
	}
}
