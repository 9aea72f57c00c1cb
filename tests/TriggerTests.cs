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
				Execute(shop, "CREATE TRIGGER Upper BEFORE INSERT ON Items BEGIN SET NEWROW.Name = UPPER(NEWROW.Name); END");
				Execute(shop, "CREATE TRIGGER LogInsert AFTER INSERT ON Items BEGIN EXECUTE IMMEDIATE 'INSERT INTO Log VALUES (''added ' + NEWROW.Name + ''')'; END");
				Execute(shop, "INSERT INTO Items VALUES (4, 'lime', 3)");
				Assert.Equal("LIME;", Rows(shop, "SELECT Name FROM Items WHERE ID = 4"));
				Assert.Equal("added LIME;", Rows(shop, "SELECT Msg FROM Log"));
			}
		}
	}
}
