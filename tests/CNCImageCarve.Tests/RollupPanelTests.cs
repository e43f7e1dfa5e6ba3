/*
 * Drives a RollupPanel with left clicks sent straight to its protected click handler: a header
 * click rolls the panel up to HeaderHeight, and a second click restores the earlier height.
 */
using System.Windows.Forms;
using Controls;
using Xunit;

namespace CNCImageCarve.Tests
{
    public class RollupPanelTests
    {
        static void Click(RollupPanel p, int y)
        {
            R.Call(p, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 10, y, 0));
        }

        /// <summary>
        /// y 21 still counts as the header and y 22 does not, so these two rows sit on either side
        /// of the header's edge.
        /// </summary>
        [Theory]
        [InlineData(21, true)]
        [InlineData(22, false)]
        public void OnlyAClickOnTheHeaderRollsUp(int y, bool rolls)
        {
            RollupPanel p = new RollupPanel { Height = 150 };
            Click(p, y);
            Assert.Equal(rolls ? p.HeaderHeight : 150, p.Height);
        }

        [Fact]
        public void UnrollingRestoresTheHeightFromBeforeRollingUp()
        {
            RollupPanel p = new RollupPanel { Height = 150 };
            Click(p, 5);
            p.Height = 80;   // layout squeezing the rolled-up panel is not remembered
            Click(p, 5);
            Assert.Equal(150, p.Height);
        }
    }
}
