namespace ZallaRen.Analytics.Analyses {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using ZallaRen.Analytics.Document;

    /// <summary>
    ///     A tree node used in the <see cref="CalculationTree" />. Holds the actual <see cref="IAnalysis" /> and
    ///     references to any input nodes.
    /// </summary>
    public sealed class CalculationTreeNode {
        /// <summary>
        ///     Initializes a new instance of the <see cref="CalculationTreeNode" /> class.
        /// </summary>
        /// <param name="analysis">The indicator.</param>
        /// <param name="analysisId">The indicator key.</param>
        /// <param name="children">The input nodes.</param>
        /// <param name="globalState">The state.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="analysis" /> or <paramref name="children" /> or
        ///     <paramref name="globalState" /> is <c>null</c>.
        /// </exception>
        public CalculationTreeNode(IAnalysis analysis, Guid analysisId, IEnumerable<CalculationTreeNode> children,
                                   GlobalCalculationState globalState) {
            ArgumentNullExceptionEx.ThrowIfNull(analysis,    nameof(analysis));
            ArgumentNullExceptionEx.ThrowIfNull(globalState, nameof(globalState));
            ArgumentNullExceptionEx.ThrowIfNull(children,    nameof(children));

            Analysis = analysis;

            // The children are copied into a private list before wrapping, so a lazy or
            // later-modified sequence from the caller cannot change this node's inputs.
            var childrenList = new List<CalculationTreeNode>();
            childrenList.AddRange(children);
            Children = new ReadOnlyCollection<CalculationTreeNode>(childrenList);

            AnalysisId        = analysisId;
            // Each node built this way owns a fresh result keyed by its own analysis id and
            // sharing the given global state.
            CalculationResult = new CalculationResult(analysisId, globalState);

            // Each input node receives this node's result as its InputResult, so results flow from
            // parent to children; a node shared by two parents keeps only the last parent's
            // result.
            foreach (var child in Children) {
                child.InputResult = CalculationResult;
            }
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="CalculationTreeNode" /> class.
        /// </summary>
        /// <param name="analysis">The indicator.</param>
        /// <param name="analysisId">The indicator key.</param>
        /// <param name="calculationResult">The calculation result.</param>
        /// <param name="children">The input nodes.</param>
        /// <param name="globalState">The state.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="analysis" /> or <paramref name="calculationResult" /> or
        ///     <paramref name="children" /> or <paramref name="globalState" /> is <c>null</c>.
        /// </exception>
        public CalculationTreeNode(IAnalysis analysis, Guid analysisId, CalculationResult calculationResult,
                                   IEnumerable<CalculationTreeNode> children,
                                   GlobalCalculationState globalState) {
            // This overload reuses a supplied result instead of creating one, so several nodes can
            // share the same CalculationResult.
            ArgumentNullExceptionEx.ThrowIfNull(analysis,           nameof(analysis));
            ArgumentNullExceptionEx.ThrowIfNull(globalState,        nameof(globalState));
            ArgumentNullExceptionEx.ThrowIfNull(children,           nameof(children));
            ArgumentNullExceptionEx.ThrowIfNull(calculationResult, nameof(calculationResult));

            Analysis = analysis;

            var childrenList = new List<CalculationTreeNode>();
            childrenList.AddRange(children);
            Children = new ReadOnlyCollection<CalculationTreeNode>(childrenList);

            AnalysisId        = analysisId;
            // The supplied result is stored as given; nothing checks that its id matches
            // analysisId.
            CalculationResult = calculationResult;

            foreach (var child in Children) {
                child.InputResult = CalculationResult;
            }
        }

        /// <summary>
        ///     Gets the input indicators.
        /// </summary>
        /// <value>The input indicators.</value>
        public IReadOnlyCollection<CalculationTreeNode> Children { get; }

        /// <summary>
        ///     Gets the indicator.
        /// </summary>
        /// <value>The indicator.</value>
        public IAnalysis  Analysis          { get; }

        /// <summary>
        ///     Gets the actual value.
        /// </summary>
        public CalculationResult CalculationResult { get; }

        /// <summary>
        /// Stays null until a parent node is built with this node among its children; a root node
        /// keeps null.
        /// </summary>
        public CalculationResult InputResult       { get; set; } = null!;

        /// <summary>
        /// Returns true when this node or any node below it carries the given analysis id; a null
        /// id always returns false.
        /// </summary>
        public bool IsParentOfOrSame(Guid? analysisId) {
            if (analysisId is null) {
                return false;
            }

            // Comparing a Guid with a Guid? lifts the comparison, which is already known to be
            // non-null here.
            if (AnalysisId == analysisId) {
                return true;
            }

            // A leaf with a different id ends the recursion here.
            if (Children.Count == 0) {
                return false;
            }

            // Depth-first search that stops at the first matching child; a cycle among nodes would
            // recurse without end.
            return Children.Any(c => c.IsParentOfOrSame(analysisId));
        }

        public Guid AnalysisId { get; }
    }
}
