/*
 * Configures one series of a pie chart: the input channel it draws from, its slices, and a Source
 * property naming InputChannelId as its variable target. Setters pass their backing field to
 * UpdateProperty.
 */
using ZallaRen.Analytics.Analyses;
using ZallaRen.Analytics.Analyses.CommonProperties;
using ZallaRen.Analytics.Document;
using Prism.Mvvm;
using System.Collections.ObjectModel;

namespace ZallaRen.WpfClient.Analyses.PieChart
{
    [ManuscriptGenerator]
    public class PieSeriesProperties : ChannelPropertiesBase
    {
        [ManuscriptProperty("Series")]
        public string InputChannelId
        {
            get => m_inputChannelId;
            set => UpdateProperty(ref m_inputChannelId, value);
        }

        private string m_inputChannelId;

        /// <summary>
        /// Get-only and created once per series instance, so slices are added or removed in place
        /// and never shared between series.
        /// </summary>
        [ManuscriptChannelsProperty]
        public ObservableCollection<SliceProperties> Slices { get;  } = new ObservableCollection<SliceProperties>();

        [ManuscriptProperty("Variable source", IsSource = true, VariableTargets = new string[] { "InputChannelId" })]
        public string InputChannelIdSource
        {
            get => m_inputChannelIdSource;
            set => UpdateProperty(ref m_inputChannelIdSource, value);
        }
        private string m_inputChannelIdSource;
    }
}
