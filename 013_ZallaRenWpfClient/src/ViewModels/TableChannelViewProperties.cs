using ZallaRen.AnalyticsProperties.Analyses.SeriesTable;
using ZallaRen.Common.Entities;
using ZallaRen.WpfClient.Controls.SeriesGridControl;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// A series column of a table: the stored column properties with the series, its description
	/// and the decimals and scale that the table suggests for it. With automatic value settings the
	/// suggested decimals and scale are shown, else the column's custom ones.
	/// </summary>
	public class TableChannelViewProperties : TableChannelProperties, ITablePresentationChannel
	{
		private Series m_series = null!;
		private string m_analysisChannelId = string.Empty;
		private string m_description = string.Empty;
		private bool m_isVisibleInPresentation = true;
		private int m_automaticDecimals;
		private int m_automaticScale;

		public TableChannelViewProperties()
		{
			Observe(nameof(UseAutomaticValueSettings), () => { OnPropertyChanged(nameof(Decimals)); OnPropertyChanged(nameof(Scale)); });
			Observe(nameof(CustomDecimals), () => OnPropertyChanged(nameof(Decimals)));
			Observe(nameof(CustomScale), () => OnPropertyChanged(nameof(Scale)));
			Observe(nameof(CustomDisplayIndex), () => OnPropertyChanged(nameof(DisplayIndex)));
		}

		public Series Series
		{
			get => m_series;
			set => UpdateProperty(ref m_series, value);
		}

		public string AnalysisChannelId
		{
			get => m_analysisChannelId;
			set => UpdateProperty(ref m_analysisChannelId, value);
		}

		public string Description
		{
			get => m_description;
			set => UpdateProperty(ref m_description, value);
		}

		public bool IsVisibleInPresentation
		{
			get => m_isVisibleInPresentation;
			set => UpdateProperty(ref m_isVisibleInPresentation, value);
		}

		public int DisplayIndex
		{
			get => CustomDisplayIndex;
			set => CustomDisplayIndex = value;
		}

		public int Decimals
		{
			get => UseAutomaticValueSettings ? m_automaticDecimals : CustomDecimals;
			set => CustomDecimals = value;
		}

		public int Scale
		{
			get => UseAutomaticValueSettings ? m_automaticScale : CustomScale;
			set => CustomScale = value;
		}

		/// <summary>
		/// Takes the table's suggested decimals and scale; with <paramref name="setCustom"/> the
		/// custom ones start from them too.
		/// </summary>
		public void InitializeFormat(bool setCustom, SingleSeriesTableFormatSuggestion suggestion)
		{
			m_automaticDecimals = suggestion.AutomaticDecimalPlaces;
			m_automaticScale = suggestion.AutomaticScale;
			if (setCustom)
			{
				CustomDecimals = m_automaticDecimals;
				CustomScale = m_automaticScale;
			}

			OnPropertyChanged(nameof(Decimals));
			OnPropertyChanged(nameof(Scale));
		}
	}
}
