/*
 * Channel row of the Transpose analysis view. AnalysisChannelId, Description and HasInputError are
 * plain auto-properties, so setting them raises no change notice from this class. The IListChannel
 * members are implemented explicitly and forward to the inherited base members, so interface and
 * class callers share the same stored values. Instances are built by the channel factory in
 * TransposeViewProperties, which subscribes to their IsIncluded changes.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Scalar2;
using ZallaRen.AnalyticsProperties.Analyses.Transpose;
using ZallaRen.WpfClient.ViewModels;
using System.Collections.ObjectModel;
using ZallaRen.Common;
using ZallaRen.Utilities;
using ZallaRen.WpfClient.Utilities;
using ZallaRen.Analytics;
using ZallaRen.Analytics.Wpf;
using Prism.Commands;
using ZallaRen.WpfClient.Infrastructure;

namespace Belnetor.MainApp.Documents.Transpose
{
	public sealed class TransposeChannelViewProperties : TransposeChannelProperties, IStandardChannelView, IListChannel
	{
		public string AnalysisChannelId { get; set; }
		public string Description { get; set; }
		public bool HasInputError { get; set; }

		public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

		bool IListChannel.IsList { get => base.IsList; set => base.IsList = value; }
		string IListChannel.ListId { get => base.ListId; set => base.ListId = value; }
		bool IListChannel.IsExpanded { get => base.IsExpanded; set => base.IsExpanded = value; }
		bool IListChannel.IsCustom { get => base.IsCustom; set => base.IsCustom = value; }
		bool IListChannel.LoadPropertiesFromList => base.LoadPropertiesFromList;
		string IListChannel.SortString { get => base.SortString; set => base.SortString = value; }

		public TransposeChannelViewProperties()
		{
		}
	}
}
