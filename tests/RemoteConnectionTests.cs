/*
 * Hosts the engine server in the test process and runs a client over TCP against it. The client
 * creates Shop, then covers parameters, rollback, block reads by reader and engine cursor, a
 * remote procedure, a syntax error, a BLOB, schema counts, session rows, and a store copy routed
 * back through the same server. The server is closed in finally, and later connections to that
 * port must then fail. A shared method checks that a failed apply of cached updates can be made
 * again, first remotely and then locally.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Evberel.TelriTia.Data.Engine;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		/// <summary>The test plays the host: it starts the engine's server on 127.0.0.1 and a free port, and a client runs the job over TCP.</summary>
		[Fact]
		public void RemoteConnectionRunsTheJobAgainstTheEngineServer()
		{
			int port = FreePort();
			// PWD is left empty here; each use appends "EDBDefault", or "wrong" for the failed
			// login.
			string remote = "TYPE=Remote;ADDRESS=127.0.0.1;PORT=" + port + ";UID=Administrator;PWD=";

			TEDBServerEngineManager server = new TEDBServerEngineManager();
			server.Settings.ConfigPath = folder;
			server.Address = "127.0.0.1";
			server.Port = port;
			server.AuthorizedAddresses.Add("127.0.0.1");
			// This handler answers every remote procedure call without checking its name. It sets
			// Y to twice X and sends the status "doubled", which is what
			// CallRemoteProcedure("Double") gets back.
			server.OnServerEngineManagerProcedureEvent += procedure =>
			{
				procedure.ParamValues.FindByName("Y").AsInteger = 2 * procedure.ParamValues.FindByName("X").AsInteger;
				procedure.SendStatusMessage("doubled");
			};
			server.Open();
			try
			{
				using (EDBConnection connection = new EDBConnection(remote + "EDBDefault"))
				{
					connection.Open();
					// Shop is created through a connection without a database, closed, and then
					// opened by name.
					Execute(connection, "CREATE DATABASE Shop PATH '" + Path.Combine(folder, "Shop") + "'");
					connection.Close();
				}
				using (EDBConnection shop = new EDBConnection(remote + "EDBDefault;DATABASE=Shop"))
				{
					shop.Open();
					Execute(shop, "CREATE TABLE Items (ID INTEGER, Name VARCHAR(40), CONSTRAINT PK PRIMARY KEY (ID))");
					using (EDBCommand insert = new EDBCommand("INSERT INTO Items VALUES (:ID, :Name)", shop))
					{
						insert.Parameters["ID"].Value = 1;
						insert.Parameters["Name"].Value = "Apple";
						Assert.Equal(1, insert.ExecuteNonQuery());
					}
					Assert.Equal("1,Apple;", Rows(shop, "SELECT ID, Name FROM Items"));
					using (IDbTransaction transaction = shop.BeginTransaction())
					{
						Execute(shop, "INSERT INTO Items VALUES (2, 'Pear')");
						// Rollback removes row 2 again, so the adapter fills exactly one row.
						transaction.Rollback();
					}
					DataTable table = new DataTable();
					new EDBDataAdapter("SELECT ID, Name FROM Items", shop).Fill(table);
					Assert.Equal(1, table.Rows.Count);

					// Two rows a block: moves within a block, read or not, keep the place that the next server request starts from.
					using (EDBCommand insert = new EDBCommand("INSERT INTO Items VALUES (:ID, :Name)", shop))
						for (int id = 2; id <= 3; id++)
						{
							insert.Parameters["ID"].Value = id;
							insert.Parameters["Name"].Value = "Fig";
							insert.ExecuteNonQuery();
						}
					// IDs 1 to 3 are read two at a time. After Refresh, the next Read must give 2,
					// not 1 again and not 3.
					using (EDBCommand select = new EDBCommand("SELECT ID FROM Items ORDER BY ID", shop) { RowReadSize = 2 })
					using (EDBDataReader reader = (EDBDataReader)select.ExecuteReader())
					{
						Assert.True(reader.Read());
						reader.Refresh();
						Assert.True(reader.Read());
						Assert.Equal(2, reader.GetInt32(0));
					}
					using (CursorCommand command = new CursorCommand("SELECT * FROM Items", shop))
					{
						TEDBCursor cursor = command.Open();
						TEDBCursorRow row = cursor.CreateRow(true);
						cursor.RowsToRead = 2;
						// With two rows a read, First gives 1 and the two Next calls give 2 and
						// then 3, crossing into the second block. Going back, Last is 3 and the
						// two Prior calls end on 1. Items[1] carries the ID, as the expected 3 and
						// 1 show.
						cursor.First();
						cursor.Next();
						cursor.Next();
						cursor.GetCurrentRow(row);
						Assert.Equal(3, row.Values.Items[1].AsInteger);
						cursor.Last();
						cursor.Prior();
						cursor.Prior();
						cursor.GetCurrentRow(row);
						Assert.Equal(1, row.Values.Items[1].AsInteger);
					}

					string status = null;
					shop.OnRemoteStatusMessage += (sender, e) => status = e.Message;
					// X is an input parameter of 21 and Y an output parameter. The server handler
					// fills Y with 42 and raises the status message.
					shop.RemoteParameters.Add(new EDBParameter("X", DbType.Int32) { Value = 21 });
					shop.RemoteParameters.Add(new EDBParameter("Y", DbType.Int32) { Direction = ParameterDirection.Output });
					shop.CallRemoteProcedure("Double");
					Assert.Equal(42, Convert.ToInt32(shop.RemoteParameters["Y"].Value));
					Assert.Equal("doubled", status);

					// The misspelled keyword must come back as an EDBException with code 700.
					Assert.Equal(700, Assert.Throws<EDBException>(() => Execute(shop, "SELEC ID FROM Items")).ErrorCode);

					Execute(shop, "CREATE TABLE B (ID INTEGER, Data BLOB)");
					byte[] data = new byte[100000];
					// Seed 7 gives the same 100000 bytes on every run, and they must come back
					// unchanged.
					new Random(7).NextBytes(data);
					using (EDBCommand insert = new EDBCommand("INSERT INTO B VALUES (1, :Data)", shop))
					{
						insert.Parameters["Data"].Value = data;
						insert.ExecuteNonQuery();
					}
					using (EDBCommand select = new EDBCommand("SELECT Data FROM B", shop))
					using (IDataReader reader = select.ExecuteReader())
					{
						Assert.True(reader.Read());
						Assert.Equal(data, (byte[])reader.GetValue(0));
					}
					// Items and B make 2 tables. Their columns are ID, Name, ID and Data, which is
					// 4. The single PK gives 1 constraint and 1 index.
					Assert.Equal(new[] { 2, 4, 1, 1 }, new[] { "Tables", "TableColumns", "Constraints", "Indexes" }.Select(name => shop.GetSchema(name).Rows.Count));

					using (EDBConnection config = new EDBConnection(remote + "EDBDefault"))
					{
						config.Open();
						// There are two sessions, shop and config, both as Administrator, and Shop
						// holds a Shared database lock.
						Assert.Equal("Administrator;Administrator;", Rows(config, "SELECT \"User\" FROM ServerSessions"));
						Assert.Equal("Shop,Shared;", Rows(config, "SELECT ObjectName, LockType FROM ServerSessionLocks WHERE ObjectType = 'Database'"));

						Directory.CreateDirectory(Path.Combine(folder, "Srv"));
						Directory.CreateDirectory(Path.Combine(folder, "Srv2"));
						Execute(config, "CREATE STORE Srv AS LOCAL PATH '" + Path.Combine(folder, "Srv") + "'");
						Execute(config, "CREATE STORE Srv2 AS LOCAL PATH '" + Path.Combine(folder, "Srv2") + "'");
						Execute(config, "BACKUP DATABASE Shop AS \"B1\" TO STORE Srv INCLUDE CATALOG");
						// Far points at this same server's store Srv. The 60 second Wait makes a
						// hang fail the assert instead of blocking the run.
						Execute(config, "CREATE STORE Far AS REMOTE ADDRESS '127.0.0.1' PORT " + port + " USER \"Administrator\" PASSWORD 'EDBDefault' STORE \"Srv\"");
						// The server logs in to itself through the remote store.
						Assert.True(Task.Run(() => Execute(config, "COPY FILE \"B1.EDBBkp\" IN STORE Far TO \"B1copy.EDBBkp\" IN STORE Srv2")).Wait(TimeSpan.FromSeconds(60)));
						Assert.True(File.Exists(Path.Combine(folder, "Srv2", "B1copy.EDBBkp")));
					}
					shop.Close();
				}
				using (EDBConnection wrong = new EDBConnection(remote + "wrong"))
					Assert.Equal(501, Assert.Throws<EDBException>(() => wrong.Open()).ErrorCode);
			}
			finally
			{
				server.Close();
				server.Dispose();
			}
			using (EDBConnection nobody = new EDBConnection(remote + "EDBDefault"))
				Assert.Throws<EDBException>(() => nobody.Open());
		}

		/// <summary>An EDBCommand that hands out the engine cursor of its sensitive result.</summary>
		class CursorCommand : EDBCommand
		{
			/// <summary>
			/// RequestSensitive is set in the constructor, so Open runs ExecuteCursor and returns
			/// the engine cursor of a sensitive result.
			/// </summary>
			public CursorCommand(string sql, EDBConnection connection) : base(sql, connection) { RequestSensitive = true; }
			public TEDBCursor Open() { ExecuteCursor(); return Cursor; }
		}

		/// <summary>Caches an insert of row ID into Items; a row with that key makes the apply fail, and once it is deleted the apply is made again.</summary>
		static void ApplyCachedInsertAgainAfterAFailedApply(EDBConnection shop, int id)
		{
			using (CursorCommand command = new CursorCommand("SELECT * FROM Items", shop))
			{
				TEDBCursor cursor = command.Open();
				// The row is inserted into the cache cursor and reaches the table only when
				// ApplyCachedUpdates runs.
				TEDBCursor cache = cursor.StartCachedUpdates();
				TEDBCursorRow row = cache.CreateRow(true);
				cache.InitializeRow(row);
				row.Values.Items[1].AsInteger = id;
				row.Values.Items[2].AsString = "Fig";
				cache.Insert(row);
				// A row with the same ID is inserted directly, so the apply fails with 1004. Once
				// that row is deleted, a second apply must still find the cached insert and store
				// Fig.
				Execute(shop, "INSERT INTO Items VALUES (" + id + ", 'Kiwi', 1)");
				Assert.Equal(1004, Assert.Throws<EEDBException>(() => cursor.ApplyCachedUpdates(false)).ErrorCode);
				Execute(shop, "DELETE FROM Items WHERE ID = " + id);
				cursor.ApplyCachedUpdates(false);
			}
			Assert.Equal("Fig;", Rows(shop, "SELECT Name FROM Items WHERE ID = " + id));
		}

		[Fact]
		public void FailedApplyOfCachedUpdatesKeepsThemOnTheServerAndLocally()
		{
			// StartShopServer returns the connection string and hands the running server back
			// through server.
			string remote = StartShopServer(out TEDBServerEngineManager server);
			try
			{
				using (EDBConnection shop = new EDBConnection(remote))
				{
					shop.Open();
					ApplyCachedInsertAgainAfterAFailedApply(shop, 4);
				}
			}
			finally
			{
				server.Close();
				server.Dispose();
			}
			using (EDBConnection shop = new EDBConnection(Config() + ";DATABASE=Shop"))
			{
				shop.Open();
				// The same sequence runs again locally with ID 5, after the server has been
				// closed.
				ApplyCachedInsertAgainAfterAFailedApply(shop, 5);
			}
		}
	}
}
