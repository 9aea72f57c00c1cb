/*
 * Checks that GUID keys made by CURRENT_GUID survive a DataTable round trip. An adapter update
 * finds Ann's row by its key, and a Guid read back matches when passed as a parameter.
 */
using System;
using System.Data;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void GuidMadeByTheEngineMatchesAGuidParameter()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE Cust (ID GUID DEFAULT CURRENT_GUID NOT NULL, Name VARCHAR(20), CONSTRAINT PKC PRIMARY KEY (ID))");
				Execute(shop, "INSERT INTO Cust (Name) VALUES ('Ann')");
				Execute(shop, "INSERT INTO Cust (Name) VALUES ('Bob')");
				EDBDataAdapter adapter = new EDBDataAdapter("SELECT ID, Name FROM Cust", shop);
				// The builder is created for its effect on adapter, which gives Update below the
				// commands it needs.
				new EDBCommandBuilder(adapter);
				DataTable table = new DataTable();
				adapter.Fill(table);
				table.Select("Name = 'Ann'")[0]["Name"] = "Anne";
				// Only Ann's row changed, so exactly one row is updated.
				Assert.Equal(1, adapter.Update(table));
				Assert.Equal("Anne;Bob;", Rows(shop, "SELECT Name FROM Cust ORDER BY Name"));
				using (EDBCommand select = new EDBCommand("SELECT Name FROM Cust WHERE ID = :ID", shop))
				{
					select.Parameters["ID"].Value = (Guid)table.Select("Name = 'Bob'")[0]["ID"];
					Assert.Equal("Bob;", Rows(select));
				}
			}
		}
	}
}
