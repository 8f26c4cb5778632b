/*
 * Describes something a style sheet can be applied to, either alone or across all charts in a
 * document, with a pinned-properties flag and undo transaction support.
 */
namespace ZallaRen.WpfClient.Modules.StyleSheet {
    using System;
    using System.Collections.Generic;

    using ZallaRen.AnalyticsProperties.Stylesheet;
    using ZallaRen.WpfClient.ViewModels;

    public interface IStyleSheetTarget {
        void ApplyAnalysisStyleSheet(AnalysisStyleSheet styleSheet, bool unpinProperties, bool excludeVariables);
        /// <summary>
        /// excludeCharts is optional and defaults to null.
        /// </summary>
        void ApplyAnalysisStyleSheetToAllChartsInDocument(AnalysisStyleSheet styleSheet, bool unpinProperties, bool excludeVariables, IEnumerable<Guid> excludeCharts = null);
        bool SupportsPinnedProperties { get; }
        ManuscriptViewModelUndoTransaction BeginUndoTransaction(string description = null);
    }
}
