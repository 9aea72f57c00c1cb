using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>Values as a user reads and writes them: aggregates, decimal literals and intervals.</summary>
	public partial class LocalConnectionTests
	{
		[Fact]
		public void MinimumAndMaximumOfThePrimaryKeyAreReadFromItsIndex()
		{
			using (EDBConnection shop = OpenShop())
			{
				Assert.Equal("3;", Rows(shop, "SELECT MAX(ID) FROM Items"));
				Assert.Equal("1;", Rows(shop, "SELECT MIN(ID) FROM Items"));
				Assert.Equal("2;", Rows(shop, "SELECT MAX(ID) FROM Items WHERE ID < 3"));
				Assert.Equal("null;", Rows(shop, "SELECT MAX(ID) FROM Items WHERE ID > 5"));
			}
		}
	}
}
