using Controls;
using Xunit;

namespace CNCImageCarve.Tests
{
    public class RollupPanelTests
    {
        [Fact]
        public void RollsUpToItsHeaderAndBackToItsHeight()
        {
            RollupPanel panel = new RollupPanel();
            panel.Height = 150;
            panel.Expanded = false;
            Assert.Equal(panel.HeaderHeight, panel.Height);
            panel.Expanded = true;
            Assert.Equal(150, panel.Height);
        }
    }
}
