using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Correlation;
using ZallaRen.Common;
using System.Collections.ObjectModel;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.ViewModels
{
    /// <summary>
    /// Channel entry that may be a list holding child channels.
    /// </summary>
    public interface IListChannel : IStandardChannelView
    {
        bool IsList { get; set; }
        string ListId { get; set; }
        bool IsExpanded { get; set; }
        bool IsCustom { get; set; }
        bool LoadPropertiesFromList { get; }
        /// <summary>
        /// Child channels when IsList is true.
        /// </summary>
        ObservableCollection<IListChannel> ListChannels { get; }

        // In MM we do not have the conecpt of lists, so we dont show them in the expander control command dialog.
        // Sorting by name while keeping lists grouped according to region is not supported. This would require major rework of 
        // channel explorer that is not prioritized. Has been the behaviour of MM since 2013 (at least). 
        string SortString { get; set; }
    }
}

/* CAUTION This class is somewhat replaced by IStandardChannelViewModel - Adding properties here needs to be added there as well.*/
