/*
 * Builds the C and O tables shared by the correlated-subquery tests. Its tests check that a
 * select-list subquery runs again for each row of a view, an INSERT ... SELECT, a derived table
 * and a sensitive command. A further test checks that a sensitive DISTINCT keeps its ORDER BY
 * DESC.
 */
using System.Threading.Tasks;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		/// <summary>Creates the customers C and their orders O next to the Items of Shop.</summary>
		static void CreateCustomersAndOrders(EDBConnection shop)
		{
			// Both tables live in the Shop database beside Items, so queries can join O.ItemID to
			// Items.ID.
			Execute(shop, "CREATE TABLE C (ID INTEGER, Name VARCHAR(20), City VARCHAR(20), CONSTRAINT PKC PRIMARY KEY (ID))");
			Execute(shop, "CREATE TABLE O (OID INTEGER, CID INTEGER, ItemID INTEGER, Qty INTEGER, CONSTRAINT PKO PRIMARY KEY (OID))");
			using (EDBCommand insert = new EDBCommand("INSERT INTO C VALUES (:ID, :Name, :City)", shop))
			{
				// Di's City is null, so a filter on Rome never matches customer 4.
				object[][] rows = { new object[] { 1, "Ann", "Rome" }, new object[] { 2, "Bob", "Oslo" }, new object[] { 3, "Cy", "Rome" }, new object[] { 4, "Di", null } };
				foreach (object[] row in rows)
				{
					insert.Parameters["ID"].Value = row[0];
					insert.Parameters["Name"].Value = row[1];
					insert.Parameters["City"].Value = row[2];
					// Null elements go in as the object null rather than DBNull.Value.
					Assert.Equal(1, insert.ExecuteNonQuery());
				}
			}
			using (EDBCommand insert = new EDBCommand("INSERT INTO O VALUES (:OID, :CID, :ItemID, :Qty)", shop))
			{
				// Order 15 has a null CID and belongs to no customer. The Qty totals per customer
				// are 1: 6, 2: 9, 3: 3, and customer 4 has none.
				object[][] rows = { new object[] { 10, 1, 1, 5 }, new object[] { 11, 1, 2, 1 }, new object[] { 12, 2, 1, 2 }, new object[] { 13, 2, 3, 7 }, new object[] { 14, 3, 3, 3 }, new object[] { 15, null, 2, 4 } };
				foreach (object[] row in rows)
				{
					insert.Parameters["OID"].Value = row[0];
					insert.Parameters["CID"].Value = row[1];
					insert.Parameters["ItemID"].Value = row[2];
					insert.Parameters["Qty"].Value = row[3];
					Assert.Equal(1, insert.ExecuteNonQuery());
				}
			}
		}

		[Fact]
		public void CorrelatedSubqueryInTheSelectListOfALiveResultIsRunForEachRow()
		{
			// The test runs on a task, so the Wait below fails it after 120 seconds instead of
			// letting it hang.
			Task task = Task.Run(() =>
			{
				using (EDBConnection shop = OpenShop())
				{
					CreateCustomersAndOrders(shop);
					Execute(shop, "CREATE VIEW V1 AS SELECT ID, Name, (SELECT SUM(Qty) FROM O WHERE O.CID = C.ID) AS T FROM C");
					// Di has no orders, so SUM over an empty set gives null.
					Assert.Equal("1,Ann,6;2,Bob,9;3,Cy,3;4,Di,null;", Rows(shop, "SELECT * FROM V1"));
					Assert.Equal("1,Ann,6;2,Bob,9;", Rows(shop, "SELECT * FROM V1 WHERE T > 5"));
					Execute(shop, "CREATE TABLE T (ID INTEGER, N VARCHAR(20))");
					Execute(shop, "INSERT INTO T SELECT OID, (SELECT Name FROM C WHERE C.ID = O.CID) FROM O");
					// Order 15's null CID matches no customer, so its N is null.
					Assert.Equal("10,Ann;11,Ann;12,Bob;13,Bob;14,Cy;15,null;", Rows(shop, "SELECT ID, N FROM T ORDER BY ID"));
					Assert.Equal("1,6;3,3;", Rows(shop, "SELECT * FROM (SELECT ID, (SELECT SUM(Qty) FROM O WHERE O.CID = C.ID) AS T FROM C WHERE City = 'Rome') D"));
					using (EDBCommand select = new EDBCommand("SELECT (SELECT SUM(Qty) FROM O WHERE O.CID = C.ID) AS T FROM C", shop))
					{
						select.RequestSensitive = true;
						// The fourth field, Di's total, is the empty text before the last ;.
						Assert.Equal("6;9;3;;", Rows(select));
					}
				}
			});
			Assert.True(task.Wait(120000));
		}

		[Fact]
		public void SensitiveDistinctSelectKeepsTheRequestedOrder()
		{
			using (EDBConnection shop = OpenShop())
			using (EDBCommand select = new EDBCommand("SELECT DISTINCT ID FROM Items ORDER BY ID DESC", shop))
			{
				select.RequestSensitive = true;
				// The IDs come out as 3;2;1;, which shows the DESC order survives the request for
				// a sensitive result.
				Assert.Equal("3;2;1;", Rows(select));
			}
		}
	}
}
