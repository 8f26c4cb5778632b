using System;
using System.Collections.ObjectModel;
using ZallaRen.Analytics.Analyses;
using AnalysisDataCapabilities = ZallaRen.AnalyticsProperties.AnalysisDataCapabilities;
using IAnalysisInformation = ZallaRen.AnalyticsProperties.IAnalysisInformation;
using ZallaRen.Utilities;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// A node of a manuscript's analysis tree: the analysis under its parent, with its children in
    /// order. Its name and description are those that the manuscript holds for the analysis.
    /// </summary>
    public sealed class AnalysisViewModel : PropertyChangedBase
    {
        private readonly IManuscriptViewModel m_manuscript;
        private bool m_isExpanded;
        private bool m_isSelected;
        private bool m_isPrimaryPresentation;

        public AnalysisViewModel(IManuscriptViewModel manuscript, Guid analysisId, IAnalysisInformation analysisInformation, AnalysisViewModel parent)
        {
            m_manuscript = manuscript;
            AnalysisId = analysisId;
            AnalysisInformation = analysisInformation;
            Parent = parent;
            parent?.Children.Add(this);
        }

        public Guid? AnalysisId { get; }

        public IAnalysisInformation AnalysisInformation { get; }

        public AnalysisViewModel Parent { get; }

        public ObservableCollection<AnalysisViewModel> Children { get; } = new ObservableCollection<AnalysisViewModel>();

        public string AnalysisName => m_manuscript.GetAnalysisName(AnalysisId!.Value);

        public string AnalysisDescription
        {
            get => m_manuscript.GetAnalysisDescription(AnalysisId!.Value);
            set
            {
                if (m_manuscript.SetAnalysisDescription(AnalysisId!.Value, value))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// True for an analysis whose output is a presentation (a chart, table or report shown to
        /// the user).
        /// </summary>
        public bool IsPresentations => AnalysisInformation.OutputCapabilities.HasFlag(AnalysisDataCapabilities.Presentation);

        public bool IsPrimaryPresentation
        {
            get => m_isPrimaryPresentation;
            set => UpdateProperty(ref m_isPrimaryPresentation, value);
        }

        public bool IsExpanded
        {
            get => m_isExpanded;
            set => UpdateProperty(ref m_isExpanded, value);
        }

        public bool IsSelected
        {
            get => m_isSelected;
            set => UpdateProperty(ref m_isSelected, value);
        }

        /// <summary>
        /// What this analysis hands its children: its own output, plus what it passes on of its
        /// parent's output.
        /// </summary>
        public AnalysisDataCapabilities CalculateOutputCapabilities()
        {
            if (Parent == null)
                return AnalysisInformation.OutputCapabilities;

            return (Parent.CalculateOutputCapabilities() & AnalysisInformation.TransitiveCapabilities) | AnalysisInformation.OutputCapabilities;
        }

        /// <summary>
        /// True when this analysis takes something of <paramref name="inputCapabilities"/>, and each
        /// analysis below it still takes what it would then be handed.
        /// </summary>
        public bool CheckInputRequirementsConsistency(AnalysisDataCapabilities inputCapabilities)
        {
            if ((inputCapabilities & AnalysisInformation.InputCapabilities) == AnalysisDataCapabilities.None)
                return false;

            var output = (inputCapabilities & AnalysisInformation.TransitiveCapabilities) | AnalysisInformation.OutputCapabilities;
            return Children.All(child => child.CheckInputRequirementsConsistency(output));
        }
    }
}
