using System.Collections.ObjectModel;
using System.Linq;
using ZallaRen.AnalyticsProperties.Analyses.Binder;
using ZallaRen.WpfClient.Utilities;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	/// <summary>
	/// A folder of a binder in the view. A folder with automatic pages shows its presentations as
	/// the pages that <see cref="BinderViewProperties.ArrangeAutomaticFolders"/> makes of them.
	/// </summary>
	public sealed class FolderViewProperties : FolderProperties, IRequiresObject<BinderViewProperties>
	{
		public FolderViewProperties(BinderViewProperties binder, PageDefaultProperties defaults)
		{
			Requirement = binder;
			Defaults = defaults;
		}

		public BinderViewProperties Requirement { get; set; }

		public PageDefaultProperties Defaults { get; }

		/// <summary>
		/// The presentations of the folder in paging order: those in its pages and those not yet
		/// placed on a page.
		/// </summary>
		public ObservableCollection<PresentationProperties> PreviewItems { get; } = new();

		public void UpdatePreviewItems()
		{
			PreviewItems.Clear();
			foreach (var item in Channels)
			{
				if (item is PresentationProperties presentation)
					PreviewItems.Add(presentation);
				else if (item is BinderItemGroupPropertiesBase group)
					foreach (var child in group.Channels.OfType<PresentationProperties>())
						PreviewItems.Add(child);
			}
		}
	}
}
