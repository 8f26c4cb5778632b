/*
 * Extends the Scalar2 channel settings with view state: whether the channel is used, whether its
 * input has an error, its meta attributes and its child list channels. The IListChannel and
 * IStandardChannelView members are implemented explicitly, and each forwards to the inherited base
 * member. Code holding either interface therefore reads and writes the same stored values as code
 * holding the class.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses;
using ZallaRen.AnalyticsProperties.Analyses.Scalar2;
using ZallaRen.Common.Streams;
using ZallaRen.WpfClient.ViewModels;
using System.Collections.ObjectModel;
using ZallaRen.Common.Entities;

namespace Belnetor.MainApp.Documents.Scalar2
{
	public sealed class Scalar2ChannelViewProperties : Scalar2ChannelProperties, IStandardChannelView, IListChannel
	{
		private bool m_hasInputError;
		private bool m_isUsed;

		public bool IsUsed { get => m_isUsed; set => UpdateProperty(ref m_isUsed, value); }
		public bool HasInputError { get => m_hasInputError; set => UpdateProperty(ref m_hasInputError, value); }

		public MetaAttributeCollection MetaAttributes { get; set; }
		/// <summary>
		/// The property has no setter, so the collection itself is never replaced.
		/// </summary>
		public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

		bool IListChannel.IsList { get => base.IsList; set => base.IsList = value; }
		string IListChannel.ListId { get => base.ListId; set => base.ListId = value; }
		bool IListChannel.IsExpanded { get => base.IsExpanded; set => base.IsExpanded = value; }
		bool IListChannel.IsCustom { get => base.IsCustom; set => base.IsCustom = value; }
		bool IListChannel.LoadPropertiesFromList => base.LoadPropertiesFromList;
		string IListChannel.SortString { get => base.SortString; set => base.SortString = value; }
		string IStandardChannelView.AnalysisChannelId { get => base.AnalysisChannelId; set => base.AnalysisChannelId = value; }
		string IStandardChannelView.Description { get => base.Description; set => base.Description = value; }
	}
}
