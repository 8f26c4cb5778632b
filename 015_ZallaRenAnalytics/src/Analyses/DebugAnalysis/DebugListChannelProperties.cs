using System;

using ZallaRen.Analytics.Document;
using ZallaRen.DataSeries.FormulaLanguage;
using ZallaRen.Common.Entities;

namespace ZallaRen.Analytics.Analyses.DebugAnalysis
{
	/// <summary>
	/// Debug list channel properties.
	/// </summary>
	public class DebugListChannelProperties : ListChannelBase
	{
		#region Properties

		/// <summary>
		/// Gets the family.
		/// </summary>
		public string Family => ListMeta.Family;

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		[PresentationProperty]
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets an error message.
		/// </summary>
		[PresentationProperty]
		public string ErrorMessage { get; set; }

		/// <summary>
		/// Gets or sets the meta-data.
		/// </summary>
		[PresentationProperty]
		public ListMetadata ListMeta { get; set; }

		/// <summary>
		/// Gets the child channels.
		/// </summary>
		[ManuscriptNestedProperty]
		public NestedItems<DebugChildChannelProperties> Channels { get; } = new NestedItems<DebugChildChannelProperties>();

		/// <summary>
		/// Gets or sets the channel Id.
		/// </summary>
		[ManuscriptChannelIdProperty]
		public string Id { get; set; } = Guid.NewGuid().ToString();
		#endregion
	}
}
