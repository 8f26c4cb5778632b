/*
 * Declares the observable fields from which CommunityToolkit generates Id, Row, Column, RowSpan
 * and ColumnSpan, each raising change notifications. Row and Column start at 0, and both spans
 * start at 1.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using ZallaRen.AnalyticsProperties;
using ZallaRen.Common;

namespace ZallaRen.AnalyticsProperties.Analyses.Binder
{
	/// <summary workbenchFinalize="">OVM_ANALYSIS_CMP_BINDER_BENTOBOXES</summary>
	public partial class BentoBoxProperties : PropertyChangedBase, IChannelItem
	{
		/// <summary>
		/// AnalysisChannelId is an alias for Id, so reads and writes through IChannelItem go to the
		/// same _id field and raise Id's notifications.
		/// </summary>
		string IChannelItem.AnalysisChannelId
		{
			get { return Id; }
			set { Id = value; }
		}

		/// <summary>OVM_ANALYSIS_CMP_BINDER_BENTOBOX_NAME</summary>
		[ObservableProperty][property: ManuscriptChannelIdProperty]
		private string? _id;
		/// <summary>OVM_ANALYSIS_CMP_BINDER_BENTOBOX_ROW</summary>
		[ObservableProperty][property: ManuscriptProperty("Row")]
		private int _row;
		/// <summary>OVM_ANALYSIS_CMP_BINDER_BENTOBOX_COL</summary>
		[ObservableProperty][property: ManuscriptProperty("Column")]
		private int _column;
		/// <summary>OVM_ANALYSIS_CMP_BINDER_BENTOBOX_ROWSPAN</summary>
		[ObservableProperty][property: ManuscriptProperty("Row span")]
		private int _rowSpan = 1;
		/// <summary>OVM_ANALYSIS_CMP_BINDER_BENTOBOX_COLSPAN</summary>
		[ObservableProperty][property: ManuscriptProperty("Column span")]
		private int _columnSpan = 1;
	}
}
