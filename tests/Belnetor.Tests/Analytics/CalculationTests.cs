/*
 * Drives CalculationController over small trees of test analyses. StepAnalysis records each
 * announce, calculate and ready-input step in a list the test shares, so the tests can check how
 * often and in what order the controller calls each analysis. WaitingAnalysis holds its
 * calculation until the test releases a gate, which lets a test cancel a run in progress. Each
 * controller gets a RecordingErrorSink, whose Errors list shows the failures the controller
 * reported. Node, Settings and Controller build the nodes, an empty settings snapshot and the
 * controller with minimal collaborators.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Belnetor.ComApi;
using Xunit;
using ZallaRen;
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.SeriesList;
using ZallaRen.Analytics.Document;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Collections;
using ZallaRen.Common.Logging;
using ZallaRen.Logging;
using ZallaRen.UsageStatistics;

namespace Belnetor.Tests.Analytics
{
    // A document's calculation: the controller runs the analysis tree, announcing and calculating
    // each analysis once, a parent before its children, and hands back every result.
    public class CalculationTests
    {
        [Fact]
        public async Task TheTreeIsAnnouncedAndCalculatedEachOnceParentFirst()
        {
            // Shared by both analyses and sorted before the comparison below. The exact list then
            // proves each step happened once whatever the interleaving, and the IndexOf checks pin
            // only the order that matters.
            var steps = new List<string>();
            var child = Node("child", steps);
            var root = Node("root", steps, child);
            var (controller, errors) = Controller();
            var reported = new List<PartialCalculationResult>();
            // Collected so the test can check that some reported partial result says the child is
            // ready.
            controller.NodeCalculated += (_, e) => reported.Add(e);

            CalculationResultSnapshot snapshot = await controller.CalculateAsync(Settings(), root, new CalculationContext());

            Assert.True(snapshot.Success);
            Assert.True(snapshot.Results[root.AnalysisId].IsCalculated);
            Assert.True(snapshot.Results[child.AnalysisId].IsCalculated);
            // Each analysis runs each step once; the child is calculated on its parent's ready result.
            Assert.Equal(new[] { "child.announce", "child.calculate", "child.input", "root.announce", "root.calculate" }, steps.OrderBy(s => s).ToArray());
            Assert.True(steps.IndexOf("root.announce") < steps.IndexOf("root.calculate"));
            Assert.True(steps.IndexOf("child.announce") < steps.IndexOf("child.calculate"));
            // child.input is recorded only when the child's input is Ready, so this shows the
            // child waited for the root's calculation.
            Assert.True(steps.IndexOf("root.calculate") < steps.IndexOf("child.input"));
            Assert.Contains(reported, r => r.IsReadyFor(child.AnalysisId));
            // Once the returned task is awaited, the controller is expected to have left its busy
            // state.
            Assert.False(controller.CalculateIsBusy);
            Assert.Empty(errors.Errors);
        }

        [Fact]
        public async Task AFailingAnalysisIsReportedAndStopsWhatDependsOnIt()
        {
            var steps = new List<string>();
            var child = Node("child", steps);
            // The root throws only from DoCalculate, so it still announces; its calculation is
            // what fails.
            var root = Node("root", steps, child, fail: true);
            var (controller, errors) = Controller();

            CalculationResultSnapshot snapshot = await controller.CalculateAsync(Settings(), root, new CalculationContext());

            // A failed parent leaves its child uncalculated. The child's DoCalculate is never
            // called, and the failure is reported once, not once per node.
            Assert.False(snapshot.Results[root.AnalysisId].IsCalculated);
            Assert.False(snapshot.Results[child.AnalysisId].IsCalculated);
            Assert.DoesNotContain("child.calculate", steps);
            Assert.Single(errors.Errors);
            Assert.False(controller.CalculateIsBusy);
        }

        [Fact]
        public async Task ACalculationStartedAsTheLastOneCompletesCanStillBeCancelled()
        {
            // RunContinuationsAsynchronously keeps SetResult from running the waiting analysis's
            // continuation inline on the test's thread.
            var gate = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var next = new CalculationTreeNode(new WaitingAnalysis(gate.Task), Guid.NewGuid(), Array.Empty<CalculationTreeNode>(), new GlobalCalculationState());
            var (controller, _) = Controller();
            // Set by the completion handler below. The ??= lets only the first completion start a
            // run, so the second run's own completion does not start a third.
            Task<CalculationResultSnapshot>? second = null;
            // The controller is idle once it reports completion, so a completion handler may start the next run.
            controller.CalculateCompleted += (_, _) => second ??= controller.CalculateAsync(Settings(), next, new CalculationContext());

            // The test relies on the handler having started the second run by the time this await
            // returns, since second is used below as non-null.
            await controller.CalculateAsync(Settings(), Node("first", new List<string>()), new CalculationContext());

            // The next calculation waits in its analysis: it is running, so it is not cancelled and can be.
            Assert.False(controller.IsCancelled);
            // Not awaited; the next line expects the flag to be set by the call itself.
            controller.CalculateCancelAsync();
            Assert.True(controller.IsCancelled);
            // Releasing the gate lets the waiting analysis return true, yet the cancelled run is
            // expected not to mark it calculated.
            gate.SetResult(true);
            CalculationResultSnapshot snapshot = await second!;
            Assert.False(snapshot.Results[next.AnalysisId].IsCalculated);
        }

        /// <summary>
        /// A node with a fresh id, no child or one, and its own GlobalCalculationState; fail makes
        /// its analysis throw when calculating.
        /// </summary>
        private static CalculationTreeNode Node(string name, List<string> steps, CalculationTreeNode? child = null, bool fail = false)
            => new(new StepAnalysis(name, steps, fail), Guid.NewGuid(), child == null ? Array.Empty<CalculationTreeNode>() : new[] { child }, new GlobalCalculationState());

        /// <summary>
        /// An empty settings tree, with null! passed as the second argument.
        /// </summary>
        private static AnalysisPropertiesTree.AnalysisPropertiesTreeSnapshot Settings()
            => new(ImmutableSearchTree<Guid, ImmutableSearchTree<string, object>>.Empty, null!);

        /// <summary>
        /// A new sink per controller, so each test counts only its own errors.
        /// </summary>
        private static (CalculationController, RecordingErrorSink) Controller()
        {
            var errors = new RecordingErrorSink();
            return (new CalculationController(errors, NullLogger.Instance, new StatusMessages(), new SynchronizedForeground(), new NullUsageCounter()), errors);
        }

        /// <summary>
        /// Records its steps as name.announce, name.input and name.calculate. With fail it throws
        /// from DoCalculate before recording anything there, so a failing analysis leaves only its
        /// announce step.
        /// </summary>
        private sealed class StepAnalysis : IAnalysis
        {
            private readonly string m_name;
            private readonly List<string> m_steps;
            private readonly bool m_fail;

            public StepAnalysis(string name, List<string> steps, bool fail)
            {
                m_name = name;
                m_steps = steps;
                m_fail = fail;
            }

            public IAnalysisInformation AnalysisInformation { get; } = new SeriesListAnalysisInformation();

            public bool NeedDataForAnnouncement => false;

            /// <summary>
            /// Always succeeds; the first test checks that each node's announce comes before its
            /// calculate.
            /// </summary>
            public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
            {
                Add(m_name + ".announce");
                return Task.FromResult(true);
            }

            public Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
            {
                if (m_fail)
                    throw new InvalidOperationException("broken");
                // The null-conditional covers an analysis given no input. Only a Ready input
                // records name.input, before name.calculate.
                if (inputData?.CalculationResultState == CalculationResultState.Ready)
                    Add(m_name + ".input");
                Add(m_name + ".calculate");
                return Task.FromResult(true);
            }

            /// <summary>
            /// Every analysis of a test adds to the same list, so additions are locked in case the
            /// controller calls analyses on different threads.
            /// </summary>
            private void Add(string step)
            {
                lock (m_steps)
                    m_steps.Add(step);
            }
        }

        /// <summary>
        /// Announces at once but holds its calculation until the gate task completes, keeping a run
        /// in progress for as long as the test needs.
        /// </summary>
        private sealed class WaitingAnalysis : IAnalysis
        {
            private readonly Task m_gate;

            public WaitingAnalysis(Task gate) => m_gate = gate;

            public IAnalysisInformation AnalysisInformation { get; } = new SeriesListAnalysisInformation();

            public bool NeedDataForAnnouncement => false;

            public Task<bool> DoAnnounce(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
                => Task.FromResult(true);

            public async Task<bool> DoCalculate(ICalculationCoordinator coordinator, object taskId, AnalysisProperties analysisProperties, CalculationResult inputData, CalculationResult result)
            {
                await m_gate;
                return true;
            }
        }

        /// <summary>
        /// Returns a reference that holds the pushed message and has nothing to undo on Dispose;
        /// StatusMessage gives null!.
        /// </summary>
        private sealed class StatusMessages : IStatusMessageManager
        {
            public StatusMessage StatusMessage => null!;

            public IStatusMessageReference PushStatusMessage(string message) => new Reference { Message = message };

            private sealed class Reference : IStatusMessageReference
            {
                public string Message { get; set; } = "";

                public void Dispose()
                {
                }
            }
        }

        /// <summary>
        /// Keeps one text per user error or error report: the exception message, or the formatted
        /// text when a format is given, in which case the exception itself is not kept.
        /// </summary>
        internal sealed class RecordingErrorSink : IErrorSink
        {
            public List<string> Errors { get; } = new();

            public void ReportUserError(Exception exception) => Errors.Add(exception.Message);
            public void ReportUserError(string format, params object[] arguments) => Errors.Add(string.Format(format, arguments));
            public void ReportUserError(Exception exception, string format, params object[] arguments) => Errors.Add(string.Format(format, arguments));
            public void ReportError(Exception exception) => Errors.Add(exception.Message);
            public void ReportError(string format, params object[] arguments) => Errors.Add(string.Format(format, arguments));
            public void ReportError(Exception exception, string format, params object[] arguments) => Errors.Add(string.Format(format, arguments));
            /// <summary>
            /// Warnings and info throw, so a report of either comes out as an exception instead of
            /// a recorded entry.
            /// </summary>
            public void ReportWarning(Exception exception) => throw new NotSupportedException();
            public void ReportWarning(string format, params object[] arguments) => throw new NotSupportedException();
            public void ReportWarning(Exception exception, string format, params object[] arguments) => throw new NotSupportedException();
            public void ReportInfo(Exception exception) => throw new NotSupportedException();
            public void ReportInfo(string format, params object[] arguments) => throw new NotSupportedException();
            public void ReportInfo(Exception exception, string format, params object[] arguments) => throw new NotSupportedException();
        }
    }
}
