/*
 * Checks a correlated subquery inside JOIN ... ON, with inner and left outer joins and with =, IN
 * and OR, so it must be computed again for each Items row.
 */
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>Subqueries in a JOIN ... ON condition.</summary>
	public partial class LocalConnectionTests
	{
		[Fact]
		public void CorrelatedSubqueryInJoinConditionIsEvaluatedForEachRow()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE O (OID INTEGER, ItemID INTEGER, Qty INTEGER)");
				using (EDBCommand insert = new EDBCommand("INSERT INTO O VALUES (:OID, :ItemID, :Qty)", shop))
				{
					// Order 4 has a null Qty, so item 3's MAX is null and = never holds for it.
					object[,] rows = { { 1, 1, 5 }, { 2, 1, 7 }, { 3, 2, 2 }, { 4, 3, null } };
					for (int i = 0; i < rows.GetLength(0); i++)
					{
						insert.Parameters["OID"].Value = rows[i, 0];
						insert.Parameters["ItemID"].Value = rows[i, 1];
						// rows holds objects, so its null element is turned into DBNull.Value
						// here.
						insert.Parameters["Qty"].Value = rows[i, 2] ?? System.DBNull.Value;
						Assert.Equal(1, insert.ExecuteNonQuery());
					}
				}
				// Item 1's MAX Qty is 7 (order 2) and item 2's is 2 (order 3). Item 3 matches
				// nothing.
				Assert.Equal("1,2;2,3;", Rows(shop, "SELECT I.ID, O.OID FROM Items I INNER JOIN O ON O.ItemID = I.ID AND O.Qty = (SELECT MAX(Qty) FROM O O2 WHERE O2.ItemID = I.ID)"));
				// The left join keeps item 3 with a null OID.
				Assert.Equal("1,2;2,3;3,null;", Rows(shop, "SELECT I.ID, O.OID FROM Items I LEFT OUTER JOIN O ON O.ItemID = I.ID AND O.Qty = (SELECT MAX(Qty) FROM O O2 WHERE O2.ItemID = I.ID)"));
				Assert.Equal("1,2;2,3;", Rows(shop, "SELECT I.ID, O.OID FROM Items I INNER JOIN O ON O.ItemID = I.ID AND O.Qty IN (SELECT MAX(Qty) FROM O O2 WHERE O2.ItemID = I.ID)"));
				// The OR lets order 4 through on its null Qty.
				Assert.Equal("1,2;2,3;3,4;", Rows(shop, "SELECT I.ID, O.OID FROM Items I INNER JOIN O ON O.ItemID = I.ID AND (O.Qty = (SELECT MAX(Qty) FROM O O2 WHERE O2.ItemID = I.ID) OR O.Qty IS NULL)"));
			}
		}
	}
}
