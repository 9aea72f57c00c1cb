/*
 * Checks that one EDBCommand gives fresh results each time it runs again. The cases are a changed
 * parameter, a call to Prepare, an update from another command seen by a sensitive reader, and a
 * RANGE end that changes. Each test opens Shop through OpenShop, whose Items rows are 1 Apple, 2
 * Pear and 3 Plum.
 */
using System.Data;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void SelectRunAgainWithANewParameterValueReturnsTheNewRows()
		{
			using (EDBConnection shop = OpenShop())
			using (EDBCommand select = new EDBCommand("SELECT Name FROM Items WHERE ID = :ID", shop))
			{
				select.Parameters["ID"].Value = 1;
				Assert.Equal("Apple", select.ExecuteScalar());
				select.Parameters["ID"].Value = 2;
				Assert.Equal("Pear", select.ExecuteScalar());
				// Prepare comes between runs, so the value set next has to reach the prepared
				// statement as well.
				select.Prepare();
				select.Parameters["ID"].Value = 3;
				Assert.Equal("Plum", select.ExecuteScalar());
				select.Parameters["ID"].Value = 1;
				// The same command now runs through ExecuteReader instead of ExecuteScalar, with
				// the first value back in place.
				using (IDataReader reader = select.ExecuteReader())
				{
					Assert.True(reader.Read());
					Assert.Equal("Apple", reader.GetString(0));
				}
			}
		}

		[Fact]
		public void SensitiveSelectShowsAnotherCommandsUpdateAfterRefresh()
		{
			using (EDBConnection shop = OpenShop())
			using (EDBCommand select = new EDBCommand("SELECT * FROM Items", shop))
			{
				select.RequestSensitive = true;
				using (EDBDataReader reader = (EDBDataReader)select.ExecuteReader())
				{
					// The asserts below hold only for a sensitive result, so the request has to
					// have been granted.
					Assert.True(select.Sensitive);
					// The update goes through a second command on the same connection while this
					// reader is still open.
					Execute(shop, "UPDATE Items SET Name = 'Changed' WHERE ID = 1");
					// Refresh must return true before the first row shows the new Name, which is
					// column 1 because SELECT * puts Name second.
					Assert.True(reader.Refresh());
					Assert.True(reader.Read());
					Assert.Equal("Changed", reader.GetString(1));
				}
			}
		}

		[Fact]
		public void SelectWithARangeEndRunAgainAfterAnOpenRangeReturnsEachRowOnce()
		{
			using (EDBConnection shop = OpenShop())
			using (EDBCommand select = new EDBCommand("SELECT ID FROM Items RANGE 1 TO :Last", shop))
			{
				// run sets Last, reads every ID and joins them as text such as "1;2;".
				System.Func<int, string> run = last =>
				{
					select.Parameters["Last"].Value = last;
					string ids = "";
					using (IDataReader reader = select.ExecuteReader())
						while (reader.Read())
							ids += reader.GetInt32(0) + ";";
					return ids;
				};
				// A Last of -1 gives all three rows. Then 2 cuts the result to 1;2;, and 5, past
				// the last row, gives all three again instead of keeping the earlier end.
				Assert.Equal("1;2;3;", run(-1));
				Assert.Equal("1;2;", run(2));
				Assert.Equal("1;2;3;", run(5));
			}
		}
	}
}
