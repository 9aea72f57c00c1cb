/*
 * Checks the reader's schema table, the adapter's key found from it, the field types of INTERVAL
 * and BYTE columns, and the GetSchema filter and scale values.
 */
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
					// Row 0 is ID, read as Ident: it disallows null and is aliased, while Name is
					// neither.
					Assert.False((bool)schema.Rows[0][System.Data.Common.SchemaTableColumn.AllowDBNull]);
					Assert.True((bool)schema.Rows[0][System.Data.Common.SchemaTableColumn.IsAliased]);
					Assert.True((bool)schema.Rows[1][System.Data.Common.SchemaTableColumn.AllowDBNull]);
					Assert.False((bool)schema.Rows[1][System.Data.Common.SchemaTableColumn.IsAliased]);
				}
				DataTable items = new DataTable();
				// FillSchema builds the columns and PrimaryKey of items without loading rows.
				new EDBDataAdapter("SELECT * FROM Items", shop).FillSchema(items, SchemaType.Source);
				Assert.Equal(new[] { "ID" }, Array.ConvertAll(items.PrimaryKey, c => c.ColumnName));
			}
		}

		[Fact]
		public void IntervalAndByteColumnsReadAsTheirFieldTypes()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE V (DT INTERVAL DAY TO MSECOND, YM INTERVAL YEAR TO MONTH, B BYTE(4))");
				Execute(shop, "INSERT INTO V VALUES (INTERVAL '1 01:01:01.001' DAY TO MSECOND, INTERVAL '2-03' YEAR TO MONTH, X'01020304')");
				using (EDBCommand select = new EDBCommand("SELECT DT, YM, B FROM V", shop))
				using (EDBDataReader reader = (EDBDataReader)select.ExecuteReader())
				{
					Assert.True(reader.Read());
					// 1 day 01:01:01.001 in milliseconds: 86400000 + 3600000 + 60000 + 1000 + 1 =
					// 90061001.
					Assert.Equal(90061001L, reader.GetInt64(0));
					// 2 years and 3 months give 27 months.
					Assert.Equal(27, reader.GetInt32(1));
					Assert.Equal(typeof(byte[]), reader.GetFieldType(2));
					Assert.Equal(new byte[] { 1, 2, 3, 4 }, reader.GetValue(2));
				}
			}
		}

		[Fact]
		public void GetSchemaTakesAFilterWithoutRestrictions()
		{
			using (EDBConnection shop = OpenShop())
			{
				// The restrictions hold a single null, and the filter text alone narrows the rows
				// to Items.
				DataTable tables = shop.GetSchema("Tables", new string[] { null }, "Name = 'Items'");
				Assert.Equal("Items", Assert.Single(tables.Select())["Name"]);
			}
		}

		[Fact]
		public void DataTypesScalesAreNumbers()
		{
			using (EDBConnection shop = OpenShop())
			{
				DataRow decimalRow = shop.GetSchema("DataTypes").Select("TypeName = 'Decimal'")[0];
				// The expected values are short, so the cells must hold Int16: a boxed int 4 does
				// not equal a boxed short 4.
				Assert.Equal((short)4, decimalRow[System.Data.Common.DbMetaDataColumnNames.MaximumScale]);
				Assert.Equal((short)0, decimalRow[System.Data.Common.DbMetaDataColumnNames.MinimumScale]);
			}
		}
	}
}
