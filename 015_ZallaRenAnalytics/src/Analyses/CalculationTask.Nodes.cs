using System;
using System.Threading;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;

namespace ZallaRen.Analytics.Analyses
{
    /// <summary>
    /// The announcement and calculation of one node: the analysis works on its own result, which is
    /// writable only while it runs; the node's snapshot is then handed to the foreground.
    /// </summary>
    internal sealed partial class CalculationTask
    {
        private async Task Announce(CalculationTreeNode node)
        {
            CalculationResult result = node.CalculationResult;
            AnalysisProperties analysisProperties = m_settings.GetAnalysisProperties(node.AnalysisId);
            bool announced = !CancellationPending && await Run(node, "announce",
                () => node.Analysis.DoAnnounce(this, node, analysisProperties, node.InputResult, result)).ConfigureAwait(false);
            if (!announced || CancellationPending)
            {
                // Analyses below this one have no announced input, so the run stops here. The
                // result is writable again while it is cleared.
                result.MakeReadWrite();
                CancelledDuringAnnounce(node, true);
                result.MakeReadOnly();
                CalculateCancel();
                return;
            }

            result.CalculationResultState = CalculationResultState.Announced;
            bool allAnnounced = Interlocked.Increment(ref m_announced) == m_calculationStatus.Count;
            await ReportNode(node).ConfigureAwait(false);
            // The announcement of a node that needs no data for it is worth one unit of progress.
            IncrementProgress(node.Analysis.NeedDataForAnnouncement ? 0 : 1, allAnnounced);
        }

        private async Task Calculate(CalculationTreeNode node)
        {
            if (CancellationPending || node.CalculationResult.CalculationResultState != CalculationResultState.Announced)
            {
                CancelledDuringCalculate(node, CancellationPending);
                return;
            }

            CalculationResult result = node.CalculationResult;
            bool calculated = await Run(node, "calculate",
                () => node.Analysis.DoCalculate(this, node, result.AnalysisProperties ?? m_settings.GetAnalysisProperties(node.AnalysisId), node.InputResult, result)).ConfigureAwait(false);
            if (!calculated || CancellationPending)
            {
                CancelledDuringCalculate(node, true);
                CalculateCancel();
                return;
            }

            if (!CheckListConsistency(node) || !CheckTimeSeriesConsistency(node) || !CheckOrdinalSeriesConsistency(node))
            {
                m_usageCounter.IncrementError("Framework.Analysis." + node.Analysis.AnalysisInformation.AnalysisName);
                CalculateCancel();
                return;
            }

            result.CalculationResultState = CalculationResultState.Ready;
            await ReportNode(node).ConfigureAwait(false);
            // What the analysis did not report of its 100 units is added now that it is done.
            int remaining = 100 - m_calculationStatus[node].CalculationProgress;
            if (remaining > 0)
            {
                m_calculationStatus[node].AddProgress(remaining);
                IncrementProgress(remaining, false);
            }
        }

        /// <summary>
        /// Runs one step of the analysis with its result writable; a failure is reported and counts
        /// as false.
        /// </summary>
        private async Task<bool> Run(CalculationTreeNode node, string step, Func<Task<bool>> action)
        {
            CalculationResult result = node.CalculationResult;
            result.MakeReadWrite();
            try
            {
                return await action().ConfigureAwait(false);
            }
            catch (OperationCanceledException) when (CancellationPending)
            {
                return false;
            }
            catch (Exception e)
            {
                string name = node.Analysis.AnalysisInformation.AnalysisName;
                m_logger.LogError(e, $"Failed to {step} {name}");
                m_usageCounter.IncrementError("Framework.Analysis." + name);
                m_errorSink.ReportError("Failed to {0} '{1}': {2}", step, node.Analysis.AnalysisInformation.DisplayName, e.Message);
                return false;
            }
            finally
            {
                result.MakeReadOnly();
            }
        }

        private Task ReportNode(CalculationTreeNode node)
        {
            var partialResult = new PartialCalculationResult(new FullReadOnlyCalculationResult(node.CalculationResult));
            return m_foregroundTaskScheduler.BeginInvoke(() => m_nodeCompleted(partialResult));
        }
    }
}
