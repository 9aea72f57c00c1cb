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
				Assert.Equal(3, RunScript(shop, "DECLARE i INTEGER DEFAULT 0; SET s = 0; WHILE i < 3 DO SET i = i + 1; IF i = 3 THEN ITERATE; END IF; SET s = s + i; END WHILE;"));
				Assert.Equal(3, RunScript(shop, "DECLARE i INTEGER DEFAULT 0; WHILE i < 3 DO SET i = i + 1; ITERATE; END WHILE; SET s = i;"));
			}
		}

		[Fact]
		public void IterateInRepeatTestsTheUntilCondition()
		{
			using (EDBConnection shop = OpenShop())
				Assert.Equal(5, RunScript(shop, "DECLARE i INTEGER DEFAULT 0; SET s = 0; REPEAT SET i = i + 1; IF i = 1 THEN ITERATE; END IF; SET s = s + i; UNTIL i >= 3 END REPEAT;"));
		}
	}
}
