/*
 * Checks work with a local store: a backup restored with and without its catalog, a table exported
 * and imported as a file, and saved updates loaded into a restored copy. OpenStore opens a
 * configuration connection and creates the store Backups in folder, and each test runs its store
 * statements on that connection and its table statements on Shop.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		/// <summary>Opens the configuration and creates the store Backups in a new folder.</summary>
		EDBConnection OpenStore()
		{
			// The store's folder is made under folder before CREATE STORE names its path.
			string store = Path.Combine(folder, "Store");
			Directory.CreateDirectory(store);
			EDBConnection config = new EDBConnection(Config());
			config.Open();
			Execute(config, "CREATE STORE Backups AS LOCAL PATH '" + store + "'");
			// The caller owns the returned connection and disposes it.
			return config;
		}

		[Fact]
		public void BackupIsRestoredFromAStore()
		{
			using (EDBConnection shop = OpenShop())
			using (EDBConnection config = OpenStore())
			{
				Execute(config, "BACKUP DATABASE Shop AS \"ShopBackup\" TO STORE Backups INCLUDE CATALOG");
				Execute(shop, "DELETE FROM Items");
				// Shop is closed before the restore and reopened after it; the rows deleted after
				// the backup come back.
				shop.Close();
				Execute(config, "RESTORE DATABASE Shop FROM \"ShopBackup\" IN STORE Backups INCLUDE CATALOG");
				shop.Open();
				Assert.Equal("1,Apple;2,Pear;3,Plum;", Rows(shop, "SELECT ID, Name FROM Items ORDER BY ID"));
			}
		}

		[Fact]
		public void ExportedTableIsImportedFromAStore()
		{
			using (EDBConnection shop = OpenShop())
			using (EDBConnection config = OpenStore())
			{
				Execute(shop, "EXPORT TABLE Items TO \"items.csv\" IN STORE Backups");
				// The file is read as UTF-16 (Encoding.Unicode): text in quotes, one row per line
				// ending in CRLF.
				Assert.Equal("1,\"Apple\",0.5\r\n2,\"Pear\",1.5\r\n3,\"Plum\",2.5\r\n", File.ReadAllText(Path.Combine(folder, "Store", "items.csv"), Encoding.Unicode));
				Execute(shop, "DELETE FROM Items");
				Execute(shop, "IMPORT TABLE Items FROM \"items.csv\" IN STORE Backups");
				Assert.Equal("1,Apple,0.5;2,Pear,1.5;3,Plum,2.5;", Rows(shop, "SELECT ID, Name, Price FROM Items ORDER BY ID"));
			}
		}

		[Fact]
		public void SavedUpdatesAreLoadedIntoACopy()
		{
			using (EDBConnection shop = OpenShop())
			using (EDBConnection config = OpenStore())
			{
				Execute(config, "PUBLISH DATABASE Shop TABLES Items");
				Execute(config, "BACKUP DATABASE Shop AS \"ShopBackup\" TO STORE Backups INCLUDE CATALOG");
				Execute(config, "CREATE DATABASE Shop2 PATH '" + Path.Combine(folder, "Shop2") + "'");
				// The copy takes publish IDs of its own, else it skips the updates as its own.
				Execute(config, "RESTORE DATABASE Shop2 FROM \"ShopBackup\" IN STORE Backups INCLUDE CATALOG RESET PUBLISHED TABLES");
				Execute(shop, "UPDATE Items SET Price = 9 WHERE ID = 2");
				Execute(shop, "DELETE FROM Items WHERE ID = 3");
				// After these changes Shop holds 1 at 0.5, 2 at 9 and 4 at 3.5, and the copy must
				// show the same.
				Execute(shop, "INSERT INTO Items VALUES (4, 'Fig', 3.5)");
				Execute(config, "SAVE UPDATES FOR DATABASE Shop AS \"u1\" TO STORE Backups");
				Execute(config, "LOAD UPDATES FOR DATABASE Shop2 FROM \"u1\" IN STORE Backups");
				using (EDBConnection shop2 = new EDBConnection(Config() + ";DATABASE=Shop2"))
				{
					shop2.Open();
					Assert.Equal("1,0.5;2,9;4,3.5;", Rows(shop2, "SELECT ID, Price FROM Items ORDER BY ID"));
				}
			}
		}

		[Fact]
		public void CatalogOnlyIsFollowedByTheNextClause()
		{
			using (EDBConnection shop = OpenShop())
			using (EDBConnection config = OpenStore())
			{
				Execute(config, "BACKUP DATABASE Shop AS \"C\" TO STORE Backups INCLUDE CATALOG ONLY EXCLUDE PUBLISHED UPDATES");
				// Code 700 is what the unknown clause FOO after CATALOG ONLY gives, while EXCLUDE
				// PUBLISHED UPDATES after it is accepted.
				Assert.Equal(700, Assert.Throws<EDBException>(() => Execute(config, "BACKUP DATABASE Shop AS \"C\" TO STORE Backups INCLUDE CATALOG ONLY FOO")).ErrorCode);
				shop.Close();
				Execute(config, "RESTORE DATABASE Shop FROM \"C\" IN STORE Backups INCLUDE CATALOG ONLY RESET PUBLISHED TABLES");
				shop.Open();
				// No rows were deleted in this test, so a count of 3 shows that restoring only the
				// catalog leaves the rows in place.
				Assert.Equal("3;", Rows(shop, "SELECT COUNT(*) FROM Items"));
			}
		}

		[Fact]
		public void BackupWithoutCatalogIsRestored()
		{
			using (EDBConnection shop = OpenShop())
			using (EDBConnection config = OpenStore())
			{
				Execute(config, "BACKUP DATABASE Shop AS \"B\" TO STORE Backups");
				// The restore runs twice: first the whole backup, then with TABLES Items.
				foreach (string tables in new[] { "", " TABLES Items" })
				{
					Execute(shop, "DELETE FROM Items");
					shop.Close();
					// A task with a one-minute limit turns a restore that never ends into a failed
					// assertion.
					Task restore = Task.Run(() => Execute(config, "RESTORE DATABASE Shop FROM \"B\" IN STORE Backups" + tables));
					Assert.True(restore.Wait(TimeSpan.FromSeconds(60)));
					shop.Open();
					Assert.Equal("1,Apple;2,Pear;3,Plum;", Rows(shop, "SELECT ID, Name FROM Items ORDER BY ID"));
				}
			}
		}
	}
}
