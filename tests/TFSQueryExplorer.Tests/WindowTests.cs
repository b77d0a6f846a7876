using System.IO;
using Xunit;

namespace TFSQueryExplorer.Tests
{
    public class WindowTests
    {
        [Fact]
        public void Command257ShowsTheWindowWhichAsksForAServerWhenNoneIsActive()
        {
            using (Explorer explorer = new Explorer(false))
            {
                Assert.Equal("TFS Query Explorer", explorer.Form.Text);
                Assert.True(explorer.Form.Visible);
                // LoadUI ran: it reads (and here first writes) the settings file, and replaces the
                // designer's node with its own.
                Assert.True(File.Exists(Explorer.SettingsFile));
                Assert.Single(explorer.Tree.Nodes);
                Assert.Equal("Please connect to a server using Team Explorer.", explorer.Tree.Nodes[0].Text);
                Assert.Equal("", explorer.Tree.Nodes[0].Name);
            }
        }
    }
}
