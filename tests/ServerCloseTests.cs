/*
 * Hosts the engine's server on a loopback port and checks that Close returns with clients still
 * connected, that a reopened server serves new and reconnecting clients, that sessions with open
 * readers are freed, and that connect errors name the address. StartShopServer returns the
 * connection string, and each test closes and disposes the server it got.
 */
using System;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Evberel.TelriTia.Data.Engine;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		static int FreePort()
		{
			// Port 0 lets the system choose a free port; the listener is stopped at once so the
			// server can bind that port.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		/// <summary>Creates Shop with Items locally, then hosts the engine's server on the folder; returns the client's connection string of Shop.</summary>
		string StartShopServer(out TEDBServerEngineManager server)
		{
			// Shop and Items are made through a local connection that is closed before the server
			// opens the same folder.
			OpenShop().Dispose();
			int port = FreePort();
			server = new TEDBServerEngineManager();
			server.Settings.ConfigPath = folder;
			server.Address = "127.0.0.1";
			server.Port = port;
			server.AuthorizedAddresses.Add("127.0.0.1");
			server.Open();
			return "TYPE=Remote;ADDRESS=127.0.0.1;PORT=" + port + ";UID=Administrator;PWD=EDBDefault;DATABASE=Shop";
		}

		[Fact]
		public void ServerCloseReturnsAtOnceWithAnIdleClientWhichThenSeesTheLostConnection()
		{
			string remote = StartShopServer(out TEDBServerEngineManager server);
			using (EDBConnection shop = new EDBConnection(remote))
			{
				shop.Open();
				Assert.Equal("1;2;3;", Rows(shop, "SELECT ID FROM Items ORDER BY ID"));
				// Close runs on a task with a 10-second limit, so a Close that waits on the idle
				// client fails the test.
				Assert.True(Task.Run(() => server.Close()).Wait(TimeSpan.FromSeconds(10)));
				Task<EDBException> lost = Task.Run(() => Assert.Throws<EDBException>(() => Rows(shop, "SELECT ID FROM Items")));
				Assert.True(lost.Wait(TimeSpan.FromSeconds(10)));
				// The client sees the lost connection only on its next request, as error 1100.
				Assert.Equal(1100, lost.Result.ErrorCode);
			}
			server.Dispose();
		}

		[Fact]
		public void ServerReopenedAfterCloseServesNewAndReconnectingClients()
		{
			string remote = StartShopServer(out TEDBServerEngineManager server);
			using (EDBConnection before = new EDBConnection(remote))
			{
				before.Open();
				Assert.True(Task.Run(() => { server.Close(); server.Open(); }).Wait(TimeSpan.FromSeconds(10)));
				Assert.True(Task.Run(() =>
				{
					for (int i = 0; i < 3; i++)
						using (EDBConnection shop = new EDBConnection(remote + ";TIMEOUT=5"))
						{
							shop.Open();
							Assert.Equal("1;2;3;", Rows(shop, "SELECT ID FROM Items ORDER BY ID"));
						}
					// before was opened on the server before Close, so it is closed and opened
					// again to reconnect.
					before.Close();
					before.Open();
					Assert.Equal("1;2;3;", Rows(before, "SELECT ID FROM Items ORDER BY ID"));
				}).Wait(TimeSpan.FromSeconds(30)));
			}
			server.Close();
			server.Dispose();
		}

		[Fact]
		public void ServerCloseAndRemoveServerSessionFreeSessionsWithOpenReaders()
		{
			string remote = StartShopServer(out TEDBServerEngineManager server);
			using (EDBConnection config = new EDBConnection(remote.Replace(";DATABASE=Shop", "")))
			using (EDBConnection shop = new EDBConnection(remote))
			using (EDBConnection removed = new EDBConnection(remote))
			{
				config.Open();
				shop.Open();
				removed.Open();
				IDataReader reader = new EDBCommand("SELECT ID FROM Items ORDER BY ID", removed).ExecuteReader();
				Assert.True(reader.Read());
				// The largest session ID is taken as that of removed, the last connection opened.
				string session = Rows(config, "SELECT MAX(ID) FROM ServerSessions").TrimEnd(';');
				Assert.Equal(0, Execute(config, "REMOVE SERVER SESSION " + session));
				// No error was logged for removing a session with an open reader.
				Assert.Equal("", Rows(config, "SELECT \"Function\", Description FROM LogEvents WHERE Category = 'Error'"));
				reader = new EDBCommand("SELECT ID FROM Items ORDER BY ID", shop).ExecuteReader();
				Assert.True(reader.Read());
				// shop still has an open reader while the server closes.
				Assert.True(Task.Run(() => server.Close()).Wait(TimeSpan.FromSeconds(10)));
			}
			server.Dispose();
		}

		[Fact]
		public void ConnectErrorsNameTheServerAddress()
		{
			// Nothing listens on the port just freed, so Open fails.
			using (EDBConnection nobody = new EDBConnection("TYPE=Remote;ADDRESS=127.0.0.1;PORT=" + FreePort() + ";UID=Administrator;PWD=EDBDefault"))
				Assert.Contains("at '127.0.0.1'", Assert.Throws<EDBException>(() => nobody.Open()).Message);
		}
	}
}
