/*
 * Creates in-memory databases under both a file configuration and a CONFIGMEMORY one. It also
 * checks user and role rights through the Administrator and a user named Ann. Ann's SELECT on
 * Items comes through a role, and she cannot log in once dropped. She also cannot read the log,
 * session and job system tables.
 */
using System;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void InMemoryDatabaseTakesInsertsAndSelects()
		{
			using (EDBConnection connection = new EDBConnection(Config()))
			{
				connection.Open();
				// The database is created while connected without one, then made current with
				// ChangeDatabase before the table is made.
				Execute(connection, "CREATE DATABASE Mem IN MEMORY");
				connection.ChangeDatabase("Mem");
				Execute(connection, "CREATE TABLE Notes (ID INTEGER, Text VARCHAR(20))");
				Execute(connection, "INSERT INTO Notes VALUES (1, 'one')");
				Execute(connection, "INSERT INTO Notes VALUES (2, 'two')");
				Assert.Equal("1,one;2,two;", Rows(connection, "SELECT ID, Text FROM Notes ORDER BY ID"));
			}
		}

		[Fact]
		public void MemoryConfigurationOpensAndKeepsAnInMemoryDatabase()
		{
			// A GUID gives a new database name on every run, so CREATE DATABASE never meets an
			// existing name.
			string name = "M" + Guid.NewGuid().ToString("N");
			using (EDBConnection connection = new EDBConnection("TYPE=Local;CONFIGMEMORY=True;UID=Administrator;PWD=EDBDefault"))
			{
				connection.Open();
				Execute(connection, "CREATE DATABASE " + name + " IN MEMORY");
				connection.ChangeDatabase(name);
				Execute(connection, "CREATE TABLE Notes (ID INTEGER, Text VARCHAR(20))");
				Execute(connection, "INSERT INTO Notes VALUES (1, 'one')");
				Assert.Equal("1,one;", Rows(connection, "SELECT ID, Text FROM Notes"));
			}
		}

		[Fact]
		public void DroppedUserWithARoleCanNoLongerLogIn()
		{
			using (EDBConnection admin = new EDBConnection(Config()))
			{
				admin.Open();
				Execute(admin, "CREATE ROLE \"Clerks\"");
				Execute(admin, "CREATE USER \"Ann\" PASSWORD 'pw1'");
				Execute(admin, "GRANT \"Clerks\" TO \"Ann\"");
			}
			using (EDBConnection shop = OpenShop())
			{
				// With PUBLIC stripped of its rights, Ann's only access to Items is the SELECT
				// granted to Clerks.
				Execute(shop, "REVOKE ALL PRIVILEGES ON TABLE Items FROM PUBLIC");
				Execute(shop, "GRANT SELECT ON TABLE Items TO \"Clerks\"");
			}
			string ann = "TYPE=Local;CONFIGPATH=" + folder + ";UID=Ann;PWD=pw1";
			using (EDBConnection connection = new EDBConnection(ann + ";DATABASE=Shop"))
			{
				connection.Open();
				Assert.Equal("3;", Rows(connection, "SELECT COUNT(*) AS N FROM Items"));
				// Ann can count the three rows but cannot insert; the insert fails with code 503.
				Assert.Equal(503, Assert.Throws<EDBException>(() => Execute(connection, "INSERT INTO Items VALUES (4, 'Fig', 1)")).ErrorCode);
			}
			using (EDBConnection admin = new EDBConnection(Config()))
			{
				admin.Open();
				// The user is dropped before the role that was granted to her.
				Execute(admin, "DROP USER \"Ann\"");
				Execute(admin, "DROP ROLE \"Clerks\"");
			}
			using (EDBConnection connection = new EDBConnection(ann))
				Assert.Equal(501, Assert.Throws<EDBException>(() => connection.Open()).ErrorCode);
		}

		[Fact]
		public void LogEventsServerSessionsAndJobsAreForAdministratorsOnly()
		{
			using (EDBConnection admin = new EDBConnection(Config()))
			{
				admin.Open();
				Execute(admin, "CREATE USER \"Ann\" PASSWORD 'pw1'");
				Assert.Equal("0;", Rows(admin, "SELECT COUNT(*) FROM ServerSessions"));
			}
			using (EDBConnection ann = new EDBConnection("TYPE=Local;CONFIGPATH=" + folder + ";UID=Ann;PWD=pw1"))
			{
				ann.Open();
				// Ann can read Users and sees exactly one row there.
				Assert.Equal("1;", Rows(ann, "SELECT COUNT(*) FROM Users"));
				// Each of the four tables must throw for Ann. The error code is not checked.
				foreach (string table in new[] { "LogEvents", "ServerSessions", "ServerSessionLocks", "Jobs" })
					Assert.Throws<EDBException>(() => Rows(ann, "SELECT COUNT(*) FROM " + table));
			}
		}
	}
}
