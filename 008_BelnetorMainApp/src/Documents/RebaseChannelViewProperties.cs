/*
 * Adds view-facing state for one rebase channel on top of its stored settings. It provides the
 * three rebase methods, enable flags derived from Method, the relative-channel choices and a
 * BaseValue check through IDataErrorInfo. The constructor watches SelectedRelativeChannel and
 * copies the chosen entry's AnalysisChannelId into the stored RelativeChannel. OnPropertyChanged
 * re-raises the three enable flags when Method changes. The IListChannel members forward to the
 * inherited members.
 */
#region

using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Rebase;
using ZallaRen.Common.Extensions;
using ZallaRen.WpfClient.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

#endregion

namespace Belnetor.MainApp.Documents
{
	public sealed class RebaseChannelViewProperties : RebaseChannelProperties, IStandardChannelView, IDataErrorInfo, IListChannel, IChannelWithRelativeChannels<RebaseChannelViewProperties>
	{
		public ObservableCollection<IListChannel> ListChannels { get; } = new();

		private static readonly ImmutableValueDescription<RebaseMethod>[] Methods = new[]
            {
                new ImmutableValueDescription<RebaseMethod>(RebaseMethod.None, "None"),
                new ImmutableValueDescription<RebaseMethod>(RebaseMethod.Absolute, "Absolute"),
                new ImmutableValueDescription<RebaseMethod>(RebaseMethod.Relative, "Relative")
            };

		public static IEnumerable<ImmutableValueDescription<RebaseMethod>> RebaseMethods => Methods.Wrap();

		public RebaseChannelViewProperties()
		{
			// A null selection, or an entry with a null Value, writes null and clears
			// RelativeChannel.
			Observe(nameof(SelectedRelativeChannel), () =>
				{
					RelativeChannel = SelectedRelativeChannel?.Value?.AnalysisChannelId;
				});
		}


		public string AnalysisChannelId { get; set; }

		private string m_description;
		public string Description
		{
			get { return m_description; }
			set { UpdateProperty(ref m_description, value); }
		}

		private bool m_hasInputError;
		public bool HasInputError
		{
			get { return m_hasInputError; }
			set { UpdateProperty(ref m_hasInputError, value); }
		}

		[MetaProperty("Frequency")]
		public string Frequency { get; set; }

		/// <summary>
		/// Absolute enables the base value and the base point in time. Relative enables the
		/// relative channel and the point in time. None disables all three.
		/// </summary>
		public bool CanChangeBaseValue => Method == RebaseMethod.Absolute;
		public bool CanChangeRelativeChannel => Method == RebaseMethod.Relative;
		public bool CanChangeBasePointInTime => Method != RebaseMethod.None;

		/// <summary>
		/// Returns the given sequence unchanged, with no filtering or copying.
		/// </summary>
		public IEnumerable<ImmutableValueDescription<RebaseChannelViewProperties>> Setup(IEnumerable<ImmutableValueDescription<RebaseChannelViewProperties>> relativeChannels)
		{
			return relativeChannels;
		}

		protected override void OnPropertyChanged(PropertyChangedEventArgs args)
		{
			base.OnPropertyChanged(args);
			if (args.PropertyName == nameof(Method))
			{
				OnPropertyChanged(nameof(CanChangeBaseValue));
				OnPropertyChanged(nameof(CanChangeRelativeChannel));
				OnPropertyChanged(nameof(CanChangeBasePointInTime));
			}
		}

		private IReadOnlyList<ImmutableValueDescription<RebaseChannelViewProperties>> m_relativeChannels;
		public IReadOnlyList<ImmutableValueDescription<RebaseChannelViewProperties>> RelativeChannels 
		{
			get => m_relativeChannels;
			set => UpdateProperty(ref m_relativeChannels, value);
		}

		private ImmutableValueDescription<RebaseChannelViewProperties> m_selectedRelativeChannel;
		public ImmutableValueDescription<RebaseChannelViewProperties> SelectedRelativeChannel 
		{
			get => m_selectedRelativeChannel;
			set => UpdateProperty(ref m_selectedRelativeChannel, value);
		}

		/// <summary>
		/// Reads the stored id rather than the selected entry, so it holds a value even when no
		/// entry is selected.
		/// </summary>
		public string SelectedRelativeChannelId => RelativeChannel;

		#region IDataErrorInfo

		/// <summary>
		/// Only BaseValue is validated. A BaseValue of 0 returns the message, while a value such as
		/// 100, or any other column name, returns an empty string, meaning no error.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				switch (columnName)
				{
					case "BaseValue":
						if (BaseValue == 0)
						{
							return "A series cannot be rebased to a value of 0";
						}
						break;
				}

				return string.Empty;
			}
		}

		/// <summary>
		/// Object-level error is always empty; errors are reported per property only.
		/// </summary>
		public string Error => string.Empty;

		#endregion

		#region IListChannel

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

		bool IListChannel.LoadPropertiesFromList
		{
			get => LoadPropertiesFromList;
		}

		string IListChannel.SortString
		{
			get => SortString;
			set => SortString = value;
		}

		#endregion
	}
}
