/*
 * Declares the properties that the partial in ActivatableVariable.Generated.cs loads and copies.
 * The [ObservableProperty] fields provide Enabled, Index and Variable with change notification.
 */
using ZallaRen.AnalyticsProperties.Analyses;
using CommunityToolkit.Mvvm.ComponentModel;

namespace ZallaRen.AnalyticsProperties.Variables
{
    public partial class ActivatableVariable : PropertyChangedBase, IOrderedChannelProperties
    {
        [ManuscriptProperty("Dummy", Default = false)]
        public bool Dummy { get; set; } = true;

        /// <summary>
        /// The channel id seen through IChannelItem is the same value as Id.
        /// </summary>
        string IChannelItem.AnalysisChannelId
        {
            get => Id;
            set => Id = value;
        }

        [ManuscriptChannelIdProperty]
        public string Id { get; set; }

        [property: ManuscriptProperty("Enabled", Default = true)]
        [ObservableProperty] bool m_enabled = true;

        [property: ManuscriptProperty("Index")]
        [ObservableProperty] int m_index;

        [property: PresentationProperty]
        [ObservableProperty] DocumentVariable m_variable;
    }
}
