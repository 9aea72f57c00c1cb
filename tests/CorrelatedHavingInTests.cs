/*
 * Checks IN and NOT IN inside HAVING, where the subquery names the grouped O.CID and so must run
 * again for each group.
 */
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void CorrelatedSubqueryUnderInInHavingReadsTheGroup()
		{
			using (EDBConnection shop = OpenShop())
			{
				CreateCustomersAndOrders(shop);
				// The groups are CID 1 with 2 orders, CID 2 with 2, CID 3 with 1 and a NULL CID
				// with 1. Only customers 1 and 3 live in Rome.
				Assert.Equal("1,2;3,1;", Rows(shop, "SELECT CID, COUNT(*) FROM O GROUP BY CID HAVING CID IN (SELECT ID FROM C WHERE C.ID = O.CID AND C.City = 'Rome')"));
				Assert.Equal("1,2;3,1;", Rows(shop, "SELECT CID, COUNT(*) FROM O GROUP BY CID HAVING 'Rome' IN (SELECT City FROM C WHERE C.ID = O.CID)"));
				Assert.Equal("2,2;", Rows(shop, "SELECT CID, COUNT(*) FROM O GROUP BY CID HAVING CID NOT IN (SELECT ID FROM C WHERE C.ID = O.CID AND C.City = 'Rome')"));
				// Each group's COUNT(*) equals the subquery's count for its own CID, so groups 1,
				// 2 and 3 pass. For the NULL group, O2.CID = O.CID matches nothing, so its count
				// is 0 against 1.
				Assert.Equal("1,2;2,2;3,1;", Rows(shop, "SELECT CID, COUNT(*) FROM O GROUP BY CID HAVING COUNT(*) IN (SELECT COUNT(*) FROM O O2 WHERE O2.CID = O.CID)"));
				Assert.Equal("1;3;", Rows(shop, "SELECT CID FROM O GROUP BY CID HAVING CID IN (SELECT ID FROM C WHERE City = 'Rome')"));
			}
		}
	}
}
