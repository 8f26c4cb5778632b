/*
 * Holds the display state of one Scalar2 table cell: a fixed key, the shown text, the tooltip,
 * override and error flags, and the input channel id. Scalar2TableChannelViewProperties.Update
 * rewrites these on each pass.
 */
using System.Windows.Input;

namespace Belnetor.MainApp.Documents.Scalar2
{
	public class Scalar2CellViewModel : ZallaRen.AnalyticsProperties.PropertyChangedBase
	{
		private string m_text;
		public Scalar2CellViewModel(string key, string text, ICommand restoreCommand, string channelId)
		{
			Key = key;
			m_text = text;
			RestoreCommand = restoreCommand;
			InputChannelId = channelId;
		}

		/// <summary>
		/// One command is shared by every cell of a table channel, and it calls that channel's
		/// Reset with a string key.
		/// </summary>
		public ICommand RestoreCommand { get; }

		public string Text { get => m_text; set => UpdateProperty(ref m_text, value); }

		private string m_toolTip;
		public string ToolTip { get => m_toolTip; set => UpdateProperty(ref m_toolTip, value); }

		private bool m_isOverride;
		public bool IsOverride { get => m_isOverride; set => UpdateProperty(ref m_isOverride, value); }

		private bool m_isError;
		public bool IsError { get => m_isError; set => UpdateProperty(ref m_isError, value); }

		public string Key { get; }

		public string InputChannelId { get; set; }
	}
}
