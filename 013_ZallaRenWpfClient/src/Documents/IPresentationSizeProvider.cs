using System.ComponentModel;
using System.Windows;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common.Enums;

namespace ZallaRen.WpfClient.Documents
{
	/// <summary>
	/// A presentation whose size the chart size and width choices edit: the size in its unit, and
	/// whether it is fixed or follows the window.
	/// </summary>
	public interface IPresentationSizeProvider : INotifyPropertyChanged
	{
		ChartSizeUnit Unit { get; set; }

		Size PresentationSizeInUnit { get; set; }

		bool IsFixedSize { get; set; }

		/// <summary>
		/// True for the primary presentation of an embedded document, whose size the host sets.
		/// </summary>
		bool IsEmbeddedAndPrimary { get; }

		/// <summary>
		/// Groups the size changes into one undo step; null when the changes cannot be undone.
		/// </summary>
		IUndoTransaction? BeginUndoTransaction(string description);
	}
}
