using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	/// <summary>
	/// A page of a binder in the view: the stored page with the binder it belongs to and the page
	/// defaults that its settings fall back on while no custom value is set.
	/// </summary>
	public sealed class PageViewProperties : PageProperties, IRequiresObject<BinderViewProperties>
	{
		public PageViewProperties(BinderViewProperties binder, PageDefaultProperties defaults)
		{
			Requirement = binder;
			Defaults = defaults;
		}

		public BinderViewProperties Requirement { get; set; }

		public PageDefaultProperties Defaults { get; }

		private bool m_isExpanded;

		/// <summary>
		/// Whether the binder tree shows the page's presentations.
		/// </summary>
		public bool IsExpanded
		{
			get => m_isExpanded;
			set => SetProperty(ref m_isExpanded, value);
		}
	}
}
