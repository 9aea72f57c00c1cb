/*
 * Checks that a LIKE prefix over a descending index spanning many rows finds every match, that
 * EXCEPT ALL and INTERSECT ALL keep the right rows, and that a pattern ending in its escape
 * character returns.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>Queries through EDBCommand: LIKE prefixes on a descending index, EXCEPT ALL and INTERSECT ALL, and a LIKE pattern ending in its escape character.</summary>
	public partial class LocalConnectionTests
	{
		[Fact]
		public void LikePrefixOnAMultiPageDescendingIndexFindsEveryMatch()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE W (ID INTEGER, B VARCHAR(20))");
				string[] words = { "apple", "banana", "cherry", "date", "fig", "grape", "kiwi", "lemon", "pear", "quince" };
				using (EDBCommand insert = new EDBCommand("INSERT INTO W VALUES (:ID, :B)", shop))
					for (int i = 0; i < 1000; i++)
					{
						insert.Parameters["ID"].Value = i;
						// i / 100 picks the word and i % 100 the suffix, so each word has 100
						// rows; i = 805 gives "pear5", and pear is the only word starting with p.
						insert.Parameters["B"].Value = words[i / 100] + (i % 100);
						insert.ExecuteNonQuery();
					}
				Execute(shop, "CREATE INDEX WBD ON W (B DESC)");
				// Each row ends in ';', so the split leaves one empty piece at the end, which the
				// minus 1 removes.
				Assert.Equal(100, Rows(shop, "SELECT B FROM W WHERE B LIKE 'p%'").Split(';').Length - 1);
			}
		}

		[Fact]
		public void ExceptAllAndIntersectAllMergeTheRows()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE T2 (ID INTEGER, Name VARCHAR(40))");
				Execute(shop, "INSERT INTO T2 VALUES (2,'Pear')");
				// T2's only row, 2 Pear, is also in Items, so nothing is left.
				Assert.Equal("", Rows(shop, "SELECT ID, Name FROM T2 EXCEPT ALL SELECT ID, Name FROM Items"));
				Assert.Equal("1,Apple;3,Plum;", Rows(shop, "SELECT ID, Name FROM Items EXCEPT ALL SELECT ID, Name FROM T2 ORDER BY ID"));
				Assert.Equal("2,Pear;", Rows(shop, "SELECT ID, Name FROM T2 INTERSECT ALL SELECT ID, Name FROM Items"));
			}
		}

		[Fact]
		public void LikePatternEndingInItsEscapeCharacterReturns()
		{
			using (EDBConnection shop = OpenShop())
			{
				// A task with a one-minute limit turns a match that never ends into a failed
				// assertion instead of a hung test.
				Task<string> like = Task.Run(() => Rows(shop, "SELECT '100#' LIKE '100#' ESCAPE '#' FROM Items WHERE ID = 1"));
				Assert.True(like.Wait(TimeSpan.FromSeconds(60)));
				Assert.Equal("True;", like.Result);
			}
		}
	}
}
