/*
 * Checks that year and year-month interval values read from a reader can go back in as parameters,
 * both inserted and compared, without changing.
 */
using System.Data;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		[Fact]
		public void YearMonthIntervalsReadBackGoBackAsParameters()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE TABLE I (ID INTEGER, IY INTERVAL YEAR, YM INTERVAL YEAR TO MONTH)");
				Execute(shop, "INSERT INTO I VALUES (1, INTERVAL '2' YEAR, INTERVAL '1-3' YEAR TO MONTH)");
				object iy, ym;
				using (EDBCommand select = new EDBCommand("SELECT IY, YM FROM I", shop))
				using (IDataReader reader = select.ExecuteReader())
				{
					Assert.True(reader.Read());
					iy = reader.GetValue(0);
					ym = reader.GetValue(1);
				}
				using (EDBCommand insert = new EDBCommand("INSERT INTO I VALUES (2, :IY, :YM)", shop))
				{
					insert.Parameters["IY"].Value = iy;
					insert.Parameters["YM"].Value = ym;
					Assert.Equal(1, insert.ExecuteNonQuery());
				}
				// Year-month intervals print as months: 2 years is 24 and 1 year 3 months is 15.
				// Row 2 must equal row 1.
				Assert.Equal("1,24,15;2,24,15;", Rows(shop, "SELECT ID, IY, YM FROM I ORDER BY ID"));
				using (EDBCommand count = new EDBCommand("SELECT COUNT(*) FROM I WHERE IY = :P", shop))
				{
					count.Parameters["P"].Value = iy;
					// Both rows hold the same IY, so comparing against the value read back finds
					// 2.
					Assert.Equal(2, System.Convert.ToInt32(count.ExecuteScalar()));
				}
			}
		}
	}
}
