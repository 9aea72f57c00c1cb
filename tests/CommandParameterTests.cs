/*
 * Runs EDBCommand parameter handling against the shop database, whose Items table has Apple at ID
 * 1. Changing CommandText rebuilds the parameter list from the new text. Calling Cancel while idle
 * leaves the next run alone. Several .NET value types are written into differently typed columns.
 * Cloning copies parameter settings but not values. A function called as a stored procedure hands
 * back its result in a ReturnValue parameter.
 */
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
					// Parameters["ID"] is read without any Add, so the collection has already been
					// filled from the :ID name in the command text.
					command.Parameters["ID"].Value = 1;
					Assert.Equal("Apple", command.ExecuteScalar());
					// Assigning new text must drop ID and keep only MinPrice; a leftover ID would
					// make Count 2 and fail the next line.
					command.CommandText = "SELECT COUNT(*) FROM Items WHERE Price > :MinPrice";
					Assert.Equal(1, command.Parameters.Count);
					// Decimal 2m is compared with Price; exactly one item in the shop data is
					// priced above it, so the scalar is 1.
					command.Parameters["MinPrice"].Value = 2m;
					Assert.Equal(1, Convert.ToInt32(command.ExecuteScalar()));
				}
				// The command builder keeps the parameters it adds before it assigns the text.
				EDBDataAdapter adapter = new EDBDataAdapter("SELECT ID, Name FROM Items", shop);
				// The builder is not kept in a variable: constructing it attaches it to the
				// adapter, and the adapter then gets its update command from the builder during
				// Update.
				new EDBCommandBuilder(adapter);
				DataTable table = new DataTable();
				adapter.Fill(table);
				// The check below reads ID 1, so the first row that Fill returns must be ID 1.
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
				// progress counts the OnProgress callbacks raised while VERIFY runs.
				command.OnProgress += (sender, e) => progress++;
				// Cancel comes while nothing is running; if it stayed pending, the next
				// ExecuteNonQuery would stop early and the count could stay at zero.
				command.Cancel();
				command.ExecuteNonQuery();
				Assert.True(progress > 0);
			}
		}

		[Fact]
		public void IntervalTimeSpanSingleAndByteParametersAreStored()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE V (ID INTEGER, DT INTERVAL DAY TO MSECOND, T TIME, F FLOAT, S SMALLINT)");
				// The three arrays are parallel, and entry i is inserted as row ID i+1. S appears
				// twice so that both a byte and a ushort go into the SMALLINT column.
				string[] columns = { "DT", "T", "F", "S", "S" };
				object[] values = { 90061001L, new TimeSpan(10, 30, 0), 1.5f, (byte)7, (ushort)8 };
				DbType[] types = { DbType.Int64, DbType.Time, DbType.Single, DbType.Byte, DbType.UInt16 };
				for (int i = 0; i < columns.Length; i++)
					using (EDBCommand insert = new EDBCommand("INSERT INTO V (ID, " + columns[i] + ") VALUES (" + (i + 1) + ", :P)", shop))
					{
						// DbType is assigned before Value, so the type used is the one from the
						// types array and not the value's own .NET type.
						insert.Parameters["P"].DbType = types[i];
						insert.Parameters["P"].Value = values[i];
						Assert.Equal(1, insert.ExecuteNonQuery());
					}
				using (EDBCommand select = new EDBCommand("SELECT DT, T, F, S FROM V ORDER BY ID", shop))
				using (EDBDataReader reader = (EDBDataReader)select.ExecuteReader())
				{
					Assert.True(reader.Read());
					Assert.Equal(90061001L, reader.GetValue(0));
					Assert.True(reader.Read());
					Assert.Equal(new TimeSpan(10, 30, 0), reader.GetTimeSpan(1));
					Assert.True(reader.Read());
					// 1.5 is exact in single precision, so the FLOAT read back as a double equals
					// 1.5 with no rounding.
					Assert.Equal(1.5, reader.GetValue(2));
					Assert.True(reader.Read());
					// Both the byte 7 and the ushort 8 come back as short from SMALLINT.
					Assert.Equal((short)7, reader.GetValue(3));
					Assert.True(reader.Read());
					// Rows 4 and 5 fill only S, so each is checked through column index 3.
					Assert.Equal((short)8, reader.GetValue(3));
				}
			}
		}

		[Fact]
		public void ParameterCloneKeepsNullMappingAndAssignedType()
		{
			// The command has no connection, yet its parameter is still taken from the text.
			using (EDBCommand command = new EDBCommand("SELECT Name FROM Items WHERE ID = :ID"))
			{
				command.Parameters["ID"].SourceColumnNullMapping = true;
				command.Parameters["ID"].DbType = DbType.Decimal;
				// The parameter is taken from a clone of the whole command. Setting Value to an
				// int must leave both the null mapping and the Decimal type that were set earlier.
				EDBParameter clone = (EDBParameter)((EDBCommand)command.Clone()).Parameters["ID"];
				clone.Value = 5;
				Assert.True(clone.SourceColumnNullMapping);
				Assert.Equal(DbType.Decimal, clone.DbType);
				command.Parameters["ID"].Value = 1;
				((EDBParameter)((ICloneable)command.Parameters["ID"]).Clone()).Value = 2;
				Assert.Equal(1, command.Parameters["ID"].Value);
			}
			// A DbType given to a constructor is kept when a value of another type is set later.
			using (EDBConnection shop = OpenShop())
			using (EDBCommand insert = new EDBCommand("INSERT INTO Items (ID, Name, Price) VALUES (4, :Name, :Price)", shop))
			{
				// Indexes 0 and 1 follow the order of :Name and :Price in the text; the parameters
				// found there are replaced by ones built with an explicit DbType.
				insert.Parameters[0] = new EDBParameter("Name", DbType.String);
				insert.Parameters[1] = new EDBParameter("Price", DbType.Decimal, "Price");
				// The int 5 goes into a String parameter and the float 2.5 into a Decimal one. The
				// row holds "5" and 2.5.
				insert.Parameters[0].Value = 5;
				insert.Parameters[1].Value = 2.5f;
				Assert.Equal(DbType.String, insert.Parameters[0].DbType);
				Assert.Equal(1, insert.ExecuteNonQuery());
				Assert.Equal("5,2.5;", Rows(shop, "SELECT Name, Price FROM Items WHERE ID = 4"));
			}
		}

		[Fact]
		public void FunctionResultComesBackInAReturnValueParameter()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE FUNCTION Twice (IN X INTEGER) RETURNS INTEGER BEGIN RETURN X * 2; END");
				using (EDBCommand command = new EDBCommand("Twice", shop))
				{
					// With StoredProcedure, the text "Twice" names the function. Prepare is called
					// before Parameters["X"] is used.
					command.CommandType = CommandType.StoredProcedure;
					command.Prepare();
					command.Parameters["X"].Value = 3;
					command.ExecuteNonQuery();
					EDBParameter result = null;
					// The result parameter is found by its direction, not its name. If several
					// matched, the last one would be kept.
					foreach (EDBParameter parameter in command.Parameters)
						if (parameter.Direction == ParameterDirection.ReturnValue)
							result = parameter;
					Assert.NotNull(result);
					// X is 3, and the function returns X * 2, which is 6.
					Assert.Equal(6, Convert.ToInt32(result.Value));
				}
			}
		}
	}
}
