/*
 * Checks that BEFORE and AFTER INSERT triggers fire and that an AFTER UPDATE OF trigger fires when
 * its column is set. It also checks that an error raised in an AFTER INSERT trigger fails the
 * insert and leaves no row.
 */
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void BeforeAndAfterInsertTriggersFire()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE Log (Msg VARCHAR(60))");
				// The BEFORE trigger rewrites NEWROW.Name before storage, so 'lime' is stored as
				// 'LIME'.
				Execute(shop, "CREATE TRIGGER Upper BEFORE INSERT ON Items BEGIN SET NEWROW.Name = UPPER(NEWROW.Name); END");
				// The AFTER trigger builds its INSERT text by concatenating NEWROW.Name, which it
				// sees already uppercased, so the log reads "added LIME".
				Execute(shop, "CREATE TRIGGER LogInsert AFTER INSERT ON Items BEGIN EXECUTE IMMEDIATE 'INSERT INTO Log VALUES (''added ' + NEWROW.Name + ''')'; END");
				Execute(shop, "INSERT INTO Items VALUES (4, 'lime', 3)");
				Assert.Equal("LIME;", Rows(shop, "SELECT Name FROM Items WHERE ID = 4"));
				Assert.Equal("added LIME;", Rows(shop, "SELECT Msg FROM Log"));
			}
		}

		[Fact]
		public void AfterUpdateOfAColumnFires()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE Log (Msg VARCHAR(40))");
				Execute(shop, "CREATE TRIGGER AUof AFTER UPDATE OF Price ON Items BEGIN EXECUTE IMMEDIATE 'INSERT INTO Log VALUES (''price'')'; END");
				// The update sets Price, the column the trigger names, so exactly one log row is
				// expected.
				Execute(shop, "UPDATE Items SET Price = 9 WHERE ID = 1");
				Assert.Equal("price;", Rows(shop, "SELECT Msg FROM Log"));
			}
		}

		[Fact]
		public void FailedAfterInsertTriggerUndoesTheRow()
		{
			using (EDBConnection shop = OpenShop())
			{
				// The code given to RAISE ERROR reaches the caller as the EDBException's
				// ErrorCode.
				Execute(shop, "CREATE TRIGGER AIerr AFTER INSERT ON Items BEGIN IF NEWROW.Name = 'Bad' THEN RAISE ERROR CODE 10002 MESSAGE 'bad name'; END IF; END");
				Assert.Equal(10002, Assert.Throws<EDBException>(() => Execute(shop, "INSERT INTO Items VALUES (11, 'Bad', 1)")).ErrorCode);
				// A count of zero shows the failed AFTER trigger undid the row it followed.
				Assert.Equal("0;", Rows(shop, "SELECT COUNT(*) FROM Items WHERE ID = 11"));
			}
		}
	}
}
