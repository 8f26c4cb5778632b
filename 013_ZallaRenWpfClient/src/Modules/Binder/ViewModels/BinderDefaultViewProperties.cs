using ZallaRen.AnalyticsProperties.Analyses.Binder;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	/// <summary>
	/// The binder's default properties as the view uses them: the page defaults that new pages
	/// start from, with the binder and its template that they belong to.
	/// </summary>
	public sealed class BinderDefaultViewProperties : BinderDefaultProperties
	{
		public BinderViewProperties BinderViewProperties { get; set; } = null!;

		public BinderTemplateProperties Template { get; set; } = null!;

		/// <summary>
		/// Gets the page defaults that pages and folders of the binder fall back on.
		/// </summary>
		public PageDefaultProperties PageView => (PageDefaultProperties)Page;
	}
}
