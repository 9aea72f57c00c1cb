using System;
using System.Data;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void NewCommandTextTakesOnlyItsOwnParameters()
		{
			using (EDBConnection shop = OpenShop())
			{
				using (EDBCommand command = new EDBCommand("SELECT Name FROM Items WHERE ID = :ID", shop))
				{
					command.Parameters["ID"].Value = 1;
					Assert.Equal("Apple", command.ExecuteScalar());
					command.CommandText = "SELECT COUNT(*) FROM Items WHERE Price > :MinPrice";
					Assert.Equal(1, command.Parameters.Count);
					command.Parameters["MinPrice"].Value = 2m;
					Assert.Equal(1, Convert.ToInt32(command.ExecuteScalar()));
				}
				// The command builder keeps the parameters it adds before it assigns the text.
				EDBDataAdapter adapter = new EDBDataAdapter("SELECT ID, Name FROM Items", shop);
				new EDBCommandBuilder(adapter);
				DataTable table = new DataTable();
				adapter.Fill(table);
				table.Rows[0]["Name"] = "Changed";
				adapter.Update(table);
				Assert.Equal("Changed;", Rows(shop, "SELECT Name FROM Items WHERE ID = 1"));
			}
		}

		[Fact]
		public void CancelOfAnIdleCommandDoesNotStopItsNextRun()
		{
			using (EDBConnection shop = OpenShop())
			using (EDBCommand command = new EDBCommand("VERIFY TABLE Items", shop))
			{
				int progress = 0;
				command.OnProgress += (sender, e) => progress++;
				command.Cancel();
				command.ExecuteNonQuery();
				Assert.True(progress > 0);
			}
		}
	}
}
