/*
 * Checks that unescaping keeps escape characters that start no entity, in one pass, and turns
 * doubled ones into one.
 */
using Evberel.TelriTia.Data.Engine.Units;
using Xunit;

namespace Evberel.TelriTia.Data.Tests
{
	/// <summary>Functions of the engine's string unit that nothing in the provider reaches, called directly.</summary>
	public class StringUnitTests
	{
		[Fact]
		public void UnEscapingLeavesAnEscapeCharWithoutAFollowingEntity()
		{
			Assert.Equal("a<b&", edbstring.UnEscapeXMLString("a&lt;b&"));
			// The "&" produced from "&amp;" is not scanned again, so "lt" stays literal text.
			Assert.Equal("x &lt", edbstring.UnEscapeXMLString("x &amp;lt"));
			Assert.Equal("x &lt", edbstring.UnEscapeXMLString("x &lt"));
			Assert.Equal("a\"b\\", edbstring.UnEscapeJSON("a\\\"b\\"));
		}

		[Fact]
		public void UnEscapingADoubledEscapeCharLeavesOneCopy()
		{
			Assert.Equal("a#b", edbstring.UnEscape("a##b", '#'));
			// Trace: "##" gives "#", "#b" gives "b", "#%" gives "%", and the trailing lone "#" is
			// kept.
			Assert.Equal("#b%#", edbstring.UnEscape("###b#%#", '#'));
		}
	}
}
