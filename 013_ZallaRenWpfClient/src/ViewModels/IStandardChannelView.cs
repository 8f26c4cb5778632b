using System.ComponentModel;

namespace ZallaRen.WpfClient.ViewModels
{
	/// <summary>
	/// The settings of one channel (series) of an analysis as its view edits them; a change is
	/// reported to the document with the channel's id.
	/// </summary>
	public interface IStandardChannelView : INotifyPropertyChanged
	{
		string AnalysisChannelId { get; set; }

		string Description { get; set; }

		bool HasInputError { get; set; }
	}
}
