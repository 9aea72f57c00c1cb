/*
 * Checks HAVING conditions whose scalar or EXISTS subquery reads the current group's O.ItemID or
 * O.CID.
 */
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void CorrelatedSubqueryInHavingReadsTheGroup()
		{
			using (EDBConnection shop = OpenShop())
			{
				CreateCustomersAndOrders(shop);
				// Each item's MIN(Qty) is compared with twice its price: item 1 has 2 > 1.0, item
				// 2 has 1 against 3.0 and item 3 has 3 against 5.0.
				Assert.Equal("1,2;", Rows(shop, "SELECT ItemID, MIN(Qty) FROM O GROUP BY ItemID HAVING MIN(Qty) > (SELECT Price * 2 FROM Items WHERE Items.ID = O.ItemID)"));
				Assert.Equal("1,2;3,1;", Rows(shop, "SELECT CID, COUNT(*) FROM O GROUP BY CID HAVING (SELECT City FROM C WHERE C.ID = O.CID) = 'Rome'"));
				Assert.Equal("1,2;3,1;", Rows(shop, "SELECT CID, COUNT(*) FROM O GROUP BY CID HAVING EXISTS (SELECT * FROM C WHERE C.ID = O.CID AND C.City = 'Rome')"));
				// The subquery counts 1 for each known customer and 0 for the NULL group. Groups 1
				// and 2 (2 orders each) and the NULL group (1 order) pass, while group 3 (1 order)
				// does not.
				Assert.Equal("null,4;1,6;2,9;", Rows(shop, "SELECT CID, SUM(Qty) FROM O GROUP BY CID HAVING COUNT(*) > (SELECT COUNT(*) FROM C WHERE C.ID = O.CID)"));
			}
		}
	}
}
