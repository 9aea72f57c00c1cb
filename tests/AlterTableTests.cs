/*
 * Schema-changing statements on the shop fixture: each test alters, renames, optimizes or adds a
 * constraint to a table, then reads rows back to check that data, defaults, generated values and
 * constraint metadata come through. The last test opens a configuration connection and lists the
 * word generators.
 */
using System;
using System.Threading;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void AlterTableWithRowsAddsADefaultedColumnAndAKeptCheck()
		{
			using (EDBConnection shop = OpenShop())
			{
				// Each of the three existing rows gets the default 1 in the new column.
				Execute(shop, "ALTER TABLE Items ADD COLUMN Qty INTEGER DEFAULT 1");
				Assert.Equal("1,1;2,1;3,1;", Rows(shop, "SELECT ID, Qty FROM Items ORDER BY ID"));
				Execute(shop, "ALTER TABLE Items ADD CONSTRAINT PositivePrice CHECK (Price >= 0)");
				// The check added to a table that already has rows applies to later inserts: the
				// negative price raises EDBException with code 1004, while the same row with price
				// 3 succeeds.
				Assert.Equal(1004, Assert.Throws<EDBException>(() => Execute(shop, "INSERT INTO Items VALUES (4, 'Fig', -1, 2)")).ErrorCode);
				Execute(shop, "INSERT INTO Items VALUES (4, 'Fig', 3, 2)");
				Assert.Equal("4,Fig,3,2;", Rows(shop, "SELECT ID, Name, Price, Qty FROM Items WHERE ID = 4"));
			}
		}

		[Fact]
		public void AlterColumnMoveToPutsTheColumnAtThatPosition()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "ALTER TABLE Items ALTER COLUMN ID MOVE TO 2");
				// After the move, SELECT * lists Name, then ID, then Price.
				Assert.Equal("Apple,1,0.5;", Rows(shop, "SELECT * FROM Items WHERE ID = 1"));
			}
		}

		[Fact]
		public void RenameTableKeepsTheRows()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE G (ID INTEGER GENERATED ALWAYS AS IDENTITY (START WITH 10, INCREMENT BY 5), N VARCHAR(5))");
				Execute(shop, "INSERT INTO G (N) VALUES ('a')");
				Execute(shop, "INSERT INTO G (N) VALUES ('b')");
				Execute(shop, "RENAME TABLE G TO G2");
				// With START WITH 10 and INCREMENT BY 5, the first insert is expected to read 15
				// and the second 20, and the rename must keep both rows.
				Assert.Equal("15,a;20,b;", Rows(shop, "SELECT ID, N FROM G2 ORDER BY ID"));
			}
		}

		[Fact]
		public void OptimizedTableIsStillRead()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "OPTIMIZE TABLE Items");
				Assert.Equal("1,Apple;2,Pear;3,Plum;", Rows(shop, "SELECT ID, Name FROM Items ORDER BY ID"));
			}
		}

		[Fact]
		public void ForeignKeyAddedByAlterTableRefusesAMissingKey()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE Sales (SID INTEGER, ItemID INTEGER, CONSTRAINT SPK PRIMARY KEY (SID))");
				Execute(shop, "ALTER TABLE Sales ADD CONSTRAINT FK_Item FOREIGN KEY (ItemID) REFERENCES Items (ID)");
				// Item 42 is absent from Items, so the insert fails with the same code 1004 as the
				// check violation.
				Assert.Equal(1004, Assert.Throws<EDBException>(() => Execute(shop, "INSERT INTO Sales VALUES (1, 42)")).ErrorCode);
			}
		}

		[Fact]
		public void ForeignKeyWithOnlyADeleteRuleKeepsItAsTheDeleteRule()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE Sales (SID INTEGER, ItemID INTEGER, CONSTRAINT FK_Item FOREIGN KEY (ItemID) REFERENCES Items (ID) ON DELETE RESTRICT)");
				// No update rule was given, so it reads No Action, while the delete rule reads
				// Restrict.
				Assert.Equal("No Action,Restrict;", Rows(shop, "SELECT UpdateAction, DeleteAction FROM Information.Constraints WHERE Name = 'FK_Item'"));
			}
		}

		[Fact]
		public void ComputedColumnsOfDerivedTablesAndViewsAreRead()
		{
			using (EDBConnection shop = OpenShop())
			{
				// The constant 1 + 1 is computed for each row of the derived table.
				Assert.Equal("1,2;2,2;3,2;", Rows(shop, "SELECT * FROM (SELECT ID, 1 + 1 AS K FROM Items) AS Q ORDER BY ID"));
				Execute(shop, "CREATE VIEW TV AS SELECT ID, UPPER(Name) AS U, CURRENT_DATE AS D FROM Items");
				using (EDBCommand select = new EDBCommand("SELECT D FROM TV WHERE ID = 2", shop))
					Assert.Equal(DateTime.Today, select.ExecuteScalar());
				Execute(shop, "CREATE TABLE G (ID INTEGER, T TIMESTAMP GENERATED ALWAYS AS (CURRENT_TIMESTAMP))");
				Execute(shop, "INSERT INTO G (ID) VALUES (1)");
				using (EDBCommand first = new EDBCommand("SELECT T FROM G", shop), second = new EDBCommand("SELECT T FROM G", shop))
				{
					object stored = first.ExecuteScalar();
					// The pause makes a freshly computed CURRENT_TIMESTAMP differ, so equal values
					// show that the timestamp was stored at insert.
					Thread.Sleep(20);
					Assert.Equal(stored, second.ExecuteScalar());
				}
			}
		}

		[Fact]
		public void AlteredTemporaryTableKeepsItsRows()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TEMPORARY TABLE Tmp (A INTEGER, B VARCHAR(10))");
				Execute(shop, "INSERT INTO Tmp VALUES (1, 'x')");
				// Two successive alterations of the same column must both keep the row.
				Execute(shop, "ALTER TABLE Tmp ALTER COLUMN B AS VARCHAR(20)");
				Execute(shop, "ALTER TABLE Tmp ALTER COLUMN B AS VARCHAR(30)");
				Assert.Equal("1,x;", Rows(shop, "SELECT A, B FROM Tmp"));
			}
		}

		[Fact]
		public void WordGeneratorsListsTheBuiltInGenerator()
		{
			using (EDBConnection configuration = new EDBConnection(Config()))
			{
				configuration.Open();
				Assert.StartsWith("Default,Default Word Generator,", Rows(configuration, "SELECT * FROM WordGenerators"));
			}
		}
	}
}
