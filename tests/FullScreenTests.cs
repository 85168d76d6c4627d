/*
 * Checks the history pane's view of full-screen data through FullScreenDataAdapter. A false return
 * from the host surfaces as a LoodsmanException carrying the host's last error. HistoryViewModel
 * lists versions newest first, finds the version being shown by its file name, and gives the file
 * of the version before it.
 */
using System.Linq;
using Visualizer.Tools;
using Welletec.Pilot.LoodsmanViewer.History;
using Xunit;

namespace Visualizer.Tests
{
    /// <summary>
    /// The full-screen data as the history pane reads it through the adapter.
    /// </summary>
    public class FullScreenTests
    {
        [Fact]
        public void FullScreenDataAdapter_TurnsAFailedCallIntoTheHostsError()
        {
            var data = new FakeFullScreenData { Fail = true, LastError = "file is locked" };
            data.Versions.Add(new[] { "a.xps" });

            var error = Assert.Throws<LoodsmanException>(() => new FullScreenDataAdapter(data).GetFile(0));

            Assert.Equal("file is locked", error.Message);
        }

        [Fact]
        public void HistoryViewModel_ListsNewestFirstAndFollowsTheVersionShown()
        {
            var data = new FakeFullScreenData();
            data.Versions.Add(new[] { "v0.xps", "v1.xps", "v2.xps" });
            var history = new HistoryViewModel(new FullScreenDataAdapter(data), null);

            history.ReceiveHistory(0);
            // Three versions oldest first come out as indices 2, 1, 0.
            Assert.Equal(new[] { 2, 1, 0 }, history.HistoryCollection.Select(item => item.Index));

            history.SetCurrentVersion("v1.xps");
            Assert.Equal(1, history.SelectedItem.Index);
            Assert.Equal("v0.xps", history.GetPreviousVersion());

            history.SetCurrentVersion("v0.xps");
            Assert.Equal(0, history.SelectedItem.Index);
            // Version 0 has no earlier version, which is reported as an empty string rather than
            // null.
            Assert.Equal(string.Empty, history.GetPreviousVersion());
        }
    }
}
