/*
 * Checks that HAVING filters the single row of an ungrouped aggregate: a false condition returns
 * no row at all.
 */
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void HavingIsTestedOnALoneCountOrMinOrMaxOfAKey()
		{
			using (EDBConnection shop = OpenShop())
			{
				Assert.Equal("", Rows(shop, "SELECT COUNT(*) FROM Items HAVING COUNT(*) > 10"));
				// With no rows, COUNT(*) is 0, which fails > 0.
				Assert.Equal("", Rows(shop, "SELECT COUNT(*) FROM Items WHERE 1 = 0 HAVING COUNT(*) > 0"));
				// MAX(ID) is 3, which is not below 2.
				Assert.Equal("", Rows(shop, "SELECT MAX(ID) FROM Items HAVING MAX(ID) < 2"));
				Assert.Equal("3;", Rows(shop, "SELECT COUNT(*) FROM Items HAVING COUNT(*) > 2"));
				Assert.Equal("", Rows(shop, "SELECT COUNT(*), SUM(Price) FROM Items HAVING COUNT(*) > 10"));
			}
		}
	}
}
