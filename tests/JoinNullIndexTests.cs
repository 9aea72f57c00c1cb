/*
 * Checks joins on the indexed Cust.Region column, which holds NULLs, and a right outer join that
 * follows an inner join. The indexed joins run on a task bounded by a 60-second wait.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>Joins through EDBCommand on an indexed column that holds NULLs.</summary>
	public partial class LocalConnectionTests
	{
		[Fact]
		public void JoinOnAnIndexedColumnWithNullsReadsEveryRow()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE Cust (ID INTEGER NOT NULL, Name VARCHAR(20), Region INTEGER, CONSTRAINT PKC PRIMARY KEY (ID))");
				Execute(shop, "CREATE TABLE Reg (ID INTEGER NOT NULL, CONSTRAINT PKR PRIMARY KEY (ID))");
				Execute(shop, "CREATE INDEX CR ON Cust (Region)");
				using (EDBCommand insert = new EDBCommand("INSERT INTO Cust VALUES (:ID, :Name, :Region)", shop))
					for (int i = 0; i < 150; i++)
					{
						insert.Parameters["ID"].Value = i;
						insert.Parameters["Name"].Value = "c";
						// IDs that are multiples of 7 get a null Region and the rest get i % 10,
						// so Regions 0 to 9 appear while Reg holds only 0 to 7.
						insert.Parameters["Region"].Value = i % 7 == 0 ? (object)DBNull.Value : i % 10;
						insert.ExecuteNonQuery();
					}
				using (EDBCommand insert = new EDBCommand("INSERT INTO Reg VALUES (:ID)", shop))
					for (int i = 0; i < 8; i++)
					{
						insert.Parameters["ID"].Value = i;
						insert.ExecuteNonQuery();
					}
				Task<string> joins = Task.Run(() =>
					Rows(shop, "SELECT COUNT(*) FROM Cust C INNER JOIN Reg R ON C.Region = R.ID") + "|" +
					Rows(shop, "SELECT R.ID, COUNT(C.ID) FROM Reg R LEFT JOIN Cust C ON R.ID = C.Region GROUP BY R.ID"));
				Assert.True(joins.Wait(TimeSpan.FromSeconds(60)));
				// Of 150 customers, 22 have a null Region and 26 have Region 8 or 9, which leaves
				// 102 that match. Region 0 gets 12 because 0, 70 and 140 of its 15 IDs are
				// multiples of 7, and region 7 loses 7, 77 and 147 in the same way.
				Assert.Equal("102;|0,12;1,13;2,13;3,13;4,13;5,13;6,13;7,12;", joins.Result);
			}
		}

		[Fact]
		public void RightOuterJoinAfterAnInnerJoinKeepsEveryRightRow()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE O (ItemID INTEGER, Qty INTEGER)");
				Execute(shop, "CREATE TABLE Q (Qty INTEGER)");
				using (EDBCommand insert = new EDBCommand("INSERT INTO O VALUES (:ItemID, :Qty)", shop))
					foreach (int[] row in new[] { new[] { 1, 5 }, new[] { 2, 7 } })
					{
						insert.Parameters["ItemID"].Value = row[0];
						insert.Parameters["Qty"].Value = row[1];
						insert.ExecuteNonQuery();
					}
				using (EDBCommand insert = new EDBCommand("INSERT INTO Q VALUES (:Qty)", shop))
					foreach (int qty in new[] { 5, 7, 9 })
					{
						insert.Parameters["Qty"].Value = qty;
						insert.ExecuteNonQuery();
					}
				// Q's 9 matches no O row, so it is kept with a null item ID, while 5 and 7 find
				// items 1 and 2.
				Assert.Equal("1,5;2,7;null,9;", Rows(shop, "SELECT I.ID, Q.Qty FROM Items I INNER JOIN O ON O.ItemID = I.ID RIGHT OUTER JOIN Q ON Q.Qty = O.Qty ORDER BY Q.Qty"));
			}
		}
	}
}
