using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using ZallaRen.AnalyticsProperties.Analyses.DebugAnalysis;
using ZallaRen.Common.Entities;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.Controls;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents.DebugAnalysis
{
    /// <summary>
    /// Provides functionality for debug channel properties used in the UI context.
    /// This class extends <see cref="DebugChannelProperties"/> and implements the <see cref="IStandardChannelView"/> interface,
    /// combining functionality for analysis data management and UI rendering or interaction.
    /// </summary>
    public class DebugChannelViewProperties : DebugChannelProperties, IStandardChannelView, IListChannel
    {
        /// <summary>
        /// Returns the Meta attributes as a neatly formatted string.
        /// </summary>
        public string FormatedMeta => FormatMetaAttributes(MetaAttributes);

        /// <summary>
        /// Gets the primary name of the series if it is not null; otherwise, null.
        /// </summary>
        public string PrimaryName => Series?.PrimaryName;

        /// <summary>
        /// Gets the name of the series if it is not null; otherwise, null.
        /// </summary>
        public string Name => Series?.Name;

        /// <summary>
        /// Gets the child list channels.
        /// </summary>
        public ObservableCollection<IListChannel> ListChannels { get; } = new();

        /// <summary>
        /// Explicit implementations map the IListChannel members onto the base class properties
        /// without adding public members.
        /// </summary>
        string IListChannel.ListId
        {
            get => base.ListId;
            set => base.ListId = value;
        }

        bool IListChannel.IsExpanded
        {
            get => base.IsExpanded;
            set => base.IsExpanded = value;
        }

        bool IListChannel.IsCustom
        {
            get => base.IsCustom;
            set => base.IsCustom = value;
        }

        bool IListChannel.LoadPropertiesFromList => base.LoadPropertiesFromList;

        string IListChannel.SortString
        {
            get => base.SortString;
            set => base.SortString = value;
        }

        bool IListChannel.IsList
        {
            get => base.IsList;
            set => base.IsList = value;
        }

        /// <inheritdoc cref="IStandardChannelView"/>
        public bool HasError => !string.IsNullOrEmpty(ErrorMessage);

        /// <inheritdoc cref="IStandardChannelView"/>
        public string AnalysisChannelId { get; set; }

        /// <inheritdoc cref="IStandardChannelView"/>
        public string Description { get; set; }

        /// <inheritdoc cref="IStandardChannelView"/>
        public bool HasInputError { get; set; }

        /// <summary>
        /// Gets the formatted labels of a series, including meta attributes for a specified range of observations.
        /// </summary>
        public string Labels
        {
            get
            {
                // Needs both a series and its labels; otherwise the property is null.
                if (Series is {} series && series.Labels is {} labels)
                    return string.Join("\n", Enumerable.Range(series.Observations.StartIndex, series.Observations.Count)
                        .Select(i => FormatMetaAttributes(labels[i])));
                return null;
            }
        }

        /// <summary>
        /// Formats a collection of meta attributes into a human-readable string representation.
        /// </summary>
        /// <param name="metaAttributes">The collection of meta attributes to format.</param>
        /// <returns>One line per attribute, ordered by key, or null if there are no attributes.</returns>
        private static string FormatMetaAttributes(MetaAttributeCollection metaAttributes)
        {
            // Null attributes give null rather than an empty string, so the caller can tell that
            // no metadata exists.
            if (metaAttributes == null)
                return null;

            var sb = new StringBuilder();
            // Sorting by key gives the same output whatever order the collection stores its
            // entries in.
            foreach (var pair in metaAttributes.OrderBy(x => x.Key))
                sb.Append(pair.Key).Append('=')
                    .AppendJoin(", ", pair.Value)
                    .AppendLine();

            return sb.ToString();
        }
    }
}
