/*
 * Holds a macro output channel's settings together with the series calculated for it and its
 * analysis channel id. The explicit Description member routes IStandardChannelView to the base
 * property.
 */
using ZallaRen.AnalyticsProperties.Analyses.MacroOutputPresentation;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents.MacroOutputPresentation
{
    public sealed class MacroOutputAnalysisChannelViewProperties : MacroOutputAnalysisChannelProperties,
        IStandardChannelView
    {
        private Series m_series;

        public string AnalysisChannelId { get; set; }

        public bool HasInputError { get; set; }

        /// <summary>
        /// Raises a change notification so views redraw when a new result arrives.
        /// </summary>
        public Series Series
        {
            get => m_series;
            set => UpdateProperty(ref m_series, value);
        }

        string IStandardChannelView.Description
        {
            get => base.Description;
            set => base.Description = value;
        }
    }
}
