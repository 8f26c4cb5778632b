using System.Collections.Generic;
using ZallaRen.AnalyticsProperties.Analyses.Binder;

namespace ZallaRen.WpfClient.Modules.Binder.ViewModels
{
	public static class BinderItemExtensions
	{
		/// <summary>
		/// The items of a binder as they are paged: each page, and each presentation that stands
		/// on no page, in binder order; folders give their items in place.
		/// </summary>
		public static IEnumerable<BinderItemPropertiesBase> ItemsWhenPaging(this IEnumerable<BinderItemPropertiesBase> items)
		{
			foreach (var item in items)
			{
				if (item is FolderProperties folder)
				{
					foreach (var child in folder.Channels.ItemsWhenPaging())
						yield return child;
				}
				else
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// The presentations of an item: the item itself or those on it, at any depth.
		/// </summary>
		public static IEnumerable<PresentationProperties> Presentations(this BinderItemPropertiesBase item)
		{
			if (item is PresentationProperties presentation)
			{
				yield return presentation;
			}
			else if (item is BinderItemGroupPropertiesBase group)
			{
				foreach (var child in group.Channels)
					foreach (var childPresentation in child.Presentations())
						yield return childPresentation;
			}
		}
	}
}
