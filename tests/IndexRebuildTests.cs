/*
 * Creates, alters, renames, drops and repairs indexes, and renames a table, in the shop database.
 * The checks are lookups by Name, plus the log of VERIFY TABLE, where an empty log counts as no
 * problems found.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		/// <summary>
		/// Every OnLogMessage message is appended with a ";" after it, so "" means the statement
		/// logged nothing. The handler has to be attached before ExecuteNonQuery.
		/// </summary>
		static string LogMessages(EDBConnection connection, string sql)
		{
			string log = "";
			using (EDBCommand command = new EDBCommand(sql, connection))
			{
				command.OnLogMessage += (sender, e) => log += e.Message + ";";
				command.ExecuteNonQuery();
			}
			return log;
		}

		[Fact]
		public void AlteredIndexesHoldTheKeysOfEveryRow()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE INDEX IB ON Items (Name)");
				// Altering the index rebuilds it, and lookups by Name must still find Plum at 3
				// and Pear at 2.
				Execute(shop, "ALTER INDEX IB ON Items (Name DESC)");
				Assert.Equal("3;", Rows(shop, "SELECT ID FROM Items WHERE Name = 'Plum'"));
				Assert.Equal("2;", Rows(shop, "SELECT ID FROM Items WHERE Name = 'Pear'"));
				Execute(shop, "CREATE TEXT INDEX IT ON Items (Name)");
				Execute(shop, "ALTER TEXT INDEX IT ON Items (Name) INDEXED WORD LENGTH 20");
				Assert.Equal("", LogMessages(shop, "VERIFY TABLE Items"));
			}
		}

		[Fact]
		public void StoppedIndexRebuildLeavesTheTableFree()
		{
			using (EDBConnection shop = OpenShop())
			using (EDBConnection other = new EDBConnection(Config() + ";DATABASE=Shop"))
			{
				Execute(shop, "CREATE INDEX IB ON Items (Name)");
				using (EDBCommand alter = new EDBCommand("ALTER INDEX IB ON Items (Name DESC)", shop))
				{
					// The first call comes at the start; the rebuild asks again once a second
					// has gone, and is then stopped.
					alter.OnProgress += (sender, e) => { System.Threading.Thread.Sleep(1100); e.Continue = false; };
					alter.ExecuteNonQuery();
				}
				// The second connection opens only after the stopped ALTER. Its read shows that
				// the table and index still work.
				other.Open();
				Assert.Equal("2;", Rows(other, "SELECT ID FROM Items WHERE Name = 'Pear'"));
			}
		}

		[Fact]
		public void RenamedIndexOfAViewTakesItsNewName()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE VIEW V AS SELECT Name, COUNT(*) AS N FROM Items GROUP BY Name");
				Execute(shop, "CREATE INDEX VX ON V (Name)");
				Execute(shop, "RENAME INDEX VX ON V TO VY");
				// The drop names VY, so it only succeeds if the rename took effect.
				Execute(shop, "DROP INDEX VY FROM V");
			}
		}

		[Fact]
		public void RepairRebuildsADamagedIndex()
		{
			using (EDBConnection shop = OpenShop())
				Execute(shop, "CREATE INDEX ByName ON Items (Name)");
			using (FileStream file = File.OpenWrite(Path.Combine(folder, "Shop", "Items.EDBIdx")))
			{
				// Sixteen bytes at offset 8192 of the index file are overwritten with 255.
				file.Position = 8192;
				file.Write(Enumerable.Repeat((byte)255, 16).ToArray(), 0, 16);
			}
			using (EDBConnection shop = new EDBConnection(Config() + ";DATABASE=Shop"))
			{
				shop.Open();
				// REPAIR must log a message containing "Fixed", and the row with ID 2 must be
				// intact afterwards.
				Assert.Contains("Fixed", LogMessages(shop, "REPAIR TABLE Items"));
				Assert.Equal("2,Pear,1.5;", Rows(shop, "SELECT * FROM Items WHERE ID = 2"));
				using (EDBCommand insert = new EDBCommand("INSERT INTO Items (ID) VALUES (:ID)", shop))
				{
					insert.Parameters["ID"].Value = 2;
					// ID 2 already exists, so inserting it again must fail with code 1004. After
					// the repair, the duplicate check still finds the stored key.
					Assert.Equal(1004, Assert.Throws<EDBException>(() => insert.ExecuteNonQuery()).ErrorCode);
				}
				Assert.Equal("", LogMessages(shop, "VERIFY TABLE Items"));
			}
		}

		[Fact]
		public void RenameOfATableNeverOpenedSucceeds()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE T9 (A INTEGER)");
				// T9 is renamed straight after CREATE, with no statement having used it. The
				// SELECT on T10 returns no rows, so the expected result is "".
				Execute(shop, "RENAME TABLE T9 TO T10");
				Assert.Equal("", Rows(shop, "SELECT * FROM T10"));
			}
		}
	}
}
