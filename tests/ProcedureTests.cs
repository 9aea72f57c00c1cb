/*
 * Checks ITERATE in WHILE and REPEAT loops, RETURN inside IF and inner blocks, and FETCH from an
 * empty cursor. RunScript wraps a body in a SCRIPT whose OUT parameter s the body sets and the
 * test reads.
 */
using System;
using System.Threading.Tasks;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	public partial class LocalConnectionTests
	{
		/// <summary>Runs SCRIPT (OUT s INTEGER) with the body given, within a minute, and gives s.</summary>
		static object RunScript(EDBConnection connection, string body)
		{
			using (EDBCommand script = new EDBCommand("SCRIPT (OUT s INTEGER) BEGIN " + body + " END", connection))
			{
				script.Prepare();
				// Running on a task with a one-minute limit turns a loop that never ends into a
				// failed assertion instead of a hung test.
				Task run = Task.Run(() => script.ExecuteNonQuery());
				Assert.True(run.Wait(TimeSpan.FromSeconds(60)));
				return script.Parameters["s"].Value;
			}
		}

		[Fact]
		public void IterateInWhileTestsTheConditionAgain()
		{
			using (EDBConnection shop = OpenShop())
			{
				// i goes 1, 2, 3; at 3 ITERATE skips the addition, so s = 1 + 2 = 3, and the
				// recheck of i < 3 ends the loop.
				Assert.Equal(3, RunScript(shop, "DECLARE i INTEGER DEFAULT 0; SET s = 0; WHILE i < 3 DO SET i = i + 1; IF i = 3 THEN ITERATE; END IF; SET s = s + i; END WHILE;"));
				Assert.Equal(3, RunScript(shop, "DECLARE i INTEGER DEFAULT 0; WHILE i < 3 DO SET i = i + 1; ITERATE; END WHILE; SET s = i;"));
			}
		}

		[Fact]
		public void IterateInRepeatTestsTheUntilCondition()
		{
			// At i = 1 ITERATE skips the addition but UNTIL is still tested, so s gets 2 and 3,
			// giving 5.
			using (EDBConnection shop = OpenShop())
				Assert.Equal(5, RunScript(shop, "DECLARE i INTEGER DEFAULT 0; SET s = 0; REPEAT SET i = i + 1; IF i = 1 THEN ITERATE; END IF; SET s = s + i; UNTIL i >= 3 END REPEAT;"));
		}

		[Fact]
		public void ReturnRightAfterThenIsParsed()
		{
			using (EDBConnection shop = OpenShop())
			{
				Execute(shop, "CREATE FUNCTION Sgn (IN x INTEGER) RETURNS INTEGER BEGIN IF x < 0 THEN RETURN -1; END IF; IF x = 0 THEN RETURN 0; END IF; RETURN 1; END");
				Assert.Equal("-1,0,1;", Rows(shop, "SELECT Sgn(-5), Sgn(0), Sgn(9) FROM Items WHERE ID = 1"));
			}
		}

		[Fact]
		public void ReturnInsideIfOrInnerBlockEndsTheFunction()
		{
			using (EDBConnection shop = OpenShop())
			{
				// NB(1) sets y to 2 in the inner block and returns 20 there, so the outer RETURN
				// y, which would give 2, is never reached.
				Execute(shop, "CREATE FUNCTION NB (IN x INTEGER) RETURNS INTEGER BEGIN DECLARE y INTEGER; BEGIN SET y = x + 1; RETURN y * 10; END; RETURN y; END");
				Execute(shop, "CREATE FUNCTION R (IN x INTEGER) RETURNS INTEGER BEGIN DECLARE r INTEGER; IF x < 0 THEN SET r = -1; RETURN r; END IF; IF x = 0 THEN SET r = 0; RETURN r; END IF; RETURN 1; END");
				Assert.Equal("20,-1,0,1;", Rows(shop, "SELECT NB(1), R(-5), R(0), R(9) FROM Items WHERE ID = 1"));
			}
		}

		[Fact]
		public void FetchOnAnEmptyLiveResultGivesNull()
		{
			using (EDBConnection shop = OpenShop())
			using (EDBCommand script = new EDBCommand("SCRIPT (OUT a VARCHAR(40)) BEGIN DECLARE C CURSOR FOR S; PREPARE S FROM 'SELECT Name FROM Items WHERE ID = 999'; OPEN C; SET a = 'init'; FETCH FIRST FROM C ('Name') INTO a; END", shop))
			{
				script.Prepare();
				// a is 'init' before the FETCH, so the null afterwards shows the FETCH with no row
				// wrote null into it.
				script.ExecuteNonQuery();
				Assert.Equal(DBNull.Value, script.Parameters["a"].Value);
			}
		}
	}
}
