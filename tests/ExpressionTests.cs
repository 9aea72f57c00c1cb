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
				Task<string> like = Task.Run(() => Rows(shop, "SELECT '100%' LIKE '100#%' ESCAPE '#', 'a_' LIKE 'a#_' ESCAPE '#', 'ab' LIKE 'a#_' ESCAPE '#' FROM Items WHERE ID = 1"));
				Assert.True(like.Wait(TimeSpan.FromSeconds(60)));
				Assert.Equal("True,True,False;", like.Result);
			}
		}
	}
}
