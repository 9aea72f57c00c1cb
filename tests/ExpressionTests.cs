/*
 * Checks scalar expressions selected from the single row ID = 1 of Items, as Rows formats them
 * with the invariant culture.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>Expressions selected through EDBCommand: LIKE escapes, interval arithmetic, ROUND and the CURRENT_ names.</summary>
	public partial class LocalConnectionTests
	{
		[Fact]
		public void LikeMatchesAPatternEndingInAnEscapedCharacter()
		{
			using (EDBConnection shop = OpenShop())
			{
				// The first two patterns end in an escaped % and _, which match literally. 'ab'
				// fails because # makes _ a plain underscore.
				Task<string> like = Task.Run(() => Rows(shop, "SELECT '100%' LIKE '100#%' ESCAPE '#', 'a_' LIKE 'a#_' ESCAPE '#', 'ab' LIKE 'a#_' ESCAPE '#' FROM Items WHERE ID = 1"));
				Assert.True(like.Wait(TimeSpan.FromSeconds(60)));
				Assert.Equal("True,True,False;", like.Result);
			}
		}

		[Fact]
		public void DatesAndNumbersCombineWithIntervalsOnEitherSide()
		{
			using (EDBConnection shop = OpenShop())
			{
				// Intervals come back as milliseconds. 2 days 10 hours is 58 h = 208800000, 2 × 3
				// days is 6 days = 518400000, and 1 + 3 days reads as 4 days = 345600000.
				Assert.Equal("208800000,518400000,345600000;", Rows(shop, "SELECT TIMESTAMP '2024-03-01 10:00:00' - DATE '2024-02-28', 2 * INTERVAL '3' DAY, 1 + INTERVAL '3' DAY FROM Items WHERE ID = 1"));
				// A TIME plus an hour shows on the day 12/30/1899. One month after 2024-01-31
				// lands on 2024-02-29, the last day of a leap February.
				Assert.Equal("02/01/2024 00:00:00,12/30/1899 11:00:00,02/01/2024 10:00:00,02/29/2024 00:00:00;", Rows(shop, "SELECT INTERVAL '1' DAY + DATE '2024-01-31', INTERVAL '1' HOUR + TIME '10:00:00', INTERVAL '1' DAY + TIMESTAMP '2024-01-31 10:00:00', INTERVAL '1' MONTH + DATE '2024-01-31' FROM Items WHERE ID = 1"));
			}
		}

		[Fact]
		public void RoundTakesHalvesAwayFromZero()
		{
			// 0.125 and -0.125 both move away from zero, to 0.13 and -0.13.
			using (EDBConnection shop = OpenShop())
				Assert.Equal("0.13,0.38,-0.13;", Rows(shop, "SELECT ROUND(0.125 TO 2), ROUND(0.375 TO 2), ROUND(-0.125 TO 2) FROM Items WHERE ID = 1"));
		}

		[Fact]
		public void CurrentUserDatabaseAndComputerAreWhole()
		{
			// The expected computer is Environment.MachineName, so the expectation matches on any
			// machine.
			using (EDBConnection shop = OpenShop())
				Assert.Equal("Administrator,Shop," + Environment.MachineName + ";", Rows(shop, "SELECT CURRENT_USER, CURRENT_DATABASE(), CURRENT_COMPUTER FROM Items WHERE ID = 1"));
		}
	}
}
