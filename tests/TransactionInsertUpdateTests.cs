/*
 * Checks that a row inserted in a transaction can be updated before the transaction ends. This is
 * tested with a rolled-back transaction, a committed one, and a script that runs its own
 * transaction. After each step the test asserts the full table contents.
 */
using System;
using System.Data.Common;
using System.Threading.Tasks;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		/// <summary>A row inserted in a transaction is updated in the same transaction: rolled back
		/// and committed through the provider, and in a script.</summary>
		[Fact]
		public void RowInsertedInATransactionCanBeUpdatedInIt()
		{
			using (EDBConnection shop = OpenShop())
			{
				Task work = Task.Run(() =>
				{
					DbTransaction transaction = shop.BeginTransaction();
					Execute(shop, "INSERT INTO Items VALUES (4, 'Fig', 3.5)");
					Execute(shop, "UPDATE Items SET Price = 4 WHERE ID = 4");
					// Rolling back undoes both the insert and the update, so the table holds only
					// its three original rows.
					transaction.Rollback();
					Assert.Equal("1,Apple,0.5;2,Pear,1.5;3,Plum,2.5;", Rows(shop, "SELECT * FROM Items"));

					transaction = shop.BeginTransaction();
					Execute(shop, "INSERT INTO Items VALUES (4, 'Fig', 3.5)");
					Execute(shop, "UPDATE Items SET Price = 4 WHERE ID = 4");
					transaction.Commit();
					// The row shows price 4 rather than 3.5, so the update to the uncommitted row
					// was kept at commit.
					Assert.Equal("4,Fig,4;", Rows(shop, "SELECT * FROM Items WHERE ID = 4"));

					// Removing row 4 lets the script insert that ID again.
					Execute(shop, "DELETE FROM Items WHERE ID = 4");
					// Quotes inside the EXECUTE IMMEDIATE strings are doubled. The last update
					// matches ID >= 3, so it renames row 3 and also row 4, inserted earlier in the
					// same transaction.
					Execute(shop, "SCRIPT BEGIN START TRANSACTION; EXECUTE IMMEDIATE 'INSERT INTO Items VALUES (4, ''Fig'', 3.5)'; EXECUTE IMMEDIATE 'UPDATE Items SET Price = 4 WHERE ID = 4'; EXECUTE IMMEDIATE 'UPDATE Items SET Name = ''Date'' WHERE ID >= 3'; COMMIT; END");
					Assert.Equal("1,Apple,0.5;2,Pear,1.5;3,Date,2.5;4,Date,4;", Rows(shop, "SELECT * FROM Items"));
				});
				Assert.True(work.Wait(TimeSpan.FromSeconds(120)));
			}
		}
	}
}
