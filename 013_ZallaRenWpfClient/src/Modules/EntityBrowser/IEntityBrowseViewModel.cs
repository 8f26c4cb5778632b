/*
 * Observable view model for the entity browser. It holds the browse mode, tree name and header,
 * search context and saved state, offers reload and navigation calls, and takes a location
 * downloader that is set from outside.
 */
using System;
using System.ComponentModel;
using ZallaRen.Browse.TreeModel;
using ZallaRen.Common;
using ZallaRen.EntityList;
using ZallaRen.WpfClient.ViewModels;
using ZallaRen.Communication.EntityLocations;
using System.Windows;

namespace ZallaRen.WpfClient.Modules.EntityBrowser {
	public interface IEntityBrowseViewModel : INotifyPropertyChanged {
		BrowseMode BrowseMode { get; set; }

		String TreeName { get; set; }
		String Header { get; set; }

		ISearchContext SearchContext { get; set; }
		IEntityBrowserState State { get; set; }

		void Reload();
		void RefreshSeriesList();

		IView<IEntityBrowseViewModel> View { get; }

		/// <summary>
		/// Navigation entry points: expand the tree along a path definition, or select an entity by
		/// its primary name.
		/// </summary>
		void ExpandToPath(TreePathDefinition pathToExpand);
		void SelectPrimaryName(String primaryName);

		IEntityLocationDownloader LocationDownloader { get; set; }
	}
}
