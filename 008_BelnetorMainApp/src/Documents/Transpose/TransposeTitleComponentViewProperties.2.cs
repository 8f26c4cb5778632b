/*
 * Title component that also carries a display description for the selection list;
 * ISelectableItem.IsIncluded forwards to the inherited IsIncluded. The parameterless constructor
 * leaves Id and Description unset.
 */
using ZallaRen.AnalyticsProperties;
using ZallaRen.AnalyticsProperties.Analyses.Transpose;
using ZallaRen.WpfClient.Infrastructure;
using ZallaRen.WpfClient.ViewModels;
using System.ComponentModel;

namespace Belnetor.MainApp.Documents.Transpose
{
	public class TransposeTitleComponentViewProperties : TransposeTitleComponent, ISelectableItem
	{
		private string m_description;

		bool ISelectableItem.IsIncluded { get => base.IsIncluded; set => base.IsIncluded = value; }

		public string Description { get => m_description; set => UpdateProperty(ref m_description, value); }

		public TransposeTitleComponentViewProperties()
		{
		}

		public TransposeTitleComponentViewProperties(TitleOptions id, string description) : base()
		{
			// Id stores the enum member name; for example, TitleOptions.ListName gives "ListName".
			base.Id = id.ToString();
			Description = description;
		}
	}
}
