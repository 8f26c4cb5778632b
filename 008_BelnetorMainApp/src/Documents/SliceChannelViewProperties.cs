/*
 * Editor row for a slice channel, adding a label, a channel id, an input-error flag and a
 * collection of nested list channels to the stored slice properties. The explicit IListChannel
 * members pass straight through to the inherited properties, so list-handling code and the stored
 * record read and write the same state.
 */
using System.Collections.ObjectModel;
using ZallaRen.AnalyticsProperties.Analyses.Slice;
using ZallaRen.WpfClient.ViewModels;

namespace Belnetor.MainApp.Documents
{
	public sealed class SliceChannelViewProperties : SliceChannelProperties, IStandardChannelView, IListChannel
	{
		private string m_description;
		public string AnalysisChannelId { get; set; }
		public string Description { get => m_description; set => UpdateProperty(ref m_description, value); }
		/// <summary>
		/// Get-only and created once, so bindings always observe the same collection instance.
		/// </summary>
		public ObservableCollection<IListChannel> ListChannels { get; } = new ObservableCollection<IListChannel>();

		private bool m_hasInputError;
		public bool HasInputError
		{
			get
			{
				return m_hasInputError;
			}
			set
			{
				UpdateProperty(ref m_hasInputError, value);
			}
		}

		#region Explicit implementation
		/// <summary>
		/// Pass-throughs with no extra logic; a change made through the interface changes the
		/// inherited property directly.
		/// </summary>
		bool IListChannel.IsList
		{
			get
			{
				return IsList;
			}
			set
			{
				IsList = value;
			}
		}

		string IListChannel.ListId
		{
			get
			{
				return ListId;
			}
			set
			{
				ListId = value;
			}
		}

		bool IListChannel.IsExpanded
		{
			get
			{
				return IsExpanded;
			}
			set
			{
				IsExpanded = value;
			}
		}

		bool IListChannel.IsCustom
		{
			get
			{
				return IsCustom;
			}
			set
			{
				IsCustom = value;
			}
		}

		/// <summary>
		/// LoadPropertiesFromList is read-only through the interface.
		/// </summary>
		bool IListChannel.LoadPropertiesFromList => LoadPropertiesFromList;

		string IListChannel.SortString
		{
			get
			{
				return SortString;
			}
			set
			{
				SortString = value;
			}
		}
		#endregion
	}
}
