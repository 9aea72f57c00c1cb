/*
 * Checks that a subquery built with UNION, EXCEPT or INTERSECT works under IN, EXISTS and NOT
 * EXISTS and as a select-list value. The expected strings assume Items holds IDs 1, 2 and 3. A
 * scalar subquery returning more than one row must fail with error 1011. The work runs in a task
 * so that a hang ends in a failed wait.
 */
using System.Threading.Tasks;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>A subquery with UNION, EXCEPT or INTERSECT under IN, EXISTS, NOT EXISTS or in the select list.</summary>
	public partial class LocalConnectionTests
	{
		[Fact]
		public void SubqueryWithASetOperationUnderInExistsOrInTheSelectList()
		{
			Task task = Task.Run(() =>
			{
				using (EDBConnection shop = OpenShop())
				{
					const string union = "SELECT ID FROM Items WHERE ID = 1 UNION SELECT ID FROM Items WHERE ID = 3";
					Assert.Equal("1;3;", Rows(shop, "SELECT ID FROM Items WHERE ID IN (" + union + ") ORDER BY ID"));
					// The subquery does not depend on the outer row and yields rows, so EXISTS is
					// true for every row and all three IDs come back.
					Assert.Equal("1;2;3;", Rows(shop, "SELECT ID FROM Items WHERE EXISTS (" + union + ") ORDER BY ID"));
					// For the same reason NOT EXISTS is false for every row, giving the empty
					// string.
					Assert.Equal("", Rows(shop, "SELECT ID FROM Items WHERE NOT EXISTS (" + union + ")"));
					// All IDs {1,2,3} minus those other than 2, which are {1,3}, leaves {2}.
					Assert.Equal("2;", Rows(shop, "SELECT ID FROM Items WHERE ID IN (SELECT ID FROM Items EXCEPT SELECT ID FROM Items WHERE ID <> 2)"));
					// IDs above 1 are {2,3}; IDs below 4 are {1,2,3}; their intersection is {2,3}.
					Assert.Equal("2;3;", Rows(shop, "SELECT ID FROM Items WHERE ID IN (SELECT ID FROM Items WHERE ID > 1 INTERSECT SELECT ID FROM Items WHERE ID < 4) ORDER BY ID"));
					// The union yields two rows (1 and 3), too many for a value in the select
					// list, hence 1011.
					Assert.Equal(1011, Assert.Throws<EDBException>(() => Rows(shop, "SELECT ID, (" + union + ") FROM Items")).ErrorCode);
					// {1,2,3} minus {2,3} leaves the single row 1, so the scalar is allowed and
					// every row gets 1.
					Assert.Equal("1,1;2,1;3,1;", Rows(shop, "SELECT ID, (SELECT ID FROM Items EXCEPT SELECT ID FROM Items WHERE ID > 1) FROM Items ORDER BY ID"));
					// Correlated in its first query, the subquery runs again for each row.
					Assert.Equal("1,Apple;2,Pear;3,Plum;", Rows(shop, "SELECT ID, (SELECT Name FROM Items WHERE ID = I.ID UNION SELECT Name FROM Items WHERE ID = 0) FROM Items I ORDER BY ID"));
				}
			});
			// Wait returns false after 60 seconds, failing the test; an assertion failing inside
			// the task surfaces here as an exception from Wait.
			Assert.True(task.Wait(60000));
		}
	}
}
