/*
 * Checks the percent label and fill width of Shove_ProState, a bar that is 360 pixels wide by
 * default. Each test sets GoWidth, which is the filled width, or it sets Width. It then reads the
 * label the bar writes. Resizing rescales the fill so that the percent stays the same. The tests
 * also cover the Is_Ok flag after the bar has been full for two updates, and a full bar collapsed
 * to zero width.
 */
using System.Windows.Forms;
using TelviRen;
using Xunit;

namespace SolteVex.Tests.TelviRen
{
    public class ShoveProStateTests
    {
        public ShoveProStateTests()
        {
            // xUnit builds a new instance for every test, so this runs before each test.
            TestDisplay.Ensure();
        }

        // The percent label moves between the bar's inner panels.
        private static Label PercentLabel(Control parent)
        {
            // Depth-first search: a direct Label child wins, otherwise the first Label found
            // inside a child, so the search finds the label wherever it currently sits.
            foreach (Control c in parent.Controls)
            {
                Label label = c as Label ?? PercentLabel(c);
                if (label != null)
                {
                    return label;
                }
            }
            // Null means no Label at any depth; a test reading Text would then fail with a
            // NullReferenceException.
            return null;
        }

        [Fact]
        public void FillWidthShowsItsShareOfTheBar()
        {
            Shove_ProState bar = new Shove_ProState();

            bar.GoWidth = 134;

            Assert.Equal(360, bar.Width);
            // 134 of 360 is about 37.2%, which is shown as the whole number 37.
            Assert.Equal("37%", PercentLabel(bar).Text);
        }

        [Fact]
        public void ResizeKeepsThePercentRoundingUp()
        {
            Shove_ProState bar = new Shove_ProState();
            bar.GoWidth = 134;

            bar.Width = 720;

            // 37% of 720 is 266.4, rounded up.
            Assert.Equal(267, bar.GoWidth);
            Assert.Equal("37%", PercentLabel(bar).Text);
        }

        [Fact]
        public void FullBarIsOkOnTheNextUpdate()
        {
            Shove_ProState bar = new Shove_ProState();

            bar.GoWidth = 360;
            Assert.Equal("100%", PercentLabel(bar).Text);
            // Reaching the full width alone does not set Is_Ok; the second full update below does.
            Assert.False(bar.Is_Ok);

            bar.GoWidth = 360;
            Assert.True(bar.Is_Ok);
        }

        [Fact]
        public void FullBarCollapsedToNoWidthKeepsItsPercent()
        {
            Shove_ProState bar = new Shove_ProState();
            bar.GoWidth = 360;

            // As docking collapses it: the resize sets the fill to the whole (zero) width.
            bar.Width = 0;

            // The fill follows the width down to zero, while the label still reports the last
            // share, 100%.
            Assert.Equal(0, bar.GoWidth);
            Assert.Equal("100%", PercentLabel(bar).Text);
        }
    }
}
