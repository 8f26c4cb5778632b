/*
 * Checks how the status message stack behaves around a calculation. One StatusMessageManager is
 * shared by a CalculationController and by an analysis that records the message it sees while
 * calculating. The test pushes an outer message, runs a one-node calculation tree inside it, and
 * then disposes the pushed message. It expects Calculating... while the analysis runs, the outer
 * message after the calculation returns, and the empty message once the outer one is disposed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Belnetor.ComApi;
using Xunit;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Logging;
using ZallaRen.Logging;
using ZallaRen.UsageStatistics;

namespace Belnetor.Tests.Analytics
{
    // The status line while a document calculates: the controller's message shows over an earlier
    // one while it runs, and the earlier one shows again when it ends.
    public class StatusMessageTests
    {
        [Fact]
        public async Task TheCalculationShowsItsMessageUntilItEnds()
        {
            // The same manager goes to both the controller and the analysis, so the analysis reads
            // the very stack the controller pushes to.
            var status = new StatusMessageManager();
            var controller = new CalculationController(new ZallaRen.AnalyticsProperties.Services.ErrorSink(), NullLogger.Instance, status, new SynchronizedForeground(), new NullUsageCounter());
            var analysis = new ReadingAnalysis(status);
            // A root with no children, so the controller calculates this single analysis only.
            var root = new CalculationTreeNode(analysis, Guid.NewGuid(), Array.Empty<CalculationTreeNode>(), new GlobalCalculationState());

            // Disposing the handle that PushStatusMessage returns removes this message, and the
            // final assertion checks exactly that.
            using (var download = status.PushStatusMessage("Downloading newsfeed..."))
            {
                // The snapshot wraps an empty property tree.
                await controller.CalculateAsync(new AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot(ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>>.Empty, null!), root, new CalculationContext());

                Assert.Equal(["Calculating..."], analysis.Seen);
                Assert.Equal("Downloading newsfeed...", status.StatusMessage.Text);
            }

            Assert.Equal(StatusMessage.Empty, status.StatusMessage);
        }

        /// <summary>
        /// Records the status text it sees during DoCalculate. Announcing succeeds without doing
        /// anything, and the analysis needs no data for the announcement.
        /// </summary>
        private sealed class ReadingAnalysis : IAnalysis
        {
            private readonly IStatusMessageManager m_status;

            public ReadingAnalysis(IStatusMessageManager status) => m_status = status;

            public List<string> Seen { get; } = new();

            public IAnalysisInformation AnalysisInformation { get; } = new SeriesListAnalysisInformation();

            public bool NeedDataForAnnouncement => false;

            public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result) => Task.FromResult(true);

            public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
            {
                // The message is read while the controller's calculation is in progress, which is
                // the moment the test cares about.
                Seen.Add(m_status.StatusMessage.Text);
                return Task.FromResult(true);
            }
        }
    }
}
