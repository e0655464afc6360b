using System.Collections;
using Xunit;

namespace SolteVex.Tests.Desktop
{
    /// <summary>
    /// CssStyle_Square, the 方框 page of the designer's style dialog: it reads width, height,
    /// padding and margin from the style's table and writes them back.
    /// </summary>
    public class CssStyleSquareTests
    {
        [Fact]
        public void KeywordWidthIsWrittenBackAsRead()
        {
            Hashtable style = new Hashtable { { "width", "inherit" }, { "height", "20px" } };

            using (CssStyle_Square square = new CssStyle_Square(style))
            {
                square.UpdateCss(ref style);
            }

            Assert.Equal("inherit", style["width"]);
            Assert.Equal("20px", style["height"]);
        }
    }
}
