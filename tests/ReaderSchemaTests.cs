using System;
using System.Data;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void SchemaTableCarriesRequiredAndAliasSoFillSchemaFindsTheKey()
		{
			using (EDBConnection shop = OpenShop())
			{
				using (EDBCommand select = new EDBCommand("SELECT ID AS Ident, Name FROM Items", shop))
				using (EDBDataReader reader = (EDBDataReader)select.ExecuteReader())
				{
					DataTable schema = reader.GetSchemaTable();
					Assert.False((bool)schema.Rows[0][System.Data.Common.SchemaTableColumn.AllowDBNull]);
					Assert.True((bool)schema.Rows[0][System.Data.Common.SchemaTableColumn.IsAliased]);
					Assert.True((bool)schema.Rows[1][System.Data.Common.SchemaTableColumn.AllowDBNull]);
					Assert.False((bool)schema.Rows[1][System.Data.Common.SchemaTableColumn.IsAliased]);
				}
				DataTable items = new DataTable();
				new EDBDataAdapter("SELECT * FROM Items", shop).FillSchema(items, SchemaType.Source);
				Assert.Equal(new[] { "ID" }, Array.ConvertAll(items.PrimaryKey, c => c.ColumnName));
			}
		}
	}
}
