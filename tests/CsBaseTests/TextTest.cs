/*
 * Tests the text helpers: hex strings, line and field splitting, CRLF joining, full-width and
 * half-width conversion, runs of Chinese characters and duplicate counts.
 */
using CsBase;
using Xunit;

public class TextTest
{
    [Fact]
    public void TextHelpersSplitJoinAndConvert()
    {
        Assert.Equal("00FF1A", new byte[] { 0, 255, 26 }.ToHexString());
        // CR and LF each split on their own, so a CRLF leaves an empty line between a and b.
        Assert.Equal(new[] { "a", "", "b" }, "a\r\nb".ToLines());
        Assert.Equal(new[] { "a", "b", "c" }, "a,b\nc".ToFields());
        Assert.Equal("a\r\nb", new[] { "a", "b" }.GetText());
        Assert.Equal("", new string[0].GetText());
        Assert.Equal("ＡＢ　１！", CsBaseEx.ToSBC("AB 1!"));
        Assert.Equal("AB 1!", CsBaseEx.ToDBC("ＡＢ　１！"));
        Assert.Equal(new[] { "中文", "汉字" }, CsBaseEx.GetCns("a中文b c汉字"));
        // Expects 2 for a list in which 2 and 3 each appear twice.
        Assert.Equal(2, new[] { 1, 2, 2, 3, 3 }.DuplicateCount());
    }
}
