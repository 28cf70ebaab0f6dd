/*
 * Checks JsonBeautifier.FormatJson: each nesting level is indented four spaces, each value goes on
 * its own line and each colon is followed by a space, while commas, braces, colons and escaped
 * quotes inside strings stay as they are.
 */
using Assets.Editor;
using Xunit;

namespace Math.Tests
{
    public class JsonBeautifierTests
    {
        [Fact]
        public void IndentsNestedObjectsAndArrays()
        {
            // The expected text is built with Environment.NewLine so that it matches the
            // formatter's line breaks on any platform.
            var nl = System.Environment.NewLine;
            Assert.Equal("{" + nl + "    \"a\": [" + nl + "        1," + nl + "        2" + nl + "    ]" + nl + "}",
                JsonBeautifier.FormatJson("{\"a\":[1,2]}"));
        }

        [Fact]
        public void LeavesPunctuationInsideStringsAlone()
        {
            Assert.Equal("{" + System.Environment.NewLine + "    \"k\": \"x,{y}: \\\"z\\\"\"" + System.Environment.NewLine + "}",
                JsonBeautifier.FormatJson("{\"k\":\"x,{y}: \\\"z\\\"\"}"));
        }
    }
}
