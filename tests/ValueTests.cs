/*
 * Runs SQL against the connection from OpenShop and compares results in the text form that Rows
 * produces: fields are joined by commas, each row ends with ";", and null prints as "null".
 * Failures are checked through the ErrorCode of the thrown EDBException. The test names call the
 * expected code 1011 a conversion error. The interval tests read values back as signed integer
 * counts, then format those counts into SQL text through the connection's interval helpers.
 */
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>Values as a user reads and writes them: aggregates, decimal literals and intervals.</summary>
	public partial class LocalConnectionTests
	{
		[Fact]
		public void MinimumAndMaximumOfThePrimaryKeyAreReadFromItsIndex()
		{
			using (EDBConnection shop = OpenShop())
			{
				Assert.Equal("3;", Rows(shop, "SELECT MAX(ID) FROM Items"));
				Assert.Equal("1;", Rows(shop, "SELECT MIN(ID) FROM Items"));
				Assert.Equal("2;", Rows(shop, "SELECT MAX(ID) FROM Items WHERE ID < 3"));
				// No row has an ID above 5, so MAX gives null rather than failing.
				Assert.Equal("null;", Rows(shop, "SELECT MAX(ID) FROM Items WHERE ID > 5"));
			}
		}

		[Fact]
		public void DecimalLiteralKeepsItsFourDecimalsAndOneOutOfRangeIsAConversionError()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE D (ID INTEGER, D DECIMAL(19,4))");
				Execute(shop, "INSERT INTO D VALUES (1, 123456789012.3456)");
				Assert.Equal("1,123456789012.3456;", Rows(shop, "SELECT ID, D FROM D"));
				// This value has as many digits as the first insert, yet the test expects it to be
				// rejected with 1011.
				Assert.Equal(1011, Assert.Throws<EDBException>(() => Execute(shop, "INSERT INTO D VALUES (2, 922337203685477.5807)")).ErrorCode);
			}
		}

		[Fact]
		public void TextThatIsNoNumberOfTheTypeIsAConversionError()
		{
			using (EDBConnection shop = OpenShop())
			{
				Assert.Equal(1011, Assert.Throws<EDBException>(() => Rows(shop, "SELECT CAST('99999999999999999999' AS BIGINT) FROM Items")).ErrorCode);
				foreach (string cast in new[] { "CAST(:V AS FLOAT)", "CAST(:V AS DECIMAL(10,2))" })
					foreach (string text in new[] { "-", "1e" })
						using (EDBCommand command = new EDBCommand("SELECT ID FROM Items WHERE " + cast + " = Price", shop))
						{
							command.Parameters["V"].Value = text;
							// The reader is disposed at once, so the error must come from
							// executing the command, not from reading rows.
							Assert.Equal(1011, Assert.Throws<EDBException>(() => command.ExecuteReader().Dispose()).ErrorCode);
						}
			}
		}

		[Fact]
		public void NegativeIntervalWithAZeroFirstFieldKeepsItsSign()
		{
			using (EDBConnection shop = OpenShop())
			{
				// Values come back as counts: 1 millisecond, 5 months, and 60000 milliseconds for
				// one minute. Each count stays negative even though its leading field is zero.
				Assert.Equal("-1,-5,-60000;", Rows(shop, "SELECT INTERVAL '-0 00:00:00.001' DAY TO MSECOND, INTERVAL '-0-05' YEAR TO MONTH, INTERVAL '-0:01' HOUR TO MINUTE"));
				// Formatting back keeps the minus sign before the zero day field.
				Assert.Equal("-0 0:00:00.001", shop.DayTimeIntervalToSQLStr(-1, EDBDayTimeIntervalType.DayMSecond));
				Assert.Equal("-0-05", shop.YearMonthIntervalToSQLStr(-5, EDBYearMonthIntervalType.YearMonth));
			}
		}
	}
}
