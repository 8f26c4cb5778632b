using ZallaRen.AnalyticsProperties.Analyses.DebugAnalysis;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents.DebugAnalysis
{
    /// <summary>
    /// Represents the view properties for a debug list channel, extending 
    /// <see cref="DebugListChannelProperties"/> and implementing <see cref="IStandardChannelView"/>.
    /// </summary>
    public class DebugListChannelViewProperties : DebugListChannelProperties, IStandardChannelView
    {
        /// <inheritdoc cref="IStandardChannelView"/>
        public string AnalysisChannelId { get; set; }

        /// <summary>
        /// Explicit implementation exposes the base Description for the standard view interface, so
        /// reads and writes go straight to the base property.
        /// </summary>
        string IStandardChannelView.Description
        {
            get => base.Description;
            set => base.Description = value;
        }

        /// <inheritdoc cref="IStandardChannelView"/>
        public bool HasInputError { get; set; }
    }
}
