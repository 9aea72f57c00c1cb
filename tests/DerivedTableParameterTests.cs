/*
 * Checks that a derived table filtered by :P returns new rows each time P changes, both prepared
 * and unprepared. The cases are a plain select, a COUNT and a join.
 */
using System.Threading.Tasks;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		/// <summary>Runs one command three times with P = 1.0, 2.0, 0.1, prepared or not, and gives the rows of each run.</summary>
		static string DerivedTableRowsForEachPrice(EDBConnection shop, string sql, bool prepare)
		{
			using (EDBCommand select = new EDBCommand(sql, shop))
			{
				// Prepare runs before any value is set, so all three runs must bind P into the
				// prepared command.
				if (prepare)
					select.Prepare();
				string result = "";
				foreach (decimal price in new[] { 1.0m, 2.0m, 0.1m })
				{
					select.Parameters["P"].Value = price;
					result += Rows(select);
					// Each run's rows end with |, so three runs give three parts.
					result += "|";
				}
				return result;
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void DerivedTableWithAParameterInItsWhereReturnsTheRowsOfEachValue(bool prepare)
		{
			Task task = Task.Run(() =>
			{
				using (EDBConnection shop = OpenShop())
				{
					// Prices are 0.5, 1.5 and 2.5. Above 1.0 are items 2 and 3, above 2.0 only
					// item 3, and above 0.1 all three.
					Assert.Equal("2;3;|3;|1;2;3;|", DerivedTableRowsForEachPrice(shop, "SELECT D.ID FROM (SELECT ID FROM Items WHERE Price > :P) AS D", prepare));
					Assert.Equal("2;|1;|3;|", DerivedTableRowsForEachPrice(shop, "SELECT COUNT(*) FROM (SELECT ID FROM Items WHERE Price > :P) AS D", prepare));
					Assert.Equal("2;3;|3;|1;2;3;|", DerivedTableRowsForEachPrice(shop, "SELECT I.ID FROM Items I INNER JOIN (SELECT ID FROM Items WHERE Price > :P) AS D ON D.ID = I.ID", prepare));
				}
			});
			Assert.True(task.Wait(60000));
		}
	}
}
