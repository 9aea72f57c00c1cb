/*
 * Tests IN and NOT IN over computed subquery columns, the 1011 error for a scalar subquery that
 * returns many rows, and parameters inside subqueries. The parameter test reruns one command with
 * new values, both unprepared and prepared. The local Rows helper reads only the first column of a
 * command's result.
 */
using System.Data;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void InSubqueryOnAComputedColumnComparesItsValues()
		{
			using (EDBConnection shop = OpenShop())
			{
				// ID + 1 gives {2,3,4}, so only outer IDs 2 and 3 match.
				Assert.Equal("2;3;", Rows(shop, "SELECT ID FROM Items WHERE ID IN (SELECT ID + 1 FROM Items)"));
				Assert.Equal("1;", Rows(shop, "SELECT ID FROM Items WHERE ID NOT IN (SELECT ID + 1 FROM Items)"));
				// Name + '' equals Name, so each (ID, Name) pair finds itself and all three rows
				// match.
				Assert.Equal("1;2;3;", Rows(shop, "SELECT ID FROM Items WHERE (ID, Name) IN (SELECT ID, Name + '' FROM Items)"));
			}
		}

		[Fact]
		public void ScalarSubqueryReturningManyRowsGivesError1011()
		{
			using (EDBConnection shop = OpenShop())
			{
				Assert.Equal(1011, Assert.Throws<EDBException>(() => Rows(shop, "SELECT ID, (SELECT Name FROM Items) FROM Items")).ErrorCode);
				// The error also arises when the many-row subquery sits in a WHERE comparison, not
				// only in the select list.
				Assert.Equal(1011, Assert.Throws<EDBException>(() => Rows(shop, "SELECT ID FROM Items WHERE Price > (SELECT Price FROM Items)")).ErrorCode);
			}
		}

		/// <summary>
		/// Appends only column 0 of each row followed by ";", giving "" when there are no rows; the
		/// reader is disposed before returning so the command can run again.
		/// </summary>
		static string Rows(EDBCommand command)
		{
			using (IDataReader reader = command.ExecuteReader())
			{
				string result = "";
				while (reader.Read())
					result += reader.GetValue(0) + ";";
				return result;
			}
		}

		[Fact]
		public void SubqueryWithAParameterRunAgainSeesTheNewValue()
		{
			using (EDBConnection shop = OpenShop())
			{
				// Running every case unprepared and then prepared checks that a changed parameter
				// value is used in both modes.
				foreach (bool prepare in new[] { false, true })
				{
					// With prices 0.5, 1.5 and 2.5, P = 1.0 keeps IDs 2 and 3, P = 2.0 keeps 3,
					// and P = 0.1 keeps all.
					using (EDBCommand select = new EDBCommand("SELECT ID FROM Items WHERE ID IN (SELECT ID FROM Items WHERE Price > :P)", shop))
					{
						if (prepare)
							select.Prepare();
						select.Parameters["P"].Value = 1.0m;
						Assert.Equal("2;3;", Rows(select));
						select.Parameters["P"].Value = 2.0m;
						Assert.Equal("3;", Rows(select));
						select.Parameters["P"].Value = 0.1m;
						Assert.Equal("1;2;3;", Rows(select));
					}
					using (EDBCommand select = new EDBCommand("SELECT ID FROM Items WHERE EXISTS (SELECT ID FROM Items WHERE ID = :P)", shop))
					{
						if (prepare)
							select.Prepare();
						select.Parameters["P"].Value = 1;
						Assert.Equal("1;2;3;", Rows(select));
						// No row has ID 4, so EXISTS is false for every outer row.
						select.Parameters["P"].Value = 4;
						Assert.Equal("", Rows(select));
					}
					// Each item has its own price, so only the row whose ID equals S matches.
					using (EDBCommand select = new EDBCommand("SELECT ID FROM Items WHERE Price = (SELECT Price FROM Items WHERE ID = :S)", shop))
					{
						if (prepare)
							select.Prepare();
						select.Parameters["S"].Value = 1;
						Assert.Equal("1;", Rows(select));
						select.Parameters["S"].Value = 3;
						Assert.Equal("3;", Rows(select));
					}
				}
			}
		}
	}
}
