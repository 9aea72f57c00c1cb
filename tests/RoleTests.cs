/*
 * Checks that a refused DROP ROLE leaves the role's privileges in place, both in the privilege
 * table and for a user who holds the role.
 */
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void RefusedDropRoleKeepsTheRolePrivileges()
		{
			using (EDBConnection shop = OpenShop())
			{
				// Users and roles live in Configuration, the privileges on Items in Shop, so the
				// connection switches between them.
				shop.ChangeDatabase("Configuration");
				Execute(shop, "CREATE USER \"Bob\" PASSWORD 'x'");
				Execute(shop, "CREATE ROLE \"Clerks\"");
				Execute(shop, "GRANT \"Clerks\" TO \"Bob\"");
				shop.ChangeDatabase("Shop");
				Execute(shop, "REVOKE ALL PRIVILEGES ON TABLE Items FROM PUBLIC");
				Execute(shop, "GRANT SELECT, INSERT ON TABLE Items TO \"Clerks\"");
				shop.ChangeDatabase("Configuration");
				// Code 201 is the refusal; the checks below show it changed nothing.
				Assert.Equal(201, Assert.Throws<EDBException>(() => Execute(shop, "DROP ROLE \"Clerks\"")).ErrorCode);
				shop.ChangeDatabase("Shop");
				// The two privileges are the SELECT and INSERT granted above.
				Assert.Equal("2;", Rows(shop, "SELECT COUNT(*) FROM Information.TablePrivileges WHERE GrantedTo = 'Clerks'"));
			}
			using (EDBConnection bob = new EDBConnection("TYPE=Local;CONFIGPATH=" + folder + ";UID=Bob;PWD=x;DATABASE=Shop"))
			{
				bob.Open();
				// PUBLIC lost its privileges on Items, so Bob can only read the 3 rows through
				// Clerks.
				Assert.Equal("3;", Rows(bob, "SELECT COUNT(*) FROM Items"));
			}
		}
	}
}
