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

		[Fact]
		public void DecimalLiteralKeepsItsFourDecimalsAndOneOutOfRangeIsAConversionError()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE D (ID INTEGER, D DECIMAL(19,4))");
				Execute(shop, "INSERT INTO D VALUES (1, 123456789012.3456)");
				Assert.Equal("1,123456789012.3456;", Rows(shop, "SELECT ID, D FROM D"));
				Assert.Equal(1011, Assert.Throws<EDBException>(() => Execute(shop, "INSERT INTO D VALUES (2, 922337203685477.5807)")).ErrorCode);
			}
		}
	}
}
