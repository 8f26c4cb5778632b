/*
 * Runs the edit commands of an analysis tree: adding, inserting, deleting, copying, cutting,
 * pasting, renaming, duplicating and moving nodes. Most commands have a matching Can… predicate
 * that serves as the command's CanExecute and is checked again inside the method, so a direct call
 * with a refused node does nothing. The tree changes themselves are delegated to the manuscript
 * view model in m_output. Add, insert, delete and rename also record a usage count through
 * Increment. Whether copy, paste, duplicate and move are offered depends on the capability flags
 * of the node and its neighbours.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;
using ZallaRen.Common.Logging;
using ZallaRen.UsageStatistics;
using ZallaRen.WpfClient.Documents;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.Modules.CommonDialogs;
using ZallaRen.WpfClient.ViewModels;
using CommunityToolkit.Mvvm.Input;

namespace Belnetor.MainApp.Documents {
    public sealed partial class AnalysisTreeOperations : PropertyChangedBase {
        private readonly IUsageCounter m_usageCounter;
        private readonly ILogger m_logger;
        private readonly IErrorSink m_errorSink;
        private readonly IProgressTrackerController m_progressTracker;
        private readonly Func<ICommonDialogController> m_commonDialogControllerFunc;
        /// <summary>
        /// Built once from the activity; for activity "Editor" the prefix is "MainApp.Editor.", and
        /// Increment("DeleteAnalysis") then counts "MainApp.Editor.DeleteAnalysis".
        /// </summary>
        private readonly string m_usageCounterPrefix;
        private readonly IFileDocument m_document;
        private readonly IManuscriptViewModel m_output;

        public AnalysisTreeOperations(IUsageCounter usageCounter, ILogger logger, IErrorSink errorSink, IProgressTrackerController progressTracker, Func<ICommonDialogController> commonDialogControllerFunc, IManuscriptViewModel output, IFileDocument document, string activity) {
            m_usageCounter = usageCounter;
            m_logger = logger;
            m_errorSink = errorSink;
            m_progressTracker = progressTracker;
            m_commonDialogControllerFunc = commonDialogControllerFunc;
            m_output = output;
            m_document = document;
            m_usageCounterPrefix = "MainApp." + activity + ".";
        }

        /// <summary>
        /// Expects exactly two elements, the target node and then the analysis to add; any other
        /// shape or type is ignored without a message.
        /// </summary>
        [RelayCommand]
        private void AddAnalysisAfter(object?[]? parameter) {
            if (parameter == null || parameter.Length != 2) {
                return;
            }

            if (!(parameter[0] is AnalysisViewModel or)) {
                return;
            }

            if (!(parameter[1] is IAnalysisInformation ai)) {
                return;
            }

            m_logger.LogDebug($"AddAnalysisAfter '{or.AnalysisName}', '{ai.AnalysisName}'.");

            try {
                // A throw from the call or from awaiting the task lands in the catch, which skips
                // the expanding and counting below.
                Task task = m_output.AddAnalysisAfter(or, ai);
                m_progressTracker.Await(task, default, "Adding analysis");
                or.IsExpanded = true;
                Increment("AddAnalysis." + ai.AnalysisName);
            } catch (Exception exception) {
                m_errorSink.ReportError(exception, "Failed to add analysis.");
            }
        }

        [RelayCommand]
        private void InsertAnalysisBefore(object?[]? parameter) {
            if (parameter == null || parameter.Length != 2) {
                return;
            }

            if (!(parameter[0] is AnalysisViewModel old)) {
                return;
            }

            if (!(parameter[1] is IAnalysisInformation ai)) {
                return;
            }

            m_logger.LogDebug($"InsertAnalysisBefore '{old.AnalysisName}', '{ai.AnalysisName}'.");
            // Unlike AddAnalysisAfter there is no try/catch here; a failure is read from
            // task.Exception after the tracker returns.
            Task task = m_output.InsertAnalysisBefore(old, ai);
            m_progressTracker.ShowProgressTracker(task, default, "Inserting analysis");

            if (task.Exception != null) {
                m_errorSink.ReportError(task.Exception, "Failed to insert analysis.");
            }

            // This runs whether or not the task faulted above.
            old.IsExpanded = true;
            Increment("InsertAnalysis." + ai.AnalysisName);
        }

        /// <summary>
        /// Null counts as a SeriesList node, so both the null case and the node named "SeriesList"
        /// cannot be deleted or renamed.
        /// </summary>
        private static bool IsAnalysisNotSeriesList(AnalysisViewModel? analysis) => analysis != null && analysis.AnalysisInformation.AnalysisName != "SeriesList";

        private static bool CanDeleteSelectedAnalysis(AnalysisViewModel? analysis) => IsAnalysisNotSeriesList(analysis);

        [RelayCommand(CanExecute = nameof(CanDeleteSelectedAnalysis))]
        private void DeleteSelectedAnalysis(AnalysisViewModel? analysis) {
            if (!CanDeleteSelectedAnalysis(analysis)) {
                return;
            }

            m_logger.LogDebug($"DeleteSelectedAnalysis '{analysis!.AnalysisName}'.");
            // Passes false, whereas DeleteSelectedAnalysisWithChildren passes true for the same
            // node.
            m_output.RemoveAnalysis(analysis, false);
            Increment("DeleteAnalysis");
        }

        /// <summary>
        /// Also needs at least one child, so this command is disabled on leaves.
        /// </summary>
        private static bool CanDeleteSelectedAnalysisWithChildren(AnalysisViewModel? analysis) => CanDeleteSelectedAnalysis(analysis) && analysis!.Children.Any();

        [RelayCommand(CanExecute = nameof(CanDeleteSelectedAnalysisWithChildren))]
        private void DeleteSelectedAnalysisWithChildren(AnalysisViewModel? analysis) {
            if (!CanDeleteSelectedAnalysisWithChildren(analysis)) {
                return;
            }

            m_logger.LogDebug($"DeleteSelectedAnalysisWithChildren '{analysis!.AnalysisName}'.");
            m_output.RemoveAnalysis(analysis, true);
            Increment("DeleteAnalysisWithChildren");
        }

        /// <summary>
        /// Allowed only when the node's output carries AnalysisProperties or TimeSeries; output
        /// with neither flag, such as ParameterSet alone, gives 0 and false.
        /// </summary>
        private static bool CanCopyAnalysis(AnalysisViewModel? analysis) {
            if (analysis?.AnalysisInformation == null) {
                return false;
            }

            AnalysisDataCapabilities at = analysis.CalculateOutputCapabilities();
            return (at & (AnalysisDataCapabilities.AnalysisProperties | AnalysisDataCapabilities.TimeSeries)) != 0;
        }

        [RelayCommand(CanExecute = nameof(CanCopyAnalysis))]
        private void CopyAnalysis(AnalysisViewModel? analysis) {
            if (!CanCopyAnalysis(analysis)) {
                return;
            }

            // Copy passes the document path, while CutAnalysis passes null for the same argument.
            m_output.CopyAnalysisToClipboard(analysis!, m_document.Path);
        }

        private static bool CanCutAnalysis(AnalysisViewModel? analysis) => CanCopyAnalysis(analysis);

        [RelayCommand(CanExecute = nameof(CanCutAnalysis))]
        private void CutAnalysis(AnalysisViewModel? analysis) {
            if (!CanCutAnalysis(analysis)) {
                return;
            }

            // A cut is a copy followed by the same removal as a plain delete (false); no usage
            // count is recorded.
            m_output.CopyAnalysisToClipboard(analysis!, null);
            m_output.RemoveAnalysis(analysis!, false);
        }

        /// <summary>
        /// Not static, because the answer depends on what is currently on the clipboard, queried
        /// through m_output.
        /// </summary>
        private bool CanPasteAnalysis(AnalysisViewModel? analysis) {
            // Pasting is offered onto any node whose output the analysis on the clipboard takes.
            if (analysis?.AnalysisInformation == null) {
                return false;
            }

            AnalysisDataCapabilities outputCapabilities = analysis.CalculateOutputCapabilities();

            return m_output.HasCompatibleAnalysisPropertiesOnClipboard(outputCapabilities);
        }

        [RelayCommand(CanExecute = nameof(CanPasteAnalysis))]
        private void PasteAnalysis(AnalysisViewModel? analysis) {
            if (!CanPasteAnalysis(analysis)) {
                return;
            }

            m_output.PasteAnalysisFromClipboard(analysis!);
        }

        private static bool CanRenameSelectedAnalysis(AnalysisViewModel? analysis) => IsAnalysisNotSeriesList(analysis);

        [RelayCommand(CanExecute = nameof(CanRenameSelectedAnalysis))]
        private void RenameSelectedAnalysis(AnalysisViewModel? analysis) {
            if (!CanRenameSelectedAnalysis(analysis)) {
                return;
            }

            ICommonDialogController cdc = m_commonDialogControllerFunc();
            // The dialog opens pre-filled with the current description; a null result leaves the
            // description and counter unchanged.
            string? name = cdc.ShowTextDialog("Rename analysis", "Enter new analysis name", "renameanalysisdialog", analysis!.AnalysisDescription);
            if (name != null) {
                analysis.AnalysisDescription = name;
                Increment("RenameAnalysis");
            }
        }

        /// <summary>
        /// Refused when the output includes ParameterSet or when the node's input accepts Source;
        /// for example, a node taking Source as input cannot be duplicated whatever it outputs.
        /// </summary>
        private static bool CanDuplicateAnalysis(AnalysisViewModel? analysis) {
            if (analysis?.AnalysisInformation == null) {
                return false;
            }

            AnalysisDataCapabilities at = analysis.CalculateOutputCapabilities();
            if ((at & AnalysisDataCapabilities.ParameterSet) != 0) {
                return false;
            }

            return (analysis.AnalysisInformation.InputCapabilities & AnalysisDataCapabilities.Source) == 0;
        }

        [RelayCommand(CanExecute = nameof(CanDuplicateAnalysis))]
        private void DuplicateAnalysis(AnalysisViewModel? analysis) {
            if (!CanDuplicateAnalysis(analysis)) {
                return;
            }

            m_output.DuplicateAnalysis(analysis!);
        }

        /// <summary>
        /// The ?. chain handles a null node, so MoveAnalysisUp can pass its nullable argument
        /// through; a node without a grandparent cannot move up.
        /// </summary>
        private static bool CanMoveAnalysisUp(AnalysisViewModel analysis) {
            if (analysis?.Parent?.Parent == null) {
                return false;
            }

            //We don't support this command arg if the parent has two children:
            if (analysis.Parent.Children.Any(c => c != analysis && (c.AnalysisInformation.OutputCapabilities & AnalysisDataCapabilities.NeedsFakeParent) == 0)) {
                return false;
            }

            // The node must accept what the grandparent outputs; for example a grandparent giving
            // TimeSeries and a node wanting only Source share no flag and the move is refused.
            AnalysisDataCapabilities grandparentCapabilities = analysis.Parent.Parent.CalculateOutputCapabilities();
            if ((grandparentCapabilities & analysis.AnalysisInformation.InputCapabilities) == AnalysisDataCapabilities.None) {
                return false;
            }

            // This is what the node would output if placed directly under the grandparent: the
            // grandparent flags that the node passes through (its TransitiveCapabilities), plus
            // the node's own output.
            AnalysisDataCapabilities inputCapabilities = (grandparentCapabilities & analysis.AnalysisInformation.TransitiveCapabilities) | analysis.AnalysisInformation.OutputCapabilities;
            // In the new order the parent receives the node's output, so it must accept at least
            // one of those flags.
            if ((analysis.Parent.AnalysisInformation.InputCapabilities & inputCapabilities) == AnalysisDataCapabilities.None) {
                return false;
            }

            // This is what the parent would then output to the node's current children, computed
            // the same way as inputCapabilities.
            AnalysisDataCapabilities newCapabilitiesForChildren = (inputCapabilities & analysis.Parent.AnalysisInformation.TransitiveCapabilities) | analysis.Parent.AnalysisInformation.OutputCapabilities;

            // Each current child must pass its own consistency check against that new output, or
            // the move is refused.
            return analysis.Children.All(child => child.CheckInputRequirementsConsistency(newCapabilitiesForChildren));
        }

        [RelayCommand(CanExecute = nameof(CanMoveAnalysisUp))]
        private void MoveAnalysisUp(AnalysisViewModel? analysis) {
            if (!CanMoveAnalysisUp(analysis!)) {
                return;
            }

            m_output.MoveAnalysisUp(analysis!);
        }

        /// <summary>
        /// Every count is recorded under m_usageCounterPrefix.
        /// </summary>
        private void Increment(string text) {
            m_usageCounter.Increment(m_usageCounterPrefix + text);
        }
    }
}
