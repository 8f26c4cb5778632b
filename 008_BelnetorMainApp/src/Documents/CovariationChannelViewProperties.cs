/*
 * Adds editing state for one covariation channel row on top of the stored channel properties: a
 * description, an input-error flag, a frequency string, and a chosen explanatory channel picked
 * from a list of other channels. The constructor wires two observers. Selecting a relative channel
 * copies its analysis channel id into ExplanatoryChannelId. Changing Frequency re-raises
 * notifications for the flags computed from it. OnPropertyChanged does the same for the three
 * capability flags when CovariationType changes, so bound controls refresh even though the flags
 * store nothing. The IListChannel members forward explicitly to the inherited list properties.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization.Json;
using ZallaRen.Analytics.Analyses;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Covariation;
using ZallaRen.AnalyticsProperties;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Common.Extensions;

namespace Belnetor.MainApp.Documents
{
    public sealed class CovariationChannelViewProperties : CovariationChannelProperties, IStandardChannelView, IListChannel, IChannelWithRelativeChannels<CovariationChannelViewProperties>
    {
        public CovariationChannelViewProperties()
        {
            // The null-conditional chain means that selecting the "None" entry, whose Value is
            // null, or clearing the selection sets ExplanatoryChannelId to null.
            Observe(nameof(SelectedRelativeChannel), () =>
            {
                ExplanatoryChannelId = SelectedRelativeChannel?.Value?.AnalysisChannelId;
            });

            // IsOrdinal and CanDoAnnualize are computed from Frequency and have no setter that
            // could raise their notifications, so this observer raises them.
            Observe(nameof(Frequency), () =>
            {
                OnPropertyChanged(nameof(IsOrdinal));
                OnPropertyChanged(nameof(CanDoAnnualize));
            });
        }

        public string AnalysisChannelId { get; set; }

        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        /// <summary>
        /// Display names for each covariation type, shared by all instances and exposed through
        /// CalculationTypes.
        /// </summary>
        private static readonly ImmutableValueDescription<CovariationType>[] Types =
        {
            new ImmutableValueDescription<CovariationType>(CovariationType.None, "None"),
            new ImmutableValueDescription<CovariationType>(CovariationType.StandardDeviation, "Standard deviation"),
            new ImmutableValueDescription<CovariationType>(CovariationType.Correlation, "Correlation"),
            new ImmutableValueDescription<CovariationType>(CovariationType.Covariance, "Covariance"),
            new ImmutableValueDescription<CovariationType>(CovariationType.RegressionIntercept, "Regression intercept"),
            new ImmutableValueDescription<CovariationType>(CovariationType.RegressionSlope, "Regression slope")
        };

        /// <summary>
        /// This and the following explicit IListChannel members only forward to the inherited
        /// properties of the same name.
        /// </summary>
        bool IListChannel.IsList
        {
            get => IsList;
            set => IsList = value;
        }

        string IListChannel.ListId
        {
            get => ListId;
            set => ListId = value;
        }

        bool IListChannel.IsExpanded
        {
            get => IsExpanded;
            set => IsExpanded = value;
        }

        bool IListChannel.IsCustom
        {
            get => IsCustom;
            set => IsCustom = value;
        }

        bool IListChannel.LoadPropertiesFromList => LoadPropertiesFromList;

        string IListChannel.SortString
        {
            get => SortString;
            set => SortString = value;
        }

        /// <summary>
        /// This entry has a null value and is placed first by Setup. Choosing it clears the
        /// explanatory channel through the constructor's observer.
        /// </summary>
        private readonly ImmutableValueDescription<CovariationChannelViewProperties> m_noneImmutableValueDescription = 
            new ImmutableValueDescription<CovariationChannelViewProperties>(null, "None");

        private string m_description;
        private bool m_hasInputError;
        private string m_frequency;
        private ImmutableValueDescription<CovariationChannelViewProperties> m_selectedRelativeChannel;
        private IReadOnlyList<ImmutableValueDescription<CovariationChannelViewProperties>> m_relativeChannels;

        [MetaProperty("Frequency")]
        public string Frequency
        {
            get { return m_frequency; }
            set { UpdateProperty(ref m_frequency, value); }
        }

        public string Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value); }
        }

        public bool HasInputError
        {
            get { return m_hasInputError; }
            set { UpdateProperty(ref m_hasInputError, value); }
        }

        /// <summary>
        /// Annualizing is offered only for a non-ordinal frequency with standard deviation or
        /// covariance. For example, Frequency "ordinal" with StandardDeviation gives false, while
        /// "monthly" with Covariance gives true.
        /// </summary>
        public bool CanDoAnnualize 
            => !IsOrdinal 
               && (CovariationType == CovariationType.StandardDeviation 
               || CovariationType == CovariationType.Covariance);

        /// <summary>
        /// An explanatory channel is enabled for every type except None and StandardDeviation.
        /// </summary>
        public bool CanUseExplanatory => 
            CovariationType != CovariationType.StandardDeviation 
            && CovariationType != CovariationType.None;

        public bool CanUseCalculationWindow => 
            CovariationType != CovariationType.None;

        public static IEnumerable<ImmutableValueDescription<CovariationType>> CalculationTypes => Types.Wrap();

        /// <summary>
        /// Returns the given channels with the None entry placed first. The result is a deferred
        /// LINQ sequence and is not stored in RelativeChannels here.
        /// </summary>
        public IEnumerable<ImmutableValueDescription<CovariationChannelViewProperties>> Setup(IEnumerable<ImmutableValueDescription<CovariationChannelViewProperties>> relativeChannels)
        {
            return relativeChannels.Prepend(m_noneImmutableValueDescription);
        }

        public IReadOnlyList<ImmutableValueDescription<CovariationChannelViewProperties>> RelativeChannels
        {
            get { return m_relativeChannels; }
            set { UpdateProperty(ref m_relativeChannels, value); }
        }

        public ImmutableValueDescription<CovariationChannelViewProperties> SelectedRelativeChannel
        {
            get { return m_selectedRelativeChannel; }
            set { UpdateProperty(ref m_selectedRelativeChannel, value); }
        }

        /// <summary>
        /// Reads ExplanatoryChannelId, so it shows the id copied from the current selection or
        /// whatever id was loaded into the base properties.
        /// </summary>
        public string SelectedRelativeChannelId => ExplanatoryChannelId;

        /// <summary>
        /// The comparison is exact and case-sensitive, so "Ordinal" or a null frequency gives
        /// false.
        /// </summary>
        public bool IsOrdinal => Frequency == "ordinal";

        /// <summary>
        /// The base notification is raised first, so listeners see the CovariationType change
        /// before the flags derived from it.
        /// </summary>
        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnPropertyChanged(args);
            if (args.PropertyName == nameof(CovariationType))
            {
                OnPropertyChanged(nameof(CanDoAnnualize));
                OnPropertyChanged(nameof(CanUseExplanatory));
                OnPropertyChanged(nameof(CanUseCalculationWindow));
            }
        }
    }
}
