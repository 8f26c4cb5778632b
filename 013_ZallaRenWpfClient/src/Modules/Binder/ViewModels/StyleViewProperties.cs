using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	/// <summary>
	/// A text style of the binder's style sheet. <see cref="IsDefaultInstance"/> marks the built-in
	/// styles that the binder adds while no style of its own has been loaded or edited.
	/// </summary>
	public sealed class StyleViewProperties : StyleProperties, IRequiresObject<BinderViewProperties>
	{
		public StyleViewProperties(BinderViewProperties binder)
		{
			Requirement = binder;
		}

		public BinderViewProperties Requirement { get; set; }

		public bool IsDefaultInstance { get; set; }
	}
}
