/*
 * Checks that COUNT(DISTINCT) and AVG(DISTINCT) start over each time they are computed again. The
 * cases are once per outer row in a correlated subquery, after a parameter change, and when a
 * grouped command is read twice.
 */
using System.Data;
using System.Threading.Tasks;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void DistinctCountRunAgainDoesNotKeepTheLastRunsValues()
		{
			Task task = Task.Run(() =>
			{
				using (EDBConnection shop = OpenShop())
				{
					Execute(shop, "CREATE TABLE R (RID INTEGER, ItemID INTEGER, Tag VARCHAR(10), V INTEGER, CONSTRAINT RPK PRIMARY KEY (RID))");
					using (EDBCommand insert = new EDBCommand("INSERT INTO R VALUES (:RID, :ItemID, :Tag, :V)", shop))
					{
						// Row 3 has a null Tag and a null V, so it adds nothing to any DISTINCT
						// aggregate.
						object[][] rows = { new object[] { 1, 1, "x", 10 }, new object[] { 2, 1, "y", 20 }, new object[] { 3, 2, null, null }, new object[] { 4, 2, "x", 10 }, new object[] { 5, 2, "y", 30 }, new object[] { 6, 3, "x", 10 } };
						foreach (object[] row in rows)
						{
							insert.Parameters["RID"].Value = row[0];
							insert.Parameters["ItemID"].Value = row[1];
							insert.Parameters["Tag"].Value = row[2];
							insert.Parameters["V"].Value = row[3];
							Assert.Equal(1, insert.ExecuteNonQuery());
						}
					}
					// Distinct tags are x and y for item 1 (2), x and y for item 2 with its null
					// skipped (2), and x for item 3 (1).
					Assert.Equal("1,2;2,2;3,1;", Rows(shop, "SELECT I.ID, (SELECT COUNT(DISTINCT R.Tag) FROM R WHERE R.ItemID = I.ID) FROM Items I ORDER BY I.ID"));
					// Distinct values average to (10+20)/2 = 15 for item 1, (10+30)/2 = 20 for
					// item 2 and 10 for item 3.
					Assert.Equal("1,15;2,20;3,10;", Rows(shop, "SELECT I.ID, (SELECT AVG(DISTINCT R.V) FROM R WHERE R.ItemID = I.ID) FROM Items I ORDER BY I.ID"));
					using (EDBCommand select = new EDBCommand("SELECT COUNT(DISTINCT Tag) FROM R WHERE ItemID = :I", shop))
					{
						select.Parameters["I"].Value = 1;
						Assert.Equal("2;", Rows(select));
						select.Parameters["I"].Value = 2;
						Assert.Equal("2;", Rows(select));
					}
					using (EDBCommand select = new EDBCommand("SELECT ItemID, COUNT(DISTINCT Tag) FROM R GROUP BY ItemID", shop))
						for (int run = 0; run < 2; run++)
							using (IDataReader reader = select.ExecuteReader())
							{
								string rows = "";
								while (reader.Read())
									rows += reader.GetValue(0) + "," + reader.GetValue(1) + ";";
								// Both runs must give the same groups; the second comes after the
								// UPDATE below, which leaves every value as it was.
								Assert.Equal("1,2;2,2;3,1;", rows);
								// A change to R makes the command run the query again.
								Execute(shop, "UPDATE R SET V = V");
							}
				}
			});
			Assert.True(task.Wait(120000));
		}
	}
}
