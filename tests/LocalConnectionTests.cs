/*
 * Holds the shared setup and helpers of LocalConnectionTests together with its basic tests. Each
 * test instance gets a new temporary config folder, made in the constructor and deleted with
 * everything in it by Dispose. OpenShop logs in as Administrator, creates Shop, reopens on it and
 * fills Items. Execute and Rows run SQL on a connection, and Rows renders each row as
 * comma-separated values ending in ;, with null for database nulls.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>A local engine in a new folder, opened through EDBConnection as a user opens it.</summary>
	public partial class LocalConnectionTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, and the new GUID keeps their folders apart.
		/// </summary>
		readonly string folder = Path.Combine(Path.GetTempPath(), "edb-test-" + Guid.NewGuid().ToString("N"));

		public LocalConnectionTests()
		{
			Directory.CreateDirectory(folder);
		}

		public void Dispose()
		{
			// The recursive delete also removes every database a test created inside the folder.
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// OpenShop and most tests log in with the default password; another value makes Open fail,
		/// as a test below checks.
		/// </summary>
		string Config(string password = "EDBDefault")
		{
			return "TYPE=Local;CONFIGPATH=" + folder + ";UID=Administrator;PWD=" + password;
		}

		/// <summary>Creates the database Shop with the table Items holding three rows, and opens it.</summary>
		EDBConnection OpenShop()
		{
			// This first connection has no DATABASE key and serves only to run CREATE DATABASE; it
			// is closed before Shop is opened.
			using (EDBConnection connection = new EDBConnection(Config()))
			{
				connection.Open();
				Execute(connection, "CREATE DATABASE Shop PATH '" + Path.Combine(folder, "Shop") + "'");
			}
			EDBConnection shop = new EDBConnection(Config() + ";DATABASE=Shop");
			shop.Open();
			Execute(shop, "CREATE TABLE Items (ID INTEGER, Name VARCHAR(40), Price DECIMAL(10,2), CONSTRAINT PK PRIMARY KEY (ID))");
			using (EDBCommand insert = new EDBCommand("INSERT INTO Items VALUES (:ID, :Name, :Price)", shop))
			{
				string[] names = { "Apple", "Pear", "Plum" };
				for (int i = 0; i < names.Length; i++)
				{
					insert.Parameters["ID"].Value = i + 1;
					insert.Parameters["Name"].Value = names[i];
					// Prices are 0.5, 1.5 and 2.5 for IDs 1, 2 and 3.
					insert.Parameters["Price"].Value = 0.5m + i;
					Assert.Equal(1, insert.ExecuteNonQuery());
				}
			}
			// The caller owns the open connection and disposes it.
			return shop;
		}

		static int Execute(EDBConnection connection, string sql)
		{
			using (EDBCommand command = new EDBCommand(sql, connection))
				return command.ExecuteNonQuery();
		}

		static string Rows(EDBConnection connection, string sql)
		{
			using (EDBCommand command = new EDBCommand(sql, connection))
			using (IDataReader reader = command.ExecuteReader())
			{
				string result = "";
				while (reader.Read())
				{
					for (int i = 0; i < reader.FieldCount; i++)
						result += (i == 0 ? "" : ",") + (reader.IsDBNull(i) ? "null" : Convert.ToString(reader.GetValue(i), System.Globalization.CultureInfo.InvariantCulture));
					result += ";";
				}
				return result;
			}
		}

		[Fact]
		public void CreatesDatabaseInsertsWithParametersAndReadsBackAfterReopening()
		{
			using (EDBConnection shop = OpenShop())
			{
				using (EDBCommand select = new EDBCommand("SELECT ID, Name, Price FROM Items ORDER BY ID", shop))
				using (EDBDataReader reader = (EDBDataReader)select.ExecuteReader())
				{
					Assert.Equal(typeof(int), reader.GetFieldType(0));
					Assert.Equal(typeof(string), reader.GetFieldType(1));
					Assert.Equal(typeof(decimal), reader.GetFieldType(2));
					Assert.True(reader.Read());
					Assert.Equal(1, reader.GetInt32(0));
					Assert.Equal("Apple", reader.GetString(1));
					Assert.Equal(0.5m, reader.GetDecimal(2));
				}
				// Closing first and then reading through a new connection shows the rows outlast
				// the connection that wrote them.
				shop.Close();
				Assert.Equal(ConnectionState.Closed, shop.State);
			}
			using (EDBConnection again = new EDBConnection(Config() + ";DATABASE=Shop"))
			{
				again.Open();
				Assert.Equal("1,Apple,0.5;2,Pear,1.5;3,Plum,2.5;", Rows(again, "SELECT ID, Name, Price FROM Items ORDER BY ID"));
			}
		}

		[Fact]
		public void FailedOpenIsAnEDBExceptionAndLeavesTheConnectionReusable()
		{
			using (EDBConnection connection = new EDBConnection(Config("wrong")))
			{
				// A wrong password makes Open throw with ErrorCode 501, and State stays Closed.
				Assert.Equal(501, Assert.Throws<EDBException>(() => connection.Open()).ErrorCode);
				Assert.Equal(ConnectionState.Closed, connection.State);
				// A missing database fails too, and the same object still opens afterwards with a
				// good string.
				connection.ConnectionString = Config() + ";DATABASE=Nowhere";
				Assert.Throws<EDBException>(() => connection.Open());
				connection.ConnectionString = Config();
				connection.Open();
				Assert.Equal(ConnectionState.Open, connection.State);
			}
		}

		[Fact]
		public void SyntaxErrorIsAnEDBExceptionWithTheEngineMessage()
		{
			using (EDBConnection shop = OpenShop())
			{
				EDBException error = Assert.Throws<EDBException>(() => Execute(shop, "SELECT ID FROMM Items"));
				Assert.Equal(700, error.ErrorCode);
				Assert.Equal(1, error.ErrorLine);
				// Column 17 is where Items starts in the text, just after FROMM.
				Assert.Equal(17, error.ErrorColumn);
				Assert.Contains("found Items", error.Message);
				// The connection stays usable after the error.
				Assert.Equal("3;", Rows(shop, "SELECT COUNT(*) AS N FROM Items"));
			}
		}
	
		[Fact]
		public void QueriesFilterSortAndAggregate()
		{
			using (EDBConnection shop = OpenShop())
			{
				// Item 4 has a null Name, so IS NULL finds it and LIKE 'P%' skips it. Its Price of
				// 9 brings the sum to 0.5 + 1.5 + 2.5 + 9 = 13.5.
				Execute(shop, "INSERT INTO Items VALUES (4, NULL, 9)");
				// A colon inside a string literal does not start a parameter.
				using (EDBCommand insert = new EDBCommand("INSERT INTO Items VALUES (:ID, 'Fig:dried', 1)", shop))
				{
					Assert.Equal(1, insert.Parameters.Count);
					insert.Parameters["ID"].Value = 5;
					insert.ExecuteNonQuery();
				}
				Execute(shop, "DELETE FROM Items WHERE Name = 'Fig:dried'");
				using (EDBCommand select = new EDBCommand("SELECT Name FROM Items WHERE ID = :ID", shop))
				{
					select.Parameters["ID"].Value = 2;
					Assert.Equal("Pear", select.ExecuteScalar());
				}
				Assert.Equal("4;3;2;1;", Rows(shop, "SELECT ID FROM Items ORDER BY ID DESC"));
				Assert.Equal("4;", Rows(shop, "SELECT ID FROM Items WHERE Name IS NULL"));
				Assert.Equal("2;3;", Rows(shop, "SELECT ID FROM Items WHERE Name LIKE 'P%' ORDER BY ID"));
				Assert.Equal("4,13.5;", Rows(shop, "SELECT COUNT(*), SUM(Price) FROM Items"));
				Execute(shop, "CREATE INDEX ByName ON Items (Name)");
				Assert.Equal("3;", Rows(shop, "SELECT ID FROM Items WHERE Name = 'Plum'"));
			}
		}

		[Fact]
		public void UpdateAndDeleteChangeOnlyTheMatchingRows()
		{
			using (EDBConnection shop = OpenShop())
			{
				// ID > 1 matches items 2 and 3, so 1.5 becomes 3 and 2.5 becomes 5, while item 1
				// keeps 0.5.
				Assert.Equal(2, Execute(shop, "UPDATE Items SET Price = Price * 2 WHERE ID > 1"));
				Assert.Equal("1,0.5;2,3;3,5;", Rows(shop, "SELECT ID, Price FROM Items ORDER BY ID"));
				Assert.Equal(3, Execute(shop, "DELETE FROM Items"));
				Assert.Equal("0;", Rows(shop, "SELECT COUNT(*) FROM Items"));
			}
		}

		[Fact]
		public void DuplicatePrimaryKeyIsRejected()
		{
			using (EDBConnection shop = OpenShop())
			{
				EDBException error = Assert.Throws<EDBException>(() => Execute(shop, "INSERT INTO Items VALUES (2, 'Fig', 1)"));
				// The message names the constraint PK, and the rejected insert adds no row.
				Assert.Contains("PK", error.Message);
				Assert.Equal("3;", Rows(shop, "SELECT COUNT(*) FROM Items"));
			}
		}

		[Fact]
		public void DatesAndNullsRoundTripThroughParameters()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE Events (ID INTEGER, At TIMESTAMP, Day DATE)");
				using (EDBCommand insert = new EDBCommand("INSERT INTO Events VALUES (:ID, :At, :Day)", shop))
				{
					insert.Parameters["ID"].Value = 1;
					// A leap-day timestamp must read back unchanged to the second.
					insert.Parameters["At"].Value = new DateTime(2024, 2, 29, 13, 45, 30);
					insert.Parameters["Day"].Value = DBNull.Value;
					insert.ExecuteNonQuery();
				}
				using (EDBCommand select = new EDBCommand("SELECT At, Day FROM Events", shop))
				using (IDataReader reader = select.ExecuteReader())
				{
					Assert.True(reader.Read());
					Assert.Equal(new DateTime(2024, 2, 29, 13, 45, 30), reader.GetDateTime(0));
					Assert.True(reader.IsDBNull(1));
				}
			}
		}

		[Fact]
		public void RevokedPrivilegeRefusesTheTable()
		{
			using (EDBConnection shop = OpenShop())
			{
				// Users are created in the Configuration database, so the connection switches
				// there and then back to Shop.
				shop.ChangeDatabase("Configuration");
				Execute(shop, "CREATE USER \"Bob\" PASSWORD 'secret'");
				shop.ChangeDatabase("Shop");
				// With SELECT taken from PUBLIC, Bob has no grant of his own to read Items.
				Execute(shop, "REVOKE SELECT ON TABLE Items FROM PUBLIC");
			}
			string bob = "TYPE=Local;CONFIGPATH=" + folder + ";UID=Bob;PWD=secret;DATABASE=Shop";
			using (EDBConnection connection = new EDBConnection(bob))
			{
				connection.Open();
				Assert.Throws<EDBException>(() => Rows(connection, "SELECT COUNT(*) FROM Items"));
			}
			using (EDBConnection admin = new EDBConnection(Config() + ";DATABASE=Shop"))
			{
				admin.Open();
				// The grant uses Bob's quoted name, and his new connection then counts all three
				// rows.
				Execute(admin, "GRANT SELECT ON TABLE Items TO \"Bob\"");
			}
			using (EDBConnection connection = new EDBConnection(bob))
			{
				connection.Open();
				Assert.Equal("3;", Rows(connection, "SELECT COUNT(*) FROM Items"));
			}
		}

		[Fact]
		public void AWrappedLogReturnsAllItsEvents()
		{
			// A 262144-byte log holds 255 events of 1024 bytes; the 300 errors wrap it.
			using (EDBConnection connection = new EDBConnection(Config() + ";MAXLOGSIZE=262144"))
			{
				connection.Open();
				for (int i = 0; i < 300; i++)
					Assert.Throws<EDBException>(() => Execute(connection, "SELECT * FROM Missing"));
				// The count must reach the log's full capacity after wrapping, so events both
				// before and after the wrap point are read.
				Assert.Equal("255;", Rows(connection, "SELECT COUNT(*) FROM LogEvents"));
			}
		}
	}
}
