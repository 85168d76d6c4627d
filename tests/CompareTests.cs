using System;
using System.Threading;
using Welletec.Pilot.LoodsmanViewer.Compare;
using Xunit;

namespace Visualizer.Tests
{
    /// <summary>
    /// The compare manager's auto mode, with the worker's completion held back as the UI thread
    /// would hold it while busy.
    /// </summary>
    public class CompareTests
    {
        private class HeldContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback callback, object state)
            {
            }
        }

        [Fact]
        public void AutoCompare_WaitsForTwoDocumentsInComparison()
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new HeldContext());
            var holder = new CompareManagerHolder();
            try
            {
                var manager = holder.GetCompareManagerInstance();
                manager.IsAuto = true;

                Assert.False(manager.IsBusy);
            }
            finally
            {
                holder.ClearManager();
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }
    }
}
