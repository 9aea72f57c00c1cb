using System.Threading.Tasks;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>A correlated subquery whose outer column is named only in a query after UNION, EXCEPT or INTERSECT.</summary>
	public partial class LocalConnectionTests
	{
		[Fact]
		public void CorrelatedSubqueryNamingTheOuterColumnAfterASetOperator()
		{
			Task task = Task.Run(() =>
			{
				using (EDBConnection shop = OpenShop())
				{
					CreateCustomersAndOrders(shop);
					Assert.Equal("1;2;3;", Rows(shop, "SELECT ID FROM C WHERE EXISTS (SELECT OID FROM O WHERE 1 = 0 UNION SELECT OID FROM O WHERE O.CID = C.ID) ORDER BY ID"));
					Assert.Equal("4;", Rows(shop, "SELECT ID FROM C WHERE NOT EXISTS (SELECT OID FROM O WHERE 1 = 0 UNION SELECT OID FROM O WHERE O.CID = C.ID)"));
					Assert.Equal("1,5;2,7;3,3;4,null;", Rows(shop, "SELECT ID, (SELECT Qty FROM O WHERE 1 = 0 UNION SELECT MAX(Qty) FROM O WHERE O.CID = C.ID) FROM C ORDER BY ID"));
					Assert.Equal("1;2;3;", Rows(shop, "SELECT ID FROM C WHERE EXISTS (SELECT OID FROM O INTERSECT SELECT OID FROM O WHERE O.CID = C.ID) ORDER BY ID"));
					Assert.Equal("2;3;4;", Rows(shop, "SELECT ID FROM C WHERE EXISTS (SELECT ItemID FROM O WHERE O.CID = 1 EXCEPT SELECT ItemID FROM O WHERE O.CID = C.ID) ORDER BY ID"));
					// Named in the third query, the second one, which runs the third, is run again too.
					Assert.Equal("1;2;3;", Rows(shop, "SELECT ID FROM C WHERE EXISTS (SELECT OID FROM O WHERE 1 = 0 UNION SELECT OID FROM O WHERE 1 = 0 UNION SELECT OID FROM O WHERE O.CID = C.ID) ORDER BY ID"));
				}
			});
			Assert.True(task.Wait(60000));
		}
	}
}
