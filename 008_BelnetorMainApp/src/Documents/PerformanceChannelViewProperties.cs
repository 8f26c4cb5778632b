/*
 * Presents one channel of a performance analysis for editing. It adds a description and an
 * input-error flag with change notification, and keeps a static list of the four performance
 * methods for the editor. The explicit IListChannel members map list state straight onto the
 * inherited channel properties.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Performance;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Belnetor.MainApp.Documents
{
    public sealed class PerformanceChannelViewProperties : PerformanceChannelProperties, IStandardChannelView, IListChannel
    {
        /// <summary>
        /// Holds the channel's identifier within the analysis, stored without checks.
        /// </summary>
        public string AnalysisChannelId { get; set; }

        private string m_description;

        /// <summary>
        /// UpdateProperty stores the value and raises the change under the name Description.
        /// </summary>
        public string Description
        {
            get { return m_description; }
            set { UpdateProperty(ref m_description, value,nameof(Description)); }
        }

        private bool m_hasInputError;

        public bool HasInputError
        {
            get { return m_hasInputError; }
            set { UpdateProperty(ref m_hasInputError, value, nameof(HasInputError)); }
        }

        /// <summary>
        /// Each entry has a label but a null description, unlike the lag choices, which carry
        /// tooltip text.
        /// </summary>
        private static readonly ValueDescription<PerformanceMethod>[] Methods = new[]
            {
                new ValueDescription<PerformanceMethod>(PerformanceMethod.None, "None", null),
                new ValueDescription<PerformanceMethod>(PerformanceMethod.Value, "Value", null),
                new ValueDescription<PerformanceMethod>(PerformanceMethod.Percentage, "Percentage", null),
                new ValueDescription<PerformanceMethod>(PerformanceMethod.Logarithmic, "Logarithmic", null)
            };

        // For the editor only
        public static IEnumerable<ValueDescription<PerformanceMethod>> PerformanceMethods
        {
            // Returns the static table through the Wrap extension, so every caller sees the same
            // four entries.
            get { return Methods.Wrap(); }
        }

        /// <summary>
        /// Holds child channels when this channel stands for a list; the collection instance never
        /// changes.
        /// </summary>
        public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

        /// <summary>
        /// The explicit IListChannel members pass reads and writes through to the inherited base
        /// members.
        /// </summary>
        bool IListChannel.IsList
        {
            get { return base.IsList; }
            set { base.IsList = value; }
        }

        string IListChannel.ListId
        {
            get { return base.ListId; }
            set { base.ListId = value; }
        }

        bool IListChannel.IsExpanded
        {
            get { return base.IsExpanded; }
            set { base.IsExpanded = value; }
        }

        bool IListChannel.IsCustom
        {
            get { return base.IsCustom; }
            set { base.IsCustom = value; }
        }

        /// <summary>
        /// Read-only through the interface, unlike the other list members here.
        /// </summary>
        bool IListChannel.LoadPropertiesFromList { get { return base.LoadPropertiesFromList; } }

        string IListChannel.SortString
        {
            get { return base.SortString; }
            set{ base.SortString = value; }
        }
    }
}
