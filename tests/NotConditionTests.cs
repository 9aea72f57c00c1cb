/*
 * Checks that NOT is applied before EXISTS, a constant and a boolean column, and that COUNT(*) and
 * MAX count only the rows a NOT condition keeps.
 */
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>NOT before EXISTS, a constant or a boolean column, and COUNT(*) or MAX under a NOT condition.</summary>
	public partial class LocalConnectionTests
	{
		[Fact]
		public void NotBeforeExistsAConstantOrABooleanColumnIsKept()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE N (K INTEGER)");
				Execute(shop, "INSERT INTO N VALUES (1)");
				Assert.Equal("1;2;3;", Rows(shop, "SELECT ID FROM Items WHERE NOT EXISTS (SELECT * FROM N WHERE K = 9) ORDER BY ID"));
				Assert.Equal("", Rows(shop, "SELECT ID FROM Items WHERE NOT EXISTS (SELECT * FROM N WHERE K = 1)"));
				// N holds K = 1, so NOT EXISTS is false for every row and the delete removes 0
				// rows.
				Assert.Equal(0, Execute(shop, "DELETE FROM Items WHERE NOT EXISTS (SELECT * FROM N WHERE K = 1)"));
				Assert.Equal("", Rows(shop, "SELECT ID FROM Items WHERE NOT TRUE"));
				Execute(shop, "CREATE TABLE B (K INTEGER, F BOOLEAN)");
				Execute(shop, "INSERT INTO B VALUES (1, TRUE), (2, FALSE)");
				// Only row 2 has F false; the AND puts NOT F inside a larger condition.
				Assert.Equal("2;", Rows(shop, "SELECT K FROM B WHERE K > 0 AND NOT F"));
			}
		}

		[Fact]
		public void CountOrMaxUnderANotConditionTakesOnlyTheMatchingRows()
		{
			using (EDBConnection shop = OpenShop())
			{
				Assert.Equal("2;", Rows(shop, "SELECT COUNT(*) FROM Items WHERE NOT (ID = 2)"));
				// Of Apple, Pear and Plum only Apple does not match 'P%'.
				Assert.Equal("1;", Rows(shop, "SELECT COUNT(*) FROM Items WHERE NOT (Name LIKE 'P%')"));
				// NOT (ID = 3) keeps IDs 1 and 2, so MAX gives 2.
				Assert.Equal("2;", Rows(shop, "SELECT MAX(ID) FROM Items WHERE NOT (ID = 3)"));
			}
		}
	}
}
