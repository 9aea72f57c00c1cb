/*
 * Checks the key, identity, default and expression details in a TableDirect schema table, and that
 * an adapter with a command builder inserts a row where only U is given.
 */
using System;
using System.Data;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		static DataTable TableDirectSchema(EDBConnection connection, string table)
		{
			using (EDBCommand command = new EDBCommand(table, connection))
			{
				// TableDirect takes a table name as the command text; KeyInfo asks for key and
				// column details.
				command.CommandType = CommandType.TableDirect;
				using (EDBDataReader reader = (EDBDataReader)command.ExecuteReader(CommandBehavior.KeyInfo))
					return reader.GetSchemaTable();
			}
		}

		[Fact]
		public void SchemaTableReportsIdentityDefaultGeneratedAndComputedColumns()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE K (ID INTEGER GENERATED ALWAYS AS IDENTITY, DF INTEGER DEFAULT 7, U INTEGER, G INTEGER GENERATED ALWAYS AS (U * 2), CONSTRAINT PKK PRIMARY KEY (ID))");
				Execute(shop, "CREATE TABLE KC (U INTEGER, C INTEGER COMPUTED ALWAYS AS (U + 1))");
				DataTable k = TableDirectSchema(shop, "K");
				// Rows follow the table's columns: 0 is ID, 1 DF, 2 U, 3 G.
				Assert.True((bool)k.Rows[0][System.Data.Common.SchemaTableOptionalColumn.IsAutoIncrement]);
				Assert.Equal(0, k.Rows[0][System.Data.Common.SchemaTableOptionalColumn.AutoIncrementSeed]);
				Assert.Equal(1, k.Rows[0][System.Data.Common.SchemaTableOptionalColumn.AutoIncrementStep]);
				Assert.Equal("7", k.Rows[1][System.Data.Common.SchemaTableOptionalColumn.DefaultValue]);
				Assert.Equal("(U * 2)", k.Rows[3][System.Data.Common.SchemaTableOptionalColumn.Expression]);
				// In KC, row 1 is C, its expression given with parentheses.
				Assert.Equal("(U + 1)", TableDirectSchema(shop, "KC").Rows[1][System.Data.Common.SchemaTableOptionalColumn.Expression]);
			}
		}

		[Fact]
		public void AdapterWithKeyInsertsARowIntoATableWithIdentityDefaultAndGeneratedColumns()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE K (ID INTEGER GENERATED ALWAYS AS IDENTITY, DF INTEGER DEFAULT 7, U INTEGER, G INTEGER GENERATED ALWAYS AS (U * 2), CONSTRAINT PKK PRIMARY KEY (ID))");
				EDBDataAdapter adapter = new EDBDataAdapter("SELECT * FROM K", shop);
				adapter.SelectCommand.RequestSensitive = true;
				// AddWithKey makes Fill load the key and column details as well as the rows.
				adapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;
				// The builder is not stored; made with the adapter, it supplies the INSERT that
				// Update runs.
				new EDBCommandBuilder(adapter);
				DataTable table = new DataTable();
				adapter.Fill(table);
				DataRow row = table.NewRow();
				row["U"] = 5;
				table.Rows.Add(row);
				Assert.Equal(1, adapter.Update(table));
				// Only U was set: ID 1 comes from the identity, DF 7 from the default, and G = 5 *
				// 2 = 10.
				Assert.Equal("1,7,5,10;", Rows(shop, "SELECT * FROM K"));
			}
		}
	}
}
